// Stand-in for ICSharpCode.TreeView.SharpTreeView (ICSharpCode.TreeView is not served): a list view of
// the visible nodes of a tree (the root when ShowRoot is set, and the children of each expanded node),
// shown again whenever a node of the tree is added, removed, expanded or collapsed.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ICSharpCode.TreeView
{
    public class SharpTreeView : ListView
    {
        public static readonly DependencyProperty RootProperty = DependencyProperty.Register("Root", typeof(SharpTreeNode), typeof(SharpTreeView),
            new FrameworkPropertyMetadata(null, (d, e) => ((SharpTreeView)d).OnRootChanged((SharpTreeNode)e.OldValue, (SharpTreeNode)e.NewValue)));

        public static readonly DependencyProperty ShowRootProperty = DependencyProperty.Register("ShowRoot", typeof(bool), typeof(SharpTreeView),
            new FrameworkPropertyMetadata(true, (d, e) => ((SharpTreeView)d).ShowNodes()));

        public SharpTreeNode Root
        {
            get { return (SharpTreeNode)GetValue(RootProperty); }
            set { SetValue(RootProperty, value); }
        }

        public bool ShowRoot
        {
            get { return (bool)GetValue(ShowRootProperty); }
            set { SetValue(ShowRootProperty, value); }
        }

        void OnRootChanged(SharpTreeNode old_root, SharpTreeNode new_root)
        {
            if (old_root != null) old_root.TreeChanged -= ShowNodes;
            if (new_root != null) new_root.TreeChanged += ShowNodes;
            ShowNodes();
        }

        void ShowNodes()
        {
            var nodes = new List<SharpTreeNode>();
            if (Root != null)
            {
                if (ShowRoot) nodes.Add(Root);
                if (!ShowRoot || Root.IsExpanded) AddVisibleChildren(Root, nodes);
            }
            ItemsSource = nodes;
        }

        static void AddVisibleChildren(SharpTreeNode node, List<SharpTreeNode> nodes)
        {
            foreach (SharpTreeNode child in node.Children)
            {
                nodes.Add(child);
                if (child.IsExpanded) AddVisibleChildren(child, nodes);
            }
        }
    }
}
