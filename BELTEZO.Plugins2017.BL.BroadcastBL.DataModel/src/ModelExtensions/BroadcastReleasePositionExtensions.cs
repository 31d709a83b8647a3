/*
 * Builds BroadcastReleasePosition models from BROADCAST_RELEASES entities and merges one model
 * into another for the cache.
 */
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.Positions;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.ModelExtensions
{
    public static class BroadcastReleasePositionExtensions
    {
        public static BroadcastReleasePosition GetModel(this BROADCAST_RELEASES entity)
        {
            return (new BroadcastReleasePosition()).UpdateFromDataModel(entity);
        }

        public static BroadcastReleasePosition UpdateFromDataModel(this BroadcastReleasePosition model, BROADCAST_RELEASES entity)
        {
            model.Id = entity.id;
            // The date is dropped: a start_datetime at 18:30 on any day gives TimeStart 18:30.
            model.TimeStart = entity.start_datetime.TimeOfDay;
            model.Duration = entity.duration;
            return model;
        }

        /// <summary>
        /// Copies Broadcast as well, including null, which is why ToModelConverters saves and
        /// restores the cached Broadcast around this call.
        /// </summary>
        public static BroadcastReleasePosition UpdateModel(this BroadcastReleasePosition model, BroadcastReleasePosition another_model)
        {
            model.Id = another_model.Id;
            model.Broadcast = another_model.Broadcast;
            model.TimeStart = another_model.TimeStart;
            model.Duration = another_model.Duration;
            return model;
        }
    }
}
