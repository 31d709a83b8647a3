using System;
using System.Collections.Concurrent;
using CommonUtils.ModelProviders;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Caches
{
    public partial class GenericModelCache
    {
        /// <summary>The cached instance of the item's type and id, or the item itself when there is none yet.</summary>
        public T AddOrGet<T>(T item) where T : BaseModel
        {
            return (T)_cache.GetOrAdd(item.GetType(), new ConcurrentDictionary<int, BaseModel>()).GetOrAdd(item.Id, item);
        }

        public bool TryGetModel<T>(Type type, int id, out T item) where T : BaseModel
        {
            item = null;
            ConcurrentDictionary<int, BaseModel> dictionary;
            BaseModel found;
            if (_cache.TryGetValue(type, out dictionary) && dictionary.TryGetValue(id, out found))
                item = found as T;
            return item != null;
        }
    }
}
