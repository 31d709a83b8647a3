/*
 * Turns broadcast, template and release entities into cached models: each entity becomes a fresh
 * model, then IGenericModelCache.AddOrUpdate either stores it or merges it into the instance
 * already cached under its type and Id, so callers share one object per row.
 */
using System.Collections.Generic;
using System.Linq;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Caches;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.ModelExtensions;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.Positions;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Converters
{
    public static class ToModelConverters
    {
        public static Broadcast ToModel(this BROADCASTS data_model, IGenericModelCache cache)
        {
            // For an Id seen before, the cached Broadcast is overwritten field by field and
            // returned, keeping its identity.
            var model = cache.AddOrUpdate(data_model.GetModel(), (old_value, new_value) => { return old_value.UpdateModel(new_value); });
            return model;
        }

        /// <summary>
        /// Each element goes through the cache in order, so two rows with the same Id end up as the
        /// same instance in the list.
        /// </summary>
        public static List<Broadcast> ToModel(this List<BROADCASTS> data_models, IGenericModelCache cache)
        {
            return data_models.Select(x => ToModel(x, cache)).ToList();
        }

        public static BroadcastTemplatePosition ToModel(this BROADCAST_TEMPLATES data_model, IGenericModelCache cache)
        {
            // GetModel sets no Broadcast on the fresh model and UpdateModel copies that over, so
            // the merge puts the cached Broadcast back; for example template 7 first loaded with
            // broadcast 3 keeps it when reloaded without the navigation.
            var model = cache.AddOrUpdate(data_model.GetModel(), (old_value, new_value) => { var broadcast = old_value.Broadcast; var updated = old_value.UpdateModel(new_value); if (updated.Broadcast == null) updated.Broadcast = broadcast; return updated; });
            // Runs only when the query included BROADCASTS, since lazy loading is off; the
            // broadcast then goes through the same cache and replaces the link.
            if (data_model.BROADCASTS != null)
                model.Broadcast = data_model.BROADCASTS.ToModel(cache);
            return model;
        }

        public static List<BroadcastTemplatePosition> ToModel(this List<BROADCAST_TEMPLATES> data_models, IGenericModelCache cache)
        {
            return data_models.Select(x => ToModel(x, cache)).ToList();
        }

        public static BroadcastReleasePosition ToModel(this BROADCAST_RELEASES data_model, IGenericModelCache cache)
        {
            // Same Broadcast-keeping merge as for templates.
            var model = cache.AddOrUpdate(data_model.GetModel(), (old_value, new_value) => { var broadcast = old_value.Broadcast; var updated = old_value.UpdateModel(new_value); if (updated.Broadcast == null) updated.Broadcast = broadcast; return updated; });
            if (data_model.BROADCASTS != null)
                model.Broadcast = data_model.BROADCASTS.ToModel(cache);
            return model;
        }
        public static List<BroadcastReleasePosition> ToModel(this List<BROADCAST_RELEASES> data_models, IGenericModelCache cache)
        {
            return data_models.Select(x => ToModel(x, cache)).ToList();
        }
    }
}
