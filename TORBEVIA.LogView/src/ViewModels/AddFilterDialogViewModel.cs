/*
 * Shows an AddFilterViewModel in a dialog with OK and Cancel buttons that the user can resize.
 */
using System.Windows;
using Controls.DialogsNs.Common;
using Controls.DialogsNs.StandartDialogs;

namespace TORBEVIA.LogView.ViewModels
{
    public class AddFilterDialogViewModel : DialogViewModel
    {
        public AddFilterDialogViewModel(string title, AddFilterViewModel viewModel) :
            base(title, new DialogContent(viewModel),
                DialogButtonViewModel.OK,
                DialogButtonViewModel.Cancel)
        {
            this.WindowResizeMode = ResizeMode.CanResize;
        }
    }
}
