using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Solrovan.Unisex
{
    /// <summary>
    /// Puts a plug-in's WinForms control into the window the host gives it (IWindow.CreateChildWnd).
    /// </summary>
    public static class WindowRelator
    {
        [DllImport("user32.dll")]
        static extern IntPtr SetParent(IntPtr child, IntPtr new_parent);

        /// <summary>
        /// parent_window is a managed Control, or the handle (IntPtr) of the host's window.
        /// </summary>
        public static void SetParent(Control child, object parent_window)
        {
            var parent = parent_window as Control;
            if (parent == null && parent_window is IntPtr)
                parent = Control.FromHandle((IntPtr)parent_window);
            if (parent != null)
                child.Parent = parent;
            else if (parent_window is IntPtr)
                SetParent(child.Handle, (IntPtr)parent_window);
        }
    }

    public static class Culture
    {
        /// <summary>
        /// Makes the station's language (a Windows LCID, Configuration.GetCurrentCulture) the
        /// calling thread's UI culture.
        /// </summary>
        public static void SetCulture(int lcid)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lcid);
        }
    }
}
