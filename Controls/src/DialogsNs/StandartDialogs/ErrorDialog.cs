/*
 * An error dialog view model: the given content is shown with the Exclamation icon and a single OK
 * button.
 */
using Controls.DialogsNs.Common;

namespace Controls.DialogsNs.StandartDialogs
{
    public class ErrorDialog : DialogViewModel
    {
        public ErrorDialog(string title, object content)
            : base(title, new DialogContent(content, DialogIcon.Exclamation), new IDialogButton[] { DialogButtonViewModel.OK })
        {
        }
    }
}
