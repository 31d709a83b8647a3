using System;
using System.Windows.Controls;

namespace Controls.ItemsPresenters
{
	/// <summary>
	/// Simple GridViewRowPresenter that uses the ListView item template as its single column.
	/// </summary>
	public class ListViewRowPresenter : GridViewRowPresenter
	{
		/// <summary>
		/// Only builds a column when none was supplied, so explicitly set Columns are kept.
		/// </summary>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			if (Columns == null)
			{
				Columns = new GridViewColumnCollection();
				var gridViewColumn = new GridViewColumn();
				var templatedParent = TemplatedParent as ListViewItem;
				if (templatedParent != null)
				{
					var listView = ItemsControl.ItemsControlFromItemContainer(templatedParent) as ListView;
					// The row's single cell is drawn with the ListView's ItemTemplate.
					gridViewColumn.CellTemplate = listView.ItemTemplate;
				}
				Columns.Add(gridViewColumn);
			}
		}
	}
}
