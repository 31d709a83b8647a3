// Stand-in for ICSharpCode.TreeView.SharpTreeNode (ICSharpCode.TreeView is not served): a tree node
// whose Children collection keeps each child's Parent, which can be expanded or hidden; the root tells its tree
// view when the tree changes.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ICSharpCode.TreeView
{
    public class SharpTreeNode : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        private SharpTreeNodeCollection _children;

        public SharpTreeNode Parent { get; internal set; }

        public SharpTreeNodeCollection Children
        {
            get { return _children ?? (_children = new SharpTreeNodeCollection(this)); }
        }

        public bool IsHidden { get; set; }

        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value) return;
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
                OnTreeChanged();
            }
        }

        /// <summary>Raised on the root when a node of its tree is added, removed, expanded or collapsed.</summary>
        internal event Action TreeChanged;

        internal void OnTreeChanged()
        {
            SharpTreeNode root = this;
            while (root.Parent != null) root = root.Parent;
            if (root.TreeChanged != null) root.TreeChanged();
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
            _owner.OnTreeChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            _owner.OnTreeChanged();
        }
    }
}
