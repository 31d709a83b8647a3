/*
 * Ready-made question dialogs: each class passes the message with the Question icon and a fixed
 * button set to DialogViewModel. DialogViewModel stores the title and content and sets itself as
 * each button's Parent.
 */
using Controls.DialogsNs.Common;
using Controls.DialogsNs.StandartDialogs;

namespace Dialogs.StandartDialogs
{
    public class YesNoCancelDialogViewModel : DialogViewModel
    {
        public YesNoCancelDialogViewModel(string title, string message)
            : base(title, new DialogContent(message, DialogIcon.Question),
                new IDialogButton[] { DialogButtonViewModel.Yes, DialogButtonViewModel.No, DialogButtonViewModel.Cancel })
        {
        }
    }

    /// <summary>
    /// Same as the dialog above, but without the Cancel button.
    /// </summary>
    public class YesNoDialogViewModel : DialogViewModel
    {
        public YesNoDialogViewModel(string title, string message)
            : base(title, new DialogContent(message, DialogIcon.Question),
                new IDialogButton[] { DialogButtonViewModel.Yes, DialogButtonViewModel.No })
        {
        }
    }
}
