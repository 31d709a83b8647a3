/*
 * Keeps one shared model per runtime type and Id in nested concurrent dictionaries, so repeated
 * conversions of the same row yield the same object.
 */
using System;
using System.Collections.Concurrent;
using CommonUtils.ModelProviders;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Caches
{
    public partial class GenericModelCache : IGenericModelCache
    {
        private readonly ConcurrentDictionary<Type, ConcurrentDictionary<int, BaseModel>> _cache = new ConcurrentDictionary<Type, ConcurrentDictionary<int, BaseModel>>();

        public T AddOrUpdate<T>(T item, Func<T, T, T> update_func) where T : BaseModel
        {
            // Keyed by item's runtime type, not by T, so Remove must be passed that same runtime
            // type to reach the entry.
            var dictionary = _cache.GetOrAdd(item.GetType(), new ConcurrentDictionary<int, BaseModel>());
            T result = item;
            // Called only when the Id is already cached; whatever update_func returns is stored
            // and returned, otherwise item itself is stored and returned.
            T Merge(int key, BaseModel value)
            {
                result = update_func(value as T, item);
                return result;
            }
            dictionary.AddOrUpdate(item.Id, item, Merge);
            return result;
        }

        public void Remove(Type type, int id)
        {
            // Asking for an unseen type adds an empty inner dictionary before the removal finds
            // nothing.
            _cache.GetOrAdd(type, new ConcurrentDictionary<int, BaseModel>()).TryRemove(id, out BaseModel value);
        }

        public void Clear()
        {
            _cache.Clear();
        }
    }
}
