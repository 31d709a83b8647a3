using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Solrovan.Practices.Prism.Extender.View {
    /// <summary>
    /// Class contains position of Form
    /// </summary>
    [DataContract( Namespace = "solrovan.ru/prism/extender", Name = "WindowPosition" )]
    public class WindowPosition {
        /// <summary>
        /// Top position of form
        /// </summary>

        [DataMember]
        public Double Top;

        /// <summary>
        /// Left position of form
        /// </summary>

        [DataMember]
        public Double Left;

        /// <summary>
        /// Width of form
        /// </summary>

        [DataMember]
        public Double Width;

        /// <summary>
        /// Height of form
        /// </summary>
        [DataMember]
        public Double Height;

        /// <summary>
        /// Blank constructor for initialization
        /// </summary>
        public WindowPosition() {
        }

        /// <summary>
        /// Constructor initialization WindowPosition for form
        /// </summary>
        /// <param name="wnd"></param>
        public WindowPosition( Window wnd ) {
            Top = wnd.Top;
            Left = wnd.Left;

            Width = wnd.Width;
            Height = wnd.Height;
        }

        /// <summary>
        /// Setting values to instance of window
        /// </summary>
        /// <param name="wnd">The window whose positions are set</param>
        public void SetValues( Window wnd ) {
            if( wnd == null ) {
                throw new ArgumentNullException();
            }

            wnd.Top = Top;
            wnd.Left = Left;

            wnd.Width = Width;
            wnd.Height = Height;
        }


        /// <summary>
        /// Margin in device-independent units that keeps a restored window on screen.
        /// </summary>
        const Double _offset = 100.0;

        /// <summary>
        /// Correction position of saved window inside of Visual Screen
        /// </summary>
        /// <param name="current">Current value of any for properties position or dimention</param>
        /// <param name="min">Minimum of possible value. Check left and top  properties</param>
        /// <param name="max">Maximum of possible value. Check right and bottom properties</param>
        /// <param name="offsetMin">Offset value for minimum (If current &lt; min than current = min + offset)</param>
        /// <param name="offsetMax">Offset valur for maximum</param>
        private void CorrectPosition( ref Double current, Double min, Double max,
                                      Double offsetMin, Double offsetMax ) {
            if( current < min ) {
                current = min + offsetMin;
            } else if( current > max ) {
                current = max - offsetMax;
            }
        }

        /// <summary>
        /// Runs after loading so a saved position from another screen layout is brought back into
        /// view.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod( StreamingContext context ) {

            var workingRect = SystemParameters.WorkArea;

            // Size is fixed before position because the Top and Left limits use the corrected
            // Height and Width.
            CorrectPosition( ref Width,
                _offset, workingRect.Width,
                    _offset, _offset );
            CorrectPosition( ref Height,
                _offset, workingRect.Height,
                    _offset, _offset );

            // With a work area 0 to 1040 and Height 400, a Top of 2000 becomes 1040 - 500 = 540.
            CorrectPosition( ref Top,
                workingRect.Top, workingRect.Bottom,
                    _offset, _offset + Height );
            // The upper limit is the right edge of the virtual screen.
            CorrectPosition( ref Left,
                SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth,
                    _offset, _offset + Width );
        }
    }
}
