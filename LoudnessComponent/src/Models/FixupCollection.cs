/*
 * Observable collection that ignores duplicate inserts and clears item by item, raising a removal
 * notification for each.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LoudnessComponent.Models
{
    public class FixupCollection<T> : ObservableCollection<T>
	{
		protected override void ClearItems()
		{
			var items = new List<T>(this);

			items.ForEach(t => Remove(t));
		}

		protected override void InsertItem(int index, T item)
		{
			if (Contains(item))
				return;

			base.InsertItem(index, item);
		}
	}
}
