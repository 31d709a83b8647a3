/*
 * A TreeView that uses TreeListViewItem containers and copies each new selection into the bindable
 * SelectedItemObj dependency property, since TreeView.SelectedItem is read-only.
 */
using System.Windows;
using System.Windows.Controls;

namespace MatrixConfigurator.View.TreeListView
{
	public class TreeListView : TreeView
	{
		public static readonly DependencyProperty SelectedItemObjProperty =
			DependencyProperty.Register("SelectedItemObj", typeof(object), typeof(TreeListView));

		public TreeListView()
		{
			SelectedItemChanged += (sender, ea) =>
				{
					SelectedItemObj = ea.NewValue;
				};
		}

		public object SelectedItemObj
		{
			get { return GetValue(SelectedItemObjProperty); }
			set { SetValue(SelectedItemObjProperty, value); }
		}

		/// <summary>
		/// Together with the override below, this gives top-level items TreeListViewItem
		/// containers; the item class does the same for deeper levels.
		/// </summary>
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
