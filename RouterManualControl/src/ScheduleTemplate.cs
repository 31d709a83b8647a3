/*
 * Recurring schedule template with a name, a date range with an optional end, the template type,
 * active weekdays as flags, an active switch and an ordered list of task actions. Load and Save
 * map it to a "template" node, and each "action" child of that node becomes one action through
 * TaskActionFactory. Remove records only the Id, and Clone gives a copy with cloned actions.
 */
using System;
using System.Collections.Generic;

using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Events;
using Solrovan.Sys;
using MatrixTypes;

namespace RouterManualControl
{
    public class ScheduleTemplate: IScheduleTemplate
    {
        public ScheduleTemplate() { }

        #region IItem Members
		string id = string.Empty;
		public string Id
        {
			get
            {
				return id; 
			}
			set
            {
				id = value; 
			}
		}
        #endregion

        #region ICustomItem Members
		string userName = string.Empty;
		public string UserName
        {
			get
            {
				return userName; 
			}
			set
            {
				userName = value; 
			}
		}
        #endregion

        #region IScheduleTemplate Members
		string description = string.Empty;
		public string Description
        {
			get
            {
				return description; 
			}
			set
            {
				description = value; 
			}
		}

		/// <summary>
		/// Evaluated when the object is created, so a new template starts on that day's date with
		/// no time part.
		/// </summary>
		DateTime startDate = DateTime.Now.Date;
		public DateTime StartDate
        {
			get
            {
				return startDate; 
			}
			set
            {
				startDate = value; 
			}
		}

		/// <summary>
		/// Null means open-ended; Save writes it as 0 and Load turns 0 back into null.
		/// </summary>
		DateTime? endDate = null;
		public DateTime? EndDate
        {
			get
            {
				return endDate; 
			}
			set
            {
				endDate = value; 
			}
		}

		TemplateType templateType;
		public TemplateType TemplateType
        {
			get
            {
				return templateType; 
			}
			set
            {
				templateType = value; 
			}
		}


		bool isActive = false;
		public bool IsActive
        {
			get
            {
				return isActive; 
			}
			set 
            {
				isActive = value; 
			}
		}

		List<ITaskAction> actions = new List<ITaskAction>();
        public List<ITaskAction> Actions
		{
			get
            {
				return actions; 
			}
			set
            {
				actions = value; 
			}
		}


		/// <summary>
		/// Saved as its integer value under "WeekDays".
		/// </summary>
		DayType activeWeekDays;
		public DayType ActiveWeekDays
        {
			get
            {
				return activeWeekDays; 
			}
			set 
            {
				activeWeekDays = value; 
			}
		}

		ItemState itemState = ItemState.None;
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

		bool deleted;
		public bool Deleted
        {
			get
            {
				return deleted; 
			}
			set
            {
				deleted = value; 
			}
		}
        #endregion

        #region IDefaultItemEvent Members

        public void Load(IValueContainer container)
        {
            id = VCLoader.Load(container, "Id", "");
            userName = VCLoader.Load(container, "UserName", "");
            description = VCLoader.Load(container, "Description", "");
            deleted = VCLoader.Load(container, "Deleted", false);

            // Stored as an integer; if the key is absent, the member for 0 is used.
            templateType = (TemplateType)VCLoader.Load(container, "TemplateType", 0);

            long ti;
            try
            {
                ti = VCLoader.Load(container, "StartDate", new DateTime()).Ticks;
                // Zero ticks mean no start date was stored, and the value falls back to today; any
                // other value is file-time ticks converted to .NET ticks. A read failure is logged
                // and leaves startDate unchanged.
                startDate = (ti != 0) ? new DateTime(Converter.FromFileTimeTicksToTicks(ti)) : DateTime.Now.Date;
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("RouterManualControlPlugin", "MSG",
                    String.Format("Can`t read StartDate field for template id:{0}. Exception text:{1}", id, ex.Message), EVT_LOG_TYPE.DL_WARN);
            }

            try
            {
                ti = VCLoader.Load(container, "EndDate", new DateTime()).Ticks;
                // The cast to DateTime? gives both branches of the conditional the same type; zero
                // gives no end date.
                endDate = ti != 0 ? new DateTime(Converter.FromFileTimeTicksToTicks(ti)) : (DateTime?)null;
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("RouterManualControlPlugin", "MSG",
                    String.Format("Can`t read EndDate field for template id:{0}. Exception text:{1}", id, ex.Message), EVT_LOG_TYPE.DL_WARN);
            }

            isActive = VCLoader.Load(container, "IsActive", false);
            activeWeekDays = (DayType)VCLoader.Load(container, "WeekDays", 0);

            // Each child the factory recognizes becomes an action, in container order, and other
            // children are skipped. Actions are appended to the current list, which is not cleared
            // first.
            foreach (IValueContainer vc in container)
			{
                ITaskAction action = TaskActionFactory.CreateAction(vc);
                if (action != null)
                {
                    action.Load(vc);
                    actions.Add(action);
                }
			} 
        }

        public void Remove(IEvent evt)
        {
            // Only the Id is recorded, under a "template" node of the event.
            IValueContainer vc = evt.CreateNode("template", "");
            vc.SetValue("Id", id);
        }

        public void Save(IValueContainer container)
        {
            // A null container is ignored and nothing is written.
            if (container == null)
                return;

            IValueContainer vc = container.CreateNode("template", "");
            vc.SetValue("Id", id);
            vc.SetValue("UserName", userName);
			vc.SetValue("Description", description);
            // Dates are written as file-time ticks, the inverse of the conversion in Load.
            vc.SetValue("StartDate", Converter.FromTicksToFileTimeTicks(startDate.Ticks));
            vc.SetValue("EndDate", endDate.HasValue ? Converter.FromTicksToFileTimeTicks(endDate.Value.Ticks) : 0);
			vc.SetValue("IsActive", isActive);
			vc.SetValue("WeekDays", Convert.ToInt32(activeWeekDays));
			vc.SetValue("TemplateType", Convert.ToInt32(templateType));
            // Each action adds its own "action" node under this template node, and Load iterates
            // over those nodes.
            foreach (ITaskAction action in actions)
            {
                action.Save(vc);
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Actions are deep-cloned; Deleted is not copied, so the clone
        /// keeps its default.
        /// </summary>
        public object Clone()
        {
            ScheduleTemplate retTemplate = new ScheduleTemplate();

            retTemplate.Id = id;
            retTemplate.UserName = userName;
            retTemplate.Description = description;
            retTemplate.StartDate = startDate;
            retTemplate.EndDate = endDate;
            retTemplate.TemplateType = templateType;
            retTemplate.IsActive = isActive;
            retTemplate.State = itemState;
            retTemplate.ActiveWeekDays = activeWeekDays;

            foreach (ITaskAction action in actions)
            {
                // The clone's Actions list is its own, created by its field initializer, so adding
                // to it leaves this template's list untouched.
                retTemplate.Actions.Add((ITaskAction)action.Clone());
            }
            return retTemplate;
        }

        #endregion

    }
}
