// Stand-in for ICSharpCode.TreeView.SharpTreeNode (ICSharpCode.TreeView is not served): a tree node
// whose Children collection keeps each child's Parent, and which can be expanded or hidden.
using System.Collections.ObjectModel;

namespace ICSharpCode.TreeView
{
    public class SharpTreeNode
    {
        private SharpTreeNodeCollection _children;

        public SharpTreeNode Parent { get; internal set; }

        public bool IsExpanded { get; set; }

        public bool IsHidden { get; set; }

        public SharpTreeNodeCollection Children
        {
            get { return _children ?? (_children = new SharpTreeNodeCollection(this)); }
        }
    }

    public class SharpTreeNodeCollection : Collection<SharpTreeNode>
    {
        private readonly SharpTreeNode _owner;

        public SharpTreeNodeCollection(SharpTreeNode owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, SharpTreeNode item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }
}
