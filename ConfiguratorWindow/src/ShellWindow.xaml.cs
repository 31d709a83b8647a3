namespace ConfiguratorWindow
{
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// The main window: a menu that opens views by name and saves or loads the layout, and a tab for each open view.
    /// </summary>
    public partial class ShellWindow : Window
    {
        public ShellWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>The window stays open while one of its views refuses to close.</summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            var layout = this.DataContext as DockLayoutViewModel;
            if(layout != null && layout.Views.Any(i => !i.View.CanDestroyWindow()))
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
        }
    }
}
