/*
 * Copies fields between the BROADCASTS entity and the Broadcast model in both directions;
 * UpdateModel copies model to model and serves as the cache merge step.
 */
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.ModelExtensions
{
    public static class BroadcastExtensions
    {
        public static Broadcast GetModel(this BROADCASTS entity)
        {
            return new Broadcast().UpdateFromDataModel(entity);
        }

        public static BROADCASTS GetDataModel(this Broadcast model)
        {
            return new BROADCASTS().UpdateFromModel(model);
        }

        /// <summary>
        /// Copies the six mapped fields but not the model state, so a merged cached instance keeps
        /// whatever state it had.
        /// </summary>
        public static Broadcast UpdateModel(this Broadcast model, Broadcast another_model)
        {
            model.Id = another_model.Id;
            model.Deleted = another_model.Deleted;
            model.Name = another_model.Name;
            model.Description = another_model.Description;
            model.Color = another_model.Color;
            model.DurationDefault = another_model.DurationDefault;

            return model;
        }

        public static Broadcast UpdateFromDataModel(this Broadcast model, BROADCASTS entity)
        {
            model.Id = entity.id;
            model.Deleted = entity.deleted;
            model.Name = entity.name;
            model.Description = entity.description;
            model.Color = entity.color_rgb;
            model.DurationDefault = entity.duration;
            // Each model built by GetModel leaves here in the DataReceived state.
            model.SetModelState(D23API.Base.ModelStateEnum.DataReceived, false);

            return model;
        }

        /// <summary>
        /// network_id and stamp are left alone, so GetDataModel returns an entity with both at the
        /// values the new entity started with.
        /// </summary>
        public static BROADCASTS UpdateFromModel(this BROADCASTS entity, Broadcast model)
        {
            entity.id = model.Id;
            entity.deleted = model.Deleted;

            entity.name = model.Name;
            entity.description = model.Description;
            entity.color_rgb = model.Color;
            entity.duration = model.DurationDefault;

            return entity;
        }
    }
}
