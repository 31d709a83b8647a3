/*
 * Cache contract for shared models, keyed by type and Id; implementations add, merge, look up,
 * remove or clear entries.
 */
using System;
using CommonUtils.ModelProviders;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Caches
{
    public interface IGenericModelCache
    {
        T AddOrGet<T>(T item) where T : BaseModel;

        T AddOrUpdate<T>(T item, Func<T, T, T> update_func) where T : BaseModel;

        bool TryGetModel<T>(Type type, int id, out T item) where T : BaseModel;

        void Remove(Type type, int id);

        void Clear();
    }
}
