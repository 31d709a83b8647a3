/*
 * Code-behind for the players list window. It shows itself modally under an owner window and turns
 * a double-click on the configuration grid into the view model's Edit command.
 */
using System.Windows;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using ValueXPlayer.Plugins.ViewModel;

namespace ValueXPlayer.Plugins.View
{
    /// <summary>
    /// Interaction logic for ValueXPlayerWindow.xaml
    /// </summary>
    public partial class ValueXPlayerWindow : IDialogWindow
    {
        private void _dgConfiguration_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var dc = this.GetViewModel<ValueXPlayerWindowViewModel>();
            // Does nothing when there is no ValueXPlayerWindowViewModel, or when Edit is disabled
            // because nothing is selected.
            if (dc == null)
                return;
            if (dc.EditConfigurationCommand.CanExecute())
                dc.EditConfigurationCommand.Execute();
        }

        public ValueXPlayerWindow()
        {
            InitializeComponent();
        }

        public void ShowDialog(object owner)
        {
            Owner = owner as Window;
            ShowDialog();
        }
    }
}
