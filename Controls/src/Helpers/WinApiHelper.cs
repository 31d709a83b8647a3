using System;
using System.Runtime.InteropServices;

namespace Controls.Helpers
{
    /// <summary>
    /// Win32 interop used to find owner windows and disable them while a modal window is shown.
    /// </summary>
    public static class WinApiHelper
    {
        // Определяет владельца (родительское окно для данного дочернего окна)
        [DllImport("user32.dll")]
        public static extern IntPtr GetAncestor(IntPtr hwnd, uint flags);
        public const uint GA_ROOT = 2;
        // Очень полезная Win32 функция.
        // Если параметр enable равен False - делает окно неактивным.
        // Если параметр enable равен True - делает окно активным.
        // Многим знакомо неактивное окно, когда появляется окно
        // с кнопкой ОК, и пока мы не нажмем кнопку ОК, мы не можем
        // вернуться к первому окну и что-то поменять...
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool EnableWindow(IntPtr hwnd, bool enable);

		/// <summary>
		/// Passing IntPtr.Zero as the second argument skips retrieving the process id and only
		/// returns the thread id.
		/// </summary>
		[DllImport("User32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId);
    }
}
