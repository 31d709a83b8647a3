/*
 * Holds a window's top, left, height and width as a serializable record that is captured from a
 * Window and later written back to one. Any field still at the -1 default is skipped on
 * write-back, so a partly stored record changes only the values it has.
 */
using System.Windows;
using Solrovan.Serialization;

namespace Solrovan.Practices.Prism.Extender.View
{
    [VCSerializable]
    public class WindowPosition
    {
        /// <summary>
        /// Sentinel meaning unset; a real coordinate of exactly -1 is therefore never restored.
        /// </summary>
        const double _defaultDummy = -1;

        public WindowPosition()
        {
            Top = _defaultDummy;
            Left = _defaultDummy;
            Height = _defaultDummy;
            Width = _defaultDummy;
        }

        public WindowPosition(Window window)
            : this(window.Top, window.Left, window.Height, window.Width)
        {
        }

        public WindowPosition(double top, double left, double height, double width)
        {
            Top = top;
            Left = left;
            Height = height;
            Width = width;
        }

        [VCSerializableProperty("Left", SerializableType.SimpleValue)]
        public double Left { get; set; }

        [VCSerializableProperty("Top", SerializableType.SimpleValue)]
        public double Top { get; set; }

        [VCSerializableProperty("Height", SerializableType.SimpleValue)]
        public double Height { get; set; }

        [VCSerializableProperty("Width", SerializableType.SimpleValue)]
        public double Width { get; set; }

        public void SetValues(Window window)
        {
            SetValue(w => w.Left, (w, v) => w.Left = v, window, Left);
            SetValue(w => w.Top, (w, v) => w.Top = v, window, Top);
            SetValue(w => w.Height, (w, v) => w.Height = v, window, Height);
            SetValue(w => w.Width, (w, v) => w.Width = v, window, Width);
        }

        /// <summary>
        /// Writes the value through the setter only when it isn't the sentinel and differs from the
        /// window's current value; for example, a stored Width of 800 on a window already 800 wide
        /// makes no assignment.
        /// </summary>
        void SetValue(PropGetDelegate<Window, double> getFunc, SetValueDelegate<Window, double> setValueFunc, Window window, double value)
        {
            if (value != _defaultDummy)
            {
                double currentValue = getFunc(window);
                if (value != currentValue)
                {
                    setValueFunc(window, value);
                }
            }
        }
    }
}
