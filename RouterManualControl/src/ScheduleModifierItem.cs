/*
 * Schedule item variant that adds an item state to the ScheduleItem fields and persists itself as
 * a "schedule_modifier" node with its action nested inside.
 */
using System;

using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Sys;
using Solrovan.Events;
using MatrixTypes;


namespace RouterManualControl
{
    //реализация IScheduleItem
    //Для регистрации элементов расписания (клонированных от шаблонов или самостоятельных)
    public class ScheduleModifierItem : ScheduleItem, ICustomItemState, IDefaultItemEvent
    {
        public ScheduleModifierItem()
        { }

        /// <summary>
        /// Takes Id from the source's ModifierId, not from its Id. ExecResult and Deleted are not
        /// copied, and the action object is shared with the source.
        /// </summary>
        public ScheduleModifierItem(IScheduleItem schedItem)
        { 
            this.Id = schedItem.ModifierId;
            this.UserName = schedItem.UserName;
            this.Description = schedItem.Description;
            this.StartTime = schedItem.StartTime;
            this.TemplateId = schedItem.TemplateId;
            this.TemplateActionId = schedItem.TemplateActionId;
            this.Action = schedItem.Action;
        }
        #region ICustomItemState Members

        ItemState itemState;
        public ItemState State
        {
            get
            {
                return itemState;
            }
            set
            {
                itemState = value;
            }
        }

        #endregion

        #region IDefaultItemRemoveEvent Members

        /// <summary>
        /// Removal records only the Id; a null event is ignored.
        /// </summary>
        public void Remove(IEvent evt)
        {
            if (evt == null)
                return;

            IValueContainer vc = evt.CreateNode("schedule_modifier", "");
            vc.SetValue("Id", Id);
        }

        #endregion

        #region IDefaultItemSaveEvent Members

        public void Save(IValueContainer container)
        {
            if (container == null)
                return;

            IValueContainer vc = container.CreateNode("schedule_modifier", "");
            vc.SetValue("Id", this.Id);
            vc.SetValue("UserName", this.UserName);
            vc.SetValue("Description", this.Description);
            // Stored as file-time ticks, the form that ScheduleItem.Load converts back.
            vc.SetValue("StartTime", Converter.FromTicksToFileTimeTicks(this.StartTime.Ticks));
            vc.SetValue("TemplateId", this.TemplateId);
            vc.SetValue("TemplateActionId", this.TemplateActionId);
            // The action's own Save writes its "action" node inside the modifier node, where
            // ScheduleItem.Load looks for it.
            if (this.Action != null)
                ((IDefaultItemSaveEvent2)this.Action).Save(vc);
        }
        #endregion
    }
}
