using System.Windows;

namespace WpfHost.Interfaces
{
    /// <summary>
    /// A hosted object that shows a view: the plug-in process puts the control it creates in its window.
    /// </summary>
    public interface IPlugin
    {
        FrameworkElement CreateControl();

        /// <summary>
        /// Asked before the window closes; false keeps it open.
        /// </summary>
        bool CanDestroyWindow();
    }
}
