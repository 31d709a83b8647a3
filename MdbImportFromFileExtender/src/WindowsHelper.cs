using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using MdbImportFromFileExtender.Views;

namespace MdbImportFromFileExtender
{
    /// <summary>
    /// The station's main window, which owns the import window, and the import window that is open.
    /// </summary>
    internal static class WindowsHelper
    {
        public static IntPtr AppMainWindowIntPtr;
        public static MdbImportWindow currentMdbImportWindow;

        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();

        /// <summary>Makes the station's main window the owner of a WPF window, when there is one.</summary>
        public static void SetMainAppWindowAsOwnerFor(Window window)
        {
            if (AppMainWindowIntPtr != IntPtr.Zero)
                new WindowInteropHelper(window).Owner = AppMainWindowIntPtr;
        }
    }
}
