/*
 * Sorts a GridView-based ListView by the column whose header is clicked, and switches between
 * ascending and descending when the same header is clicked again. Header Click events bubble up to
 * the ListView, where the handler turns them into a header and a direction. It marks that header
 * through CustomProperties.SetSortDirection and replaces the single sort description on the items'
 * default collection view. The last header and direction stay in fields, so the same sort is
 * applied again when the ListView's bound target updates. The sort path is the column header's
 * IListViewColumnModel.Name, optionally formatted through the DataPath attached property on the
 * ListView.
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

namespace Controls.Behaviors
{
	/// <summary>
	/// Provide sorting columns of ListView
	/// </summary>
	public class ListViewSortColumnBehavior : Behavior<ListView>
	{
		//event should be bubbled from the ListView
		private static readonly RoutedEvent GridViewColumnHeaderClickEvent = ButtonBase.ClickEvent.AddOwner(typeof (ListViewSortColumnBehavior));
		/// <summary>
		/// Composite format string read from the ListView, with {0} replaced by the column's Name.
		/// For example, a DataPath of "Values[{0}]" and a column named Size sort by "Values[Size]".
		/// When DataPath is null, the Name is used as it is.
		/// </summary>
		public static readonly DependencyProperty DataPathProperty = DependencyProperty.RegisterAttached("DataPath", typeof (string), typeof (ListViewSortColumnBehavior), new PropertyMetadata(null));

		/// <summary>
		/// As soon as subscribe on item of ListView, we wait routed event from ListView
		/// </summary>
		private ListView listView;

		/// <summary>
		/// Header of the current sort column. It stays null until the first sortable click, which
		/// keeps SortData from doing anything before then.
		/// </summary>
		private GridViewColumnHeader _lastHeaderClicked;
		private ListSortDirection _lastDirection;

		protected override void OnAttached()
		{
			base.OnAttached();
			// Must be assigned before subscribing, because the GridViewColumnHeaderClick accessors
			// call AddHandler and RemoveHandler on this field.
			listView = AssociatedObject;
			if (listView != null)
			{
				//subscribe on ListView event
				GridViewColumnHeaderClick += ListViewSortColumnBehavior_GridViewColumnHeaderClick;
				// TargetUpdated is raised for bindings on the ListView that set
				// NotifyOnTargetUpdated. Running SortData then applies the last sort to a newly
				// bound ItemsSource.
				listView.TargetUpdated += listView_TargetUpdated;
			}
		}

		private void listView_TargetUpdated(object sender, DataTransferEventArgs e)
		{
			SortData();
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			if (listView != null)
			{
				// Unsubscribing goes through listView, so it has to happen before the field is
				// cleared below.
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
			// GridViewColumnHeader is a ButtonBase, so its Click bubbles up to the ListView and
			// reaches handlers added here. Using the event while listView is null would throw.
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
			// Clicks from other buttons inside the ListView have a different OriginalSource, so
			// the cast yields null and SortByColumn ignores them.
			var routededArgs = e.OriginalSource as GridViewColumnHeader;
			this.SortByColumn(routededArgs);
		}

		private void SortByColumn(GridViewColumnHeader headerClicked)
		{
			// A Padding header is the filler to the right of the last column and has no column to
			// sort by.
			if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
			{
				if (_lastHeaderClicked != null)
				{
					//reset sort direction
					CustomProperties.SetSortDirection(_lastHeaderClicked, null);
				}

				ListSortDirection direction;
				// Example: clicking A gives Ascending, clicking A again gives Descending and a
				// third click gives Ascending again. Clicking B after that starts B at Ascending.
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
			// This overload does not switch the direction. It applies the one it is given, moves
			// the marker from the previous header to this one and sorts.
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

			this.SortData();
		}

		private void SortData()
		{
			if (_lastHeaderClicked == null)
			{
				return;
			}

			//get listview item's data collection in ItemsSource
			var data = listView.ItemsSource;
			if (data == null)
			{
				return;
			}

			string header = null;
			//get column content which is column name
			var columnVm = _lastHeaderClicked.Column.Header as IListViewColumnModel;
			if (columnVm == null)
			{
				// Every column header must be an IListViewColumnModel; a plain text header makes
				// sorting throw.
				throw new Exception("ColumnViewModel is null");
			}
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

			//use DataView to sort data
			var dataView = CollectionViewSource.GetDefaultView(data);
			// Clearing first keeps a single sort key, so the previously sorted column no longer
			// affects the order. The default view is shared by bindings to the same collection, so
			// other controls showing it are reordered too.
			dataView.SortDescriptions.Clear();
			var sort = new SortDescription(header, _lastDirection);
			dataView.SortDescriptions.Add(sort);
		}
	}
}
