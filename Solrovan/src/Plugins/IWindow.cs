using System;
using System.Windows.Forms;

namespace Solrovan.Plugins
{

	/// <summary>
	/// Interface of windowed plugin
	/// </summary>
	public interface IWindow
	{
        /// <summary>
        /// Create child window of the delegated window
        /// </summary>
        /// <param name="parent_window">Parent window instance. Means Form object of WinForms for current moment.</param>
        bool CreateChildWnd(Object parent_window);

        /// <summary>
        /// Set position and size or floating window
        /// </summary>
        void SetWindowPosSize(int x, int y, int cx, int cy);
        /// <summary>
        /// Removes the child window; IWindowPlugin can refuse this through CanDestroyWindow.
        /// </summary>
        void DestroyWindow();
    }

    /// <summary>
    /// A window plugin that can veto closing.
    /// </summary>
    public interface IWindowPlugin : IWindow
    {
        bool CanDestroyWindow();
    }
}
