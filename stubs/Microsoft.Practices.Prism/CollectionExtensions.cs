// Stand-in for Prism 4's Microsoft.Practices.Prism.CollectionExtensions (Prism is not served):
// AddRange on any ICollection<T>, as ScheduleUIModule calls it on an ObservableCollection.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism
{
    public static class CollectionExtensions
    {
        /// <summary>Adds every item of <paramref name="items"/> to the collection, one Add at a time.</summary>
        public static ICollection<T> AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));
            if (items == null) throw new ArgumentNullException(nameof(items));
            foreach (var item in items)
                collection.Add(item);
            return collection;
        }
    }
}
