/*
 * Tree item container that works out its depth (0 at the root, parent's Level + 1 below it) on the
 * first read of Level and caches it, with -1 meaning not yet computed.
 */
using System.Windows;
using System.Windows.Controls;

namespace MatrixConfigurator.View.TreeListView
{
	public class TreeListViewItem : TreeViewItem
	{
		private int _level = -1;

		public int Level
		{
			get
			{
				if (_level == -1)
				{
					var parent = ItemsControlFromItemContainer(this) as TreeListViewItem;
					_level = parent != null ? parent.Level + 1 : 0;
				}
				return _level;
			}
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new TreeListViewItem();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is TreeListViewItem;
		}
	}
}
