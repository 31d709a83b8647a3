/*
 * Tree view node that wraps an optional history item, null by default, and starts expanded.
 */
using MdbHistoryBrowser.Models;
namespace MdbHistoryBrowser.ViewModels
{
    public class PhItemTreeNode : ICSharpCode.TreeView.SharpTreeNode
    {
        public PhItemTreeNode(PhHistoryItem node = null)
        {
            Current = node;
            IsExpanded = true;
        }

        public PhHistoryItem Current { get; private set; }
    }
}
