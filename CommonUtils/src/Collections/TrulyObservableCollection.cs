/*
 * Observable collection that raises a Reset collection change whenever any item it holds raises
 * PropertyChanged. On each collection change it subscribes new items and unsubscribes old ones,
 * and ClearItems unsubscribes everything first.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace CommonUtils.Collections
{
	public class TrulyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
	{
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);
			// A Replace carries both NewItems and OldItems, so both blocks run and the swapped-out
			// item stops reporting.
			if (e.NewItems != null)
			{
				foreach (T obj in e.NewItems)
				{
					obj.PropertyChanged += Item_PropertyChanged;
				}
			}

			if (e.OldItems != null)
			{
				foreach (T obj in e.OldItems)
				{
					obj.PropertyChanged -= Item_PropertyChanged;
				}
			}
		}

		/// <summary>
		/// Unsubscribes all items before clearing, since the resulting Reset carries no old items.
		/// </summary>
		protected override void ClearItems()
		{
			foreach (T obj in Items)
			{
				obj.PropertyChanged -= Item_PropertyChanged;
			}
			base.ClearItems();
		}


		/// <summary>
		/// Any property change of any item becomes a Reset, so listeners re-read the whole
		/// collection instead of one item.
		/// </summary>
		private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyCollectionChangedEventArgs a = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
			base.OnCollectionChanged(a);
		}
	}
}
