/*
 * Click-to-sort behavior for lists whose ItemsSource is an ISortWrapCollection<int>, which sorts
 * itself by a property path and direction instead of through a collection view. Header clicks
 * switch the direction and set the CustomProperties sort marker in the same way as the plain sort
 * behavior. Before each sort, the int key of the selected item is saved. When the collection
 * raises Sorted, that key is looked up again and the item is scrolled into view and reselected. On
 * every binding target update the wrapper is read again, subscribed to, and sorted by the last
 * column.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Interactivity;
using Controls.ViewModels;
using Controls.Collections.WrapperCollection;

namespace Controls.Behaviors
{
	/// <summary>
	/// Provide sorting columns of ListView
	/// </summary>
	public class ListViewWrapSortColumnBehavior : Behavior<ListView>
	{
		//event should be bubbled from the ListView
		private static readonly RoutedEvent GridViewColumnHeaderClickEvent = ButtonBase.ClickEvent.AddOwner(typeof (ListViewWrapSortColumnBehavior));
		/// <summary>
		/// Format string in which {0} is replaced by the column Name; null means the Name itself is
		/// the sort path.
		/// </summary>
		public static readonly DependencyProperty DataPathProperty = DependencyProperty.RegisterAttached("DataPath", typeof (string), typeof (ListViewWrapSortColumnBehavior), new PropertyMetadata(null));

		/// <summary>
		/// As soon as subscribe on item of ListView, we wait routed event from ListView
		/// </summary>
		private ListView listView;
		/// <summary>
		/// Holds the current ItemsSource when it implements ISortWrapCollection&lt;int&gt;,
		/// otherwise null. When it is null, header clicks only update the markers and nothing is
		/// sorted.
		/// </summary>
		private ISortWrapCollection<int> WrapColl;

		private GridViewColumnHeader _lastHeaderClicked;
		private ListSortDirection _lastDirection;

		/// <summary>
		/// Key of the item that was selected before the last sort. When it is null,
		/// RestoreSelection does nothing.
		/// </summary>
		private int? SelectedKey;
		protected override void OnAttached()
		{
			base.OnAttached();
			listView = AssociatedObject;
			if (listView != null)
			{
				//subscribe on ListView event
				GridViewColumnHeaderClick += ListViewSortColumnBehavior_GridViewColumnHeaderClick;
				listView.TargetUpdated += listView_TargetUpdated;
			}
		}

		private void Clear()
		{
			// Detaches from the old collection so its Sorted event no longer reselects rows here.
			// Also drops the saved key, because that key belongs to the old collection.
			if(WrapColl != null)
			{
				WrapColl.Sorted -= WrapColl_Sorted;
				WrapColl = null;
			}
			SelectedKey = null;
		}

		private void listView_TargetUpdated(object sender, DataTransferEventArgs e)
		{
			Clear();
			// Clear runs first so the subscription to the previous wrapper is released before the
			// field is overwritten.
			WrapColl = listView.ItemsSource as ISortWrapCollection<int>;
			if (WrapColl != null)
			{
				WrapColl.Sorted += WrapColl_Sorted;
			}			SortData();
		}

		private void WrapColl_Sorted(object sender, EventArgs e)
		{
			RestoreSelection();
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			Clear();
			if (listView != null)
			{
				GridViewColumnHeaderClick -= ListViewSortColumnBehavior_GridViewColumnHeaderClick;
				listView.TargetUpdated -= listView_TargetUpdated;
			}
			listView = null;
		}


		/// <summary>
		/// Also provid adding or removing header click event using the standard event syntax
		/// </summary>
		public event RoutedEventHandler GridViewColumnHeaderClick
		{
			add { listView.AddHandler(GridViewColumnHeaderClickEvent, value); }
			remove { listView.RemoveHandler(GridViewColumnHeaderClickEvent, value); }
		}

		public static void SetDataPath(DependencyObject element, string value)
		{
			element.SetValue(DataPathProperty, value);
		}

		public static string GetDataPath(DependencyObject element)
		{
			return (string)element.GetValue(DataPathProperty);
		}

		private void ListViewSortColumnBehavior_GridViewColumnHeaderClick(object sender, RoutedEventArgs e)
		{
			var routededArgs = e.OriginalSource as GridViewColumnHeader;
			this.SortByColumn(routededArgs);
		}

		private void SortByColumn(GridViewColumnHeader headerClicked)
		{
			// A Padding header is the filler after the last column and has nothing to sort.
			if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
			{
				if (_lastHeaderClicked != null)
				{
					//reset sort direction
					CustomProperties.SetSortDirection(_lastHeaderClicked, null);
				}

				ListSortDirection direction;
				// Example: A, A, A gives Ascending, Descending, Ascending; switching to B restarts
				// at Ascending.
				if (headerClicked != _lastHeaderClicked)
				{
					direction = ListSortDirection.Ascending;
				}
				else
				{
					if (_lastDirection == ListSortDirection.Ascending)
					{
						direction = ListSortDirection.Descending;
					}
					else
					{
						direction = ListSortDirection.Ascending;
					}
				}
				_lastHeaderClicked = headerClicked;
				_lastDirection = direction;
				this.SortByColumn(_lastHeaderClicked, _lastDirection);
			}
		}

		private void SortByColumn(GridViewColumnHeader headerClicked, ListSortDirection direction)
		{
			if (null == headerClicked || null == headerClicked.Column)
			{
				return;
			}

			if ((_lastHeaderClicked != null) && (_lastHeaderClicked != headerClicked))
			{
				//reset sort direction
				CustomProperties.SetSortDirection(_lastHeaderClicked, null);
			}

			if (direction == System.ComponentModel.ListSortDirection.Ascending)
			{
				CustomProperties.SetSortDirection(headerClicked, "Ascending");
			}
			else
			{
				CustomProperties.SetSortDirection(headerClicked, "Descending");
			}

			_lastHeaderClicked = headerClicked;
			_lastDirection = direction;

			SortData();
		}

		private void SortData()
		{
			if (_lastHeaderClicked == null)
			{
				return;
			}

			if (WrapColl == null)
			{
				return;
			}

			string header = null;
			//get column content which is column name
			var columnVm = _lastHeaderClicked.Column.Header as IListViewColumnModel;
			if (columnVm == null)
			{
				throw new Exception("ColumnViewModel is null");
			}
			// Example: a DataPath of "Cells[{0}].Value" and a column Name of "Size" sort by
			// "Cells[Size].Value".
			var dataPath = GetDataPath(this.AssociatedObject);
			if (dataPath != null)
			{
				if (columnVm != null) header = string.Format(dataPath, columnVm.Name);
			}
			else
			{
				header = columnVm.Name;
			}
			if (header == null)
			{
				throw new Exception("header is null");
			}

			// Runs before Sort so the saved key belongs to the row that was selected in the old
			// order.
			SaveSelection();

			//use ask wrap collection do sort
			if(WrapColl != null)
			{
				// The selection is put back from the Sorted handler, not here, so restoring it
				// depends on the collection raising Sorted.
				WrapColl.Sort(header, _lastDirection);
			}
		}

		private void SaveSelection()
		{
			var index = listView.SelectedIndex;
			// SelectedIndex is -1 when nothing is selected, and the upper bound keeps the lookup
			// inside the wrapper's Count.
			if (index >= 0 && index < WrapColl.Count)
			{
				SelectedKey = WrapColl.FindKeyFromIndex(index);
			}
		}

		private void RestoreSelection()
		{
			if (SelectedKey.HasValue)
			{
				// A negative result means the key is no longer in the collection, and the
				// ListView's selection is left as it is.
				int index = WrapColl.FindIndexFromKey(SelectedKey.Value);
				if (index >= 0)
				{
					object item = WrapColl[index];
					listView.ScrollIntoView(item);
					listView.SelectedIndex = index;
				}
			}
		}

	}
}
