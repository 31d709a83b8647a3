/*
 * Code-behind for a modal dialog with a list. A double-click in the list runs the view model's
 * OkCommand when it can execute.
 */
using System.Windows;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;

namespace MdbHistoryBrowser.Views
{
    public partial class DataWindow : Window, IDialogWindow
    {
        public DataWindow()
        {
            InitializeComponent();
        }

        public void ShowDialog(object owner)
        {
            DialogWindowHelper.ShowDialog(this, owner);
        }

        private void ListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // With no dialog view model the double-click does nothing.
            DialogValidatableViewModel vm = DialogViewHelper.GetViewModel(this);
            if (vm == null) return;
            if (vm.OkCommand.CanExecute() == false) return;
            vm.OkCommand.Execute();
        }
    }
}
