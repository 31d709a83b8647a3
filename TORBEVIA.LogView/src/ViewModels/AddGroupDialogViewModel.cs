/*
 * Shows an AddGroupViewModel in a dialog with OK and Cancel buttons that the user cannot resize.
 */
using System.Windows;
using Controls.DialogsNs.Common;
using Controls.DialogsNs.StandartDialogs;

namespace TORBEVIA.LogView.ViewModels
{
    public class AddGroupDialogViewModel : DialogViewModel
    {
        public AddGroupDialogViewModel(string title, AddGroupViewModel viewModel) : base(title, new DialogContent(viewModel),
                DialogButtonViewModel.OK,
                DialogButtonViewModel.Cancel)
        {
            this.WindowResizeMode = ResizeMode.NoResize;
        }
    }
}
