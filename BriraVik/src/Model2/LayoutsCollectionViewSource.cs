/*
 * A CollectionViewSource whose filter, when FilterOnAirItems is true, keeps only the layouts
 * marked ready for air.
 */
using System.Windows;
using System.Windows.Data;
using NJM.Model;

namespace BriraVik.Model2
{
	public class LayoutsCollectionViewSource : CollectionViewSource
	{
		public static readonly DependencyProperty FilterOnAirItemsProperty =
			DependencyProperty.RegisterAttached("FilterOnAirItems", typeof(bool), typeof(LayoutsCollectionViewSource));

		public bool FilterOnAirItems
		{
			get { return (bool)GetValue(FilterOnAirItemsProperty); }
			set { SetValue(FilterOnAirItemsProperty, value); }
		}

		public LayoutsCollectionViewSource()
		{
			Filter += OnFilter;
		}

		private void OnFilter(object sender, FilterEventArgs e)
		{
			// When the flag is off, Accepted keeps its default value, so every item stays visible.
			if (!FilterOnAirItems) return;

			var layout = (e.Item as ILayoutInfo);

			// Items that are not ILayoutInfo are never rejected.
			if (layout != null)
			{
				e.Accepted = layout.ReadyForAir;
			}
		}
	}
}
