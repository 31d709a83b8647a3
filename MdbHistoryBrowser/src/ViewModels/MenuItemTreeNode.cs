/*
 * Tree view node that holds one menu item whose parameter is a Type; it rejects a null item and
 * starts expanded.
 */
using ICSharpCode.TreeView;
using System;

namespace MdbHistoryBrowser.ViewModels
{
	class MenuItemTreeNode : ICSharpCode.TreeView.SharpTreeNode
	{
		public MenuItemTreeNode(MenuItemSelf<Type> menuItem)
		{
			if((this._menuItem = menuItem) == null)
				throw new ArgumentNullException();
				
			this.IsExpanded = true;	
		}
		
		MenuItemSelf<Type> _menuItem;
		
		public MenuItemSelf<Type> MenuItem { get { return _menuItem; } }

	}
}
