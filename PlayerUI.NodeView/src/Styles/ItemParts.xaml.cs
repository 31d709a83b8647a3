/*
 * Handles clicks on a row's image column by toggling the expansion of that row's node item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Controls.ViewModels;

namespace PlayerUI.NodeView.Styles
{
    public partial class ItemParts : ResourceDictionary
    {
        private void ImageColumnClickHandler(object sender, MouseButtonEventArgs e)
        {
            var vm = ((Button)sender).DataContext as CellView;
            if (vm == null)
                return;

            var cellOwner = vm.Owner;
            if (cellOwner == null)
                return;

            var fromItem = cellOwner.Source;
            if (fromItem == null)
                return;

            // Moves up one level only, so clicking a schedule row inside a block toggles the block
            // itself.
            if (fromItem.Parent != null)
                fromItem = fromItem.Parent;

            // A node without children is forced collapsed instead of being toggled.
            if (fromItem.HasChild)
                fromItem.IsExpanded = !fromItem.IsExpanded;
            else
                fromItem.IsExpanded = false;
        }
    }
}
