/*
 * Adapts a WPF window to the WinForms owner interface by capturing its native handle once, at
 * construction.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace ValueRemoteSource.Client.Helpers
{
    internal class Wpf32Window : System.Windows.Forms.IWin32Window
    {
        public Wpf32Window(Window wpfWindow)
        {
            Handle = new WindowInteropHelper(wpfWindow).Handle;
        }

        public IntPtr Handle { get; private set; }
    }
}
