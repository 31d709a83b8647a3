/*
 * Maps BROADCAST_TEMPLATES entities and BroadcastTemplatePosition models both ways and merges one
 * model into another; entity-to-model mapping sets no Broadcast, while model-to-entity mapping
 * turns it into broadcasts_id.
 */
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.Positions;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.ModelExtensions
{
    public static class BroadcastTemplatePositionExtensions
    {
        public static BroadcastTemplatePosition GetModel(this BROADCAST_TEMPLATES entity)
        {
            return (new BroadcastTemplatePosition()).UpdateFromDataModel(entity);
        }

        /// <summary>
        /// When the model has no Broadcast, broadcasts_id keeps the value the new entity was
        /// created with.
        /// </summary>
        public static BROADCAST_TEMPLATES GetDataModel(this BroadcastTemplatePosition model)
        {
            return (new BROADCAST_TEMPLATES()).UpdateFromModel(model);
        }

        /// <summary>
        /// Copies every field, Broadcast included even when null, so callers that must keep a link
        /// restore it afterwards.
        /// </summary>
        public static BroadcastTemplatePosition UpdateModel(this BroadcastTemplatePosition model, BroadcastTemplatePosition another_model)
        {
            model.Id = another_model.Id;
            model.Broadcast = another_model.Broadcast;
            model.StartDate = another_model.StartDate;
            model.EndDate = another_model.EndDate;
            model.TimeStart = another_model.TimeStart;
            model.Duration = another_model.Duration;
            model.WeekDay = another_model.WeekDay;
            model.Week = another_model.Week;
            model.MonthNum = another_model.MonthNum;
            model.MonthDay = another_model.MonthDay;
            return model;
        }

        /// <summary>
        /// Leaves Broadcast untouched, so a new model from GetModel gets none here and only
        /// ToModelConverters assigns one.
        /// </summary>
        public static BroadcastTemplatePosition UpdateFromDataModel(this BroadcastTemplatePosition model, BROADCAST_TEMPLATES entity)
        {
            model.Id = entity.id;
            model.StartDate = entity.start_date;
            model.EndDate = entity.end_date;
            model.TimeStart = entity.start_time;
            model.Duration = entity.duration;
            model.WeekDay = entity.week_day;
            model.Week = entity.week;
            model.MonthNum = entity.month_num;
            model.MonthDay = entity.month_day;
            return model;
        }

        public static BROADCAST_TEMPLATES UpdateFromModel(this BROADCAST_TEMPLATES entity, BroadcastTemplatePosition model)
        {
            entity.id = model.Id;
            // With no Broadcast the existing broadcasts_id is kept; for example an entity holding
            // 3 still holds 3 after the update.
            if (model.Broadcast != null)
                entity.broadcasts_id = model.Broadcast.Id;
            entity.start_date = model.StartDate;
            entity.end_date = model.EndDate;
            entity.start_time = model.TimeStart;
            entity.duration = model.Duration;
            entity.week_day = model.WeekDay;
            entity.week = model.Week;
            entity.month_num = model.MonthNum;
            entity.month_day = model.MonthDay;

            return entity;
        }
    }
}
