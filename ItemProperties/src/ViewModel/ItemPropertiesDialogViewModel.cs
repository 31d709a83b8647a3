/*
 * Wraps an item-properties view model as dialog content with Yes and No buttons and a caller-given
 * title, and makes the window resizable, maximizable and minimizable.
 */
using Controls.DialogsNs.Common;
using Controls.DialogsNs.StandartDialogs;
using System.Windows;

namespace ItemProperties.ViewModel
{
    public class ItemPropertiesDialogViewModel : DialogViewModel
    {
        #region Ctors
        public ItemPropertiesDialogViewModel(string title, ItemPropertiesBaseViewModel vm)
            : base(title, new DialogContent(vm), new IDialogButton[] { DialogButtonViewModel.Yes, DialogButtonViewModel.No })
        {
            base.WindowResizeMode = ResizeMode.CanResize;
            base.CanMaximize = true;
            base.CanMinimize = true;
        }
        #endregion
    }
}
