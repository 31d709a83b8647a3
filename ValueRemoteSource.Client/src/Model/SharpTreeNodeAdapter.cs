/*
 * Wraps a PropertyTreeNode model as an expanded tree-view node. The contract constructor rebuilds
 * a whole subtree recursively, setting each child model's Parent to its parent's model before
 * wrapping the child.
 */
using System;
using ICSharpCode.TreeView;
using ValueRemoteSource.Client.ViewModel;

namespace ValueRemoteSource.Client.Model
{
	public class SharpTreeNodeAdapter : SharpTreeNode
	{
		public PropertyTreeNode Node { get; private set; }

		// Constructor for changed
		public SharpTreeNodeAdapter(PropertyTreeNode node)
		{
			// A null model is rejected at once, so Node is never null afterwards.
			Node = node ?? throw new ArgumentNullException();
			IsExpanded = true;
		}

		// Constructor for getted from DataConnection objects
		public SharpTreeNodeAdapter(PropertyTreeNodeContract nodeContract)
			: this(nodeContract.Current)
		{
			foreach (PropertyTreeNodeContract child in nodeContract.Childrens)
			{
				child.Current.Parent = nodeContract.Current;
				var newNode = new SharpTreeNodeAdapter(child);
				Children.Add(newNode);
			}
		}
	}
}
