/*
 * Plain data describing one dialog button: its text, optional icons on either side, the command it
 * runs, whether it acts as cancel or default, which standard button it stands for, and the dialog
 * it belongs to. No property raises change notifications. Static presets cover the standard
 * buttons.
 */
using System.Windows.Input;

namespace Controls.DialogsNs.Common
{
    public class DialogButtonViewModel : IDialogButton
    {
        public DialogButtonViewModel()
        {
        }

        /// <summary>
        /// The command may be null. Button keeps its default enum value unless it is set
        /// afterwards.
        /// </summary>
        public DialogButtonViewModel(string title, ICommand buttonCommand = null)
        {
            this.Title = title;
            this.ButtonCommand = buttonCommand;
        }

        public DialogIcon? LeftIcon { get; set; }
        public DialogIcon? RightIcon { get; set; }
        public string Title { get; set; }
        public ICommand ButtonCommand { get; set; }
        public bool IsCancel { get; set; }
        public bool IsDefault { get; set; }

        public IDialogViewModel Parent { get; set; }

        public DialogButton Button { get; set; }

        #region Default Buttons

        /// <summary>
        /// Each preset is one shared instance in a mutable static field, so any change to it, such
        /// as assigning Parent, is seen by every dialog that uses it.
        /// </summary>
        public static DialogButtonViewModel Cancel = new DialogButtonViewModel
        {
            Button = DialogButton.Cancel,
            Title = "Cancel",
            IsCancel = true
        };
        /// <summary>
        /// Only OK is marked as default and only Cancel as cancel; the other presets set neither
        /// flag.
        /// </summary>
        public static DialogButtonViewModel OK = new DialogButtonViewModel
        {
            Button = DialogButton.OK,
            Title = "OK",
            IsDefault = true
        };
        public static DialogButtonViewModel Abort = new DialogButtonViewModel
        {
            Button = DialogButton.Abort,
            Title = "Abort"
        };
        public static DialogButtonViewModel Retry = new DialogButtonViewModel
        {
            Button = DialogButton.Retry,
            Title = "Retry"
        };
        public static DialogButtonViewModel Ignore = new DialogButtonViewModel
        {
            Button = DialogButton.Ignore,
            Title = "Ignore"
        };
        public static DialogButtonViewModel Yes = new DialogButtonViewModel
        {
            Button = DialogButton.Yes,
            Title = "Yes"
        };
        public static DialogButtonViewModel No = new DialogButtonViewModel
        {
            Button = DialogButton.No,
            Title = "No"
        };

        #endregion
    }
}
