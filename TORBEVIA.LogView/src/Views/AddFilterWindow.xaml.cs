/*
 * Dialog window for choosing a filter condition, exported through MEF with a new instance per
 * import. Double-clicking the node list confirms the dialog as if OK or Yes were pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORBEVIA.LogView.ViewModels;
using Controls.DialogsNs.Common;
using Infrastructure;
using System.ComponentModel.Composition;

namespace TORBEVIA.LogView.Views
{
    /// <summary>
    /// Логика взаимодействия для AddFilterWindow.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class AddFilterWindow : Window
    {
        public AddFilterWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Выбор OK или Yes кнопки по двойному щелчку
        /// </summary>
        private void NodeListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only the first OK or Yes button in the button list is used. Its own ButtonCommand
            // runs if it has one and that command can execute; otherwise the dialog's shared
            // ButtonCommand runs with the button as its argument. If the button's own command
            // refuses to run, the shared command is not tried.
            var vm = DataContext as AddFilterDialogViewModel;
            if (vm == null)
            {
                return;
            }

            foreach (var dialogButton in vm.Buttons)
            {
                if (dialogButton == DialogButtonViewModel.OK || (dialogButton == DialogButtonViewModel.Yes))
                {
                    if (dialogButton.ButtonCommand != null)
                    {
                        if (!dialogButton.ButtonCommand.CanExecute(null))
                        {
                            break;
                        }

                        dialogButton.ButtonCommand.Execute(null);

                        break;
                    }

                    if (vm.ButtonCommand != null && vm.ButtonCommand.CanExecute(dialogButton))
                    {
                        vm.ButtonCommand.Execute(dialogButton);
                        break;
                    }
                    break;
                }
            }
        }
    }
}
