/*
 * Code-behind for the configuration dialog. It refuses modal display, and a double-click in the
 * tree runs the bound view model's edit command.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using ValueRemoteSource.Client.ViewModel;

namespace ValueRemoteSource.Client.View
{
    /// <summary>
    /// Логика взаимодействия для ConfigurationWindow.xaml
    /// </summary>
    public partial class ConfigurationWindow : IDialogWindow
    {
        public ConfigurationWindow()
        {
            InitializeComponent();
        }

        public void ShowDialog(Object owner)
        {
            throw new NotSupportedException();
        }

        private void treeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Looks up the ConfigurationViewModel bound to this window; if none is bound, the
            // event is left unhandled.
            var obj = DialogViewHelper.GetViewModel<ConfigurationViewModel>(this);
            if (obj == null)
            {
                return;
            }
            if (obj.EditCommand.CanExecute())
            {
                obj.EditCommand.Execute();
            }
            // The event is marked handled whether or not the edit command could run, so the
            // double-click is not processed further.
            e.Handled = true;
        }
    }
}
