/*
 * One entry of a run schedule. It holds identity and text, the start moment, the execution result
 * and type, links to the template, template action and modifier it came from, the task action to
 * run, and a deleted flag. Load reads everything from one value container, including a nested
 * "action" node that TaskActionFactory turns into an action object.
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
    //Для регистрации элементов расписания
    public class ScheduleItem : IScheduleItem
    {
        public ScheduleItem()
        {
        }

        #region IScheduleItem members
		//IItem members
		string id = string.Empty;
		public string Id
        {
			get { 
				return id; 
			}
			set { 
				id = value; 
			}
		}

		//ICustomItem members
		string userName = string.Empty;
		public string UserName
        {
			get { 
				return userName; 
			}
			set { 
				userName = value; 
			}
		}

		string description = string.Empty;
		public string Description
        {
			get { 
				return description; 
			}
			set { 
				description = value; 
			}
		}

        DateTime startTime;
        /// <summary>
        /// StartTime is a full date and time, unlike the TimeSpan offset that actions carry.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
            }
        }

        ExecResult execResult;
        public ExecResult ExecResult
        {
            get
            {
                return execResult;
            }
            set
            {
                execResult = value;
            }
        }

		string templateId = string.Empty;
        public string TemplateId
        {
            get
            {
                return templateId;
            }
            set
            {
                templateId = value;
            }
        }

        string templateActionId = string.Empty;
        public string TemplateActionId
        {
            get
            {
                return templateActionId;
            }
            set
            {
                templateActionId = value;
            }
        }

        string modifierId = string.Empty;
        public string ModifierId
        {
            get
            {
                return modifierId;
            }
            set
            {
                modifierId = value;
            }
        }
        ITaskAction taskAction;
        public ITaskAction Action
        {
            get
            {
                return taskAction;
            }
            set
            {
                taskAction = value;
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

        #region IDefaultItemLoadEvent Members
        public void Load(IValueContainer container)
        {
            id = VCLoader.Load(container, "Id", "");
            userName = VCLoader.Load(container, "UserName", "");
            description = VCLoader.Load(container, "Description", "");
            // Enumerations are stored as integers; a missing key gives the member with value 0.
            execResult = (ExecResult)VCLoader.Load(container, "ExecResult", 0);
            templateId = VCLoader.Load(container, "TemplateId", "");
            templateActionId = VCLoader.Load(container, "TemplateActionId", "");
            modifierId = VCLoader.Load(container, "ModifierId", "");
            // ExecType has no setter, so Load is the only way it gets a value other than the
            // default.
            execType = (ExecType)VCLoader.Load(container, "ExecType", 0);
            deleted = VCLoader.Load(container, "Deleted", false);

            try
            {
                // StartTime is stored as file-time ticks and converted to .NET ticks here; a zero
                // value means none was stored and yields today's date at midnight. If reading
                // throws, a warning is logged and startTime keeps its previous value.
                long ti = VCLoader.Load(container, "StartTime", new DateTime()).Ticks;
                startTime = ti != 0 ? new DateTime(Converter.FromFileTimeTicksToTicks(ti)) : DateTime.Now.Date;
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("RouterManualControlPlugin", "MSG",
                    String.Format("Can`t read StartDate field for template id:{0}. Exception text:{1}", id, ex.Message), EVT_LOG_TYPE.DL_WARN);
            }
            // Only children named "action" are considered, and the loop stops at the first one the
            // factory recognizes, so at most one action is loaded. Each unrecognized "action"
            // child sets taskAction to null before the loop moves on.
            foreach (IValueContainer vc in container)
            {
                if (vc.ContainerName != "action")
                    continue;
                taskAction = TaskActionFactory.CreateAction(vc);
                if (taskAction != null)
                {
                    taskAction.Load(vc);
                    break;
                }
            }
        }
        #endregion

        ExecType execType;
        public ExecType ExecType
        {
            get
            {
                return execType;
            }
        }

        #region ICloneable Members

        /// <summary>
        /// The clone shares this item's action object rather than cloning it. ExecType is not
        /// copied, so the clone has the default.
        /// </summary>
        public object Clone()
        {
            IScheduleItem retItem = new ScheduleItem();
            retItem.Id = id;
            retItem.UserName = userName;
            retItem.Description = description;
            retItem.StartTime = startTime;
            retItem.ExecResult = execResult;
            retItem.TemplateId = templateId;
            retItem.TemplateActionId = templateActionId;
            retItem.ModifierId = modifierId;
            retItem.Action = taskAction;
            retItem.Deleted = deleted;

            return retItem;
        }

        #endregion
    }
}
