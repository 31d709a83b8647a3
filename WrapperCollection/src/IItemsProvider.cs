/*
 * GetKeys returns every key in sort order; GetData must return one value per given key, in the
 * same order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace WrapperCollection
{
    public interface IItemsProvider<TKey, TValue>
    {
        IEnumerable<TKey> GetKeys(string propName, ListSortDirection order);
        TValue[] GetData(TKey[] key);
    }
}
