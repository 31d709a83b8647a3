/*
 * Gives a NodeListView's GridView a column header context menu with a single entry. The entry
 * opens a ColumnsEditorWindow as a modal dialog owned by the application's main window, with
 * Columns as its data context. Columns must be set before the entry is clicked. The menu is built
 * once, when the behavior is attached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Controls.NodeListViewNs;
using Controls.ViewModels;

namespace Controls.Behaviors
{
	/// <summary>
	/// Adds column header menu for NodeListView
	/// </summary>
	internal class NodeListViewHeaderMenuBehavior : System.Windows.Interactivity.Behavior<NodeListView>
	{
		public bool HasAssociatedObject
		{
			get { return AssociatedObject != null; }
		}

		public IEnumerable<IListViewColumnModel> Columns { get; internal set; }

		protected override void OnAttached()
		{
			// A view other than GridView gets no menu.
			var gridView = AssociatedObject.View as GridView;
			if (gridView != null)
			{
				gridView.ColumnHeaderContextMenu = CreateMenu();
			}
			base.OnAttached();
		}

		private ContextMenu CreateMenu()
		{
			var menu = new ContextMenu();
			var item = new MenuItem();
			item.Header = "Columns editor";
			item.Click += ItemOnClick;
			menu.Items.Add(item);
			return menu;
		}

		private void ItemOnClick(object sender, RoutedEventArgs routedEventArgs)
		{
			var window = new ColumnsEditorWindow();
			window.DataContext = Columns;
			window.Owner = Application.Current.MainWindow;
			window.ShowDialog();
		}
	}
}
