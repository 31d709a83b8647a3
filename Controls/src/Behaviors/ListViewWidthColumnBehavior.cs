/*
 * Keeps a TotalColumnsWidth attached property on a GridView ListView equal to the summed
 * ActualWidth of its counted columns. A column counts when its header is not a
 * GridViewColumnHeader or has the Normal role. The sum is taken once on attach. After that, an
 * ActualWidth notification from any column counted then triggers a full recount in CalcWidth.
 */
using System.Windows;
using System.Windows.Controls;

namespace Controls.Behaviors
{
	public class ListViewWidthColumnBehavior : System.Windows.Interactivity.Behavior<ListView>
	{
		/// <summary>
		/// Written by the behavior onto the ListView and not read back. For example, counted
		/// columns 120 and 80 wide give 200.
		/// </summary>
		public static readonly DependencyProperty TotalColumnsWidthProperty = DependencyProperty.RegisterAttached("TotalColumnsWidth", typeof(double), typeof(ListViewWidthColumnBehavior));

		private ListView listView;

		protected override void OnAttached()
		{
			base.OnAttached();

			this.listView = this.AssociatedObject;

			if (this.listView != null)
			{
				double totalWidth = 0;
				var gridView = this.listView.View as GridView;
				if (gridView == null)
				{
					// Without a GridView there are no columns, so the property keeps its default
					// value of 0.
					return;
				}

				foreach (var column in gridView.Columns)
				{
					// A header that is not a GridViewColumnHeader (plain text or a view model)
					// counts as a normal column.
					if (!(column.Header is GridViewColumnHeader) || ((GridViewColumnHeader)column.Header).Role == GridViewColumnHeaderRole.Normal)
					{
						((System.ComponentModel.INotifyPropertyChanged)column).PropertyChanged += ListViewWidthColumnBehavior_PropertyChanged;
						totalWidth += column.ActualWidth;
					}
				}

				ListViewWidthColumnBehavior.SetTotalColumnsWidth(this.listView, totalWidth);
			}
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			// After detaching, CalcWidth returns early, so late column notifications leave the
			// property unchanged.
			this.listView = null;
		}

		private void ListViewWidthColumnBehavior_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The name comparison ignores case, and changes to any other property are ignored.
			if (string.Compare(e.PropertyName, "ActualWidth", true) == 0)
			{
				this.CalcWidth();
			}
		}

		private void CalcWidth()
		{
			if (this.listView != null)
			{
				var gridView = this.listView.View as GridView;
				if (gridView == null)
				{
					return;
				}

				double width = 0;
				// Recounts every column instead of adjusting by the one change, so the sum also
				// reflects columns added after attaching.
				foreach (var column in gridView.Columns)
				{
					if (!(column.Header is GridViewColumnHeader) || ((GridViewColumnHeader)column.Header).Role == GridViewColumnHeaderRole.Normal)
					{
						width += column.ActualWidth;
					}
				}

				ListViewWidthColumnBehavior.SetTotalColumnsWidth(this.listView, width);
			}
		}

		public static void SetTotalColumnsWidth(DependencyObject element, double value)
		{
			element.SetValue(TotalColumnsWidthProperty, value);
		}

		public static double GetTotalColumnsWidth(DependencyObject element)
		{
			return (double)element.GetValue(TotalColumnsWidthProperty);
		}
	}
}
