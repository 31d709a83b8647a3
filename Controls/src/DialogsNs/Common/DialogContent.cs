/*
 * Holds a dialog's body content and an optional icon, and passes each change through the base
 * class's SetProperty.
 */
using Infrastructure.Prism;

namespace Controls.DialogsNs.Common
{
    public class DialogContent : NotificationObjectEx, IDialogContent
    {
        public DialogContent(object content)
        {
            Content = content;
        }

        /// <summary>
        /// Chains to the content constructor, so the content is set before the icon.
        /// </summary>
        public DialogContent(object content, DialogIcon icon)
            : this(content)
        {
            ContentIcon = icon;
        }

        /// <summary>
        /// A null icon means the content is shown without one.
        /// </summary>
        private DialogIcon? _contentIcon;
        public DialogIcon? ContentIcon
        {
            get { return _contentIcon; }
            set 
            {
                SetProperty(ref _contentIcon, value, () => ContentIcon);
            }
        }

        private object _content;
        public object Content
        {
            get
            {
                return _content;
            }
            set
            {
                SetProperty(ref _content, value, () => Content);
            }
        }
    }
}
