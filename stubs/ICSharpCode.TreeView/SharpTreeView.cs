// Stand-in for ICSharpCode.TreeView.SharpTreeView (ICSharpCode.TreeView is not served): the list
// control that shows a tree of SharpTreeNode items.
using System.Windows.Controls;

namespace ICSharpCode.TreeView
{
    public class SharpTreeView : ListView
    {
    }
}
