/*
 * Models one device panel: a 128×64 screen buffer mirrored into a WPF Gray8 bitmap, plus two
 * joystick models. UpdateScreenData takes a screen message and writes its attachment into the
 * matching Screen region. It then reads that region back as monochrome bytes and copies them into
 * the bitmap at the same position. All of this runs on the dispatcher captured when the panel was
 * constructed.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Infrastructure.Prism;
using Intercom.Common;
using Intercom.ControlProtocol;

namespace Intercom.ClientEmulator.Model
{
    public class DeviceElementPanel 
    {
        private Dispatcher _dispatcher;
        public string ScreenId
        {
            get; private set;
        }

        public WriteableBitmap ScreenData
        {
            get; private set;
        }

        protected readonly Screen Screen = new Screen(128, 64);

        public JostickModel Jostick1 { get; private set; }

        public JostickModel Jostick2 { get; private set; }
        
        public DeviceElementPanel(string screenId, string idJostick1, string idJostick2)
        {
            Jostick1 = new JostickModel(idJostick1);
            Jostick2 = new JostickModel(idJostick2);

            ScreenId = screenId;
            ScreenData = new WriteableBitmap(Screen.Size.Width, Screen.Size.Height, 72, 72,
                PixelFormats.Gray8, null);

            // The panel must be created on the thread that owns the bitmap, because every later
            // write is marshalled to this dispatcher.
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        public void UpdateScreenData(MsgScreen msg)
        {
            // Invoke blocks the caller until the Background-priority update has run, so successive
            // messages from one caller are applied one after another.
            _dispatcher.Invoke(() =>
            {
                ScreenData.Lock();

                var rect = new System.Drawing.Rectangle(msg.X, msg.Y, msg.Width, msg.Height);
                Screen.WriteTR812(rect, msg.Attachment);

                var monochromeData = Screen.ReadMonochrome(rect);

                ScreenData.WritePixels(new Int32Rect(msg.X, msg.Y, msg.Width, msg.Height), monochromeData,
                    CalcStride(msg.Width), 0);

                ScreenData.Unlock();

            }, DispatcherPriority.Background);
        }

        /// <summary>
        /// Bytes per row for the bitmap's format, rounded up to whole bytes. With Gray8 (8 bits per
        /// pixel), a width of 100 gives (800 + 7) / 8 = 100.
        /// </summary>
        public int CalcStride(int width)
        {
            return ((width * ScreenData.Format.BitsPerPixel) + 7) / 8;
        }
    }
}
