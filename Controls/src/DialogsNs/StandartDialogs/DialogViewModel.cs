/*
 * View model for a generic dialog that a view binds to: title, content, a button list and window
 * options. Every button click goes through ButtonCommand. Standard buttons record themselves as
 * Result and set IsClosed, while Custom buttons run their own command and leave the dialog open.
 * Constructors wrap raw content in DialogContent and fill the buttons from an explicit list or a
 * DialogButtons preset.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Controls.DialogsNs.Common;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Commands;

namespace Controls.DialogsNs.StandartDialogs
{
    public class DialogViewModel : NotificationObjectEx, IDialogViewModel
    {
        /// <summary>
        /// Title, DialogContent and Result raise no change notification, so a change made after the
        /// view binds is not pushed to it.
        /// </summary>
        public string Title { get; set; }
        public IDialogContent DialogContent { get; set; }

        public DialogButton Result { get; set; }

        public IEnumerable<IDialogButton> Buttons
        {
            get { return ButtonsSet; }
        }

        bool _isClosed;
        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        bool _canMaximize = true;

        public bool CanMaximize
        {
            get { return _canMaximize; }
            set { SetProperty(ref _canMaximize, value); }
        }

        bool _canMinimize = true;

        public bool CanMinimize
        {
            get { return _canMinimize; }
            set { SetProperty(ref _canMinimize, value); }
        }

        /// <summary>
        /// Starts at default(ResizeMode), which is NoResize.
        /// </summary>
        ResizeMode _windowResizeMode;
        public ResizeMode WindowResizeMode
        {
            get { return _windowResizeMode; }
            set { SetProperty(ref _windowResizeMode, value); }
        }

        /// <summary>
        /// Buttons reads this field. Replacing the field directly raises no notification, whereas
        /// SetButtons replaces it and notifies.
        /// </summary>
        public ObservableCollection<IDialogButton> ButtonsSet = new ObservableCollection<IDialogButton>();


        public DialogViewModel()
        {
            _ButtonCommand = new DelegateCommand<IDialogButton>(OnButtonCommand);
        }

        private readonly DelegateCommand<IDialogButton> _ButtonCommand;

        public ICommand ButtonCommand
        {
            get { return _ButtonCommand; }
        }

        /// <summary>
        /// A Custom button runs its own command with itself as the parameter and returns without
        /// closing the dialog. A Custom button with no command does nothing.
        /// </summary>
        private void OnButtonCommand(IDialogButton btn)
        {
            IDialogViewModel ths = this;
            if (btn.Button == DialogButton.Custom)
            {
                if (btn.ButtonCommand != null)
                {
                    btn.ButtonCommand.Execute(btn);
                }
                return;
            }

            ths.Result = btn.Button;
            ths.IsClosed = true;
        }

        /// <summary>
        /// Builds a new collection rather than editing the old one and raises Buttons so bound
        /// views pick it up. It then makes this view model the Parent of each button.
        /// </summary>
        public void SetButtons(params IDialogButton[] buttons)
        {
            ButtonsSet = new ObservableCollection<IDialogButton>(buttons);
            RaisePropertyChanged("Buttons");
            foreach (IDialogButton button in buttons)
            {
                button.Parent = this;
            }
        }

        /// <summary>
        /// An IDialogContent is used as given and any other non-null content is wrapped. Null
        /// content leaves DialogContent null.
        /// </summary>
        protected DialogViewModel(string title, object content)
            : this()
        {
            Title = title;
            IDialogContent contentIface = content as IDialogContent;
            if (contentIface != null)
            {
                DialogContent = contentIface;
            }
            else if (content != null)
            {
                DialogContent = new DialogContent(content);
            }
        }

        public DialogViewModel(string title, object content, params IDialogButton[] buttons)
            : this(title, content)
        {
            SetButtons(buttons);
        }

        /// <summary>
        /// A value not listed in the switch leaves the initial empty button set.
        /// </summary>
        public DialogViewModel(string title, object content, DialogButtons buttons) : this(title, content)
        {
            switch (buttons)
            {
                case DialogButtons.OK:
                    SetButtons(DialogButtonViewModel.OK);
                    break;
                case DialogButtons.OKCancel:
                    SetButtons(DialogButtonViewModel.OK, DialogButtonViewModel.Cancel);
                    break;
                case DialogButtons.AbortRetryIgnore:
                    SetButtons(DialogButtonViewModel.Abort, DialogButtonViewModel.Retry, DialogButtonViewModel.Ignore);
                    break;
                case DialogButtons.YesNoCancel:
                    SetButtons(DialogButtonViewModel.Yes, DialogButtonViewModel.No, DialogButtonViewModel.Cancel);
                    break;
                case DialogButtons.YesNo:
                    SetButtons(DialogButtonViewModel.Yes, DialogButtonViewModel.No);
                    break;
                case DialogButtons.RetryCancel:
                    SetButtons(DialogButtonViewModel.Retry, DialogButtonViewModel.Cancel);
                    break;
            }
        }
    }

}
