/*
 * Shared persistence helper that each task action type owns and passes itself to, so Id,
 * Description and StartTime are read and written the same way for every action kind. Save creates
 * an "action" node and returns it, so the caller can nest its own type-specific node beneath it;
 * Remove writes only the Id into a fresh "action" node.
 */
using System;

using D3API.Common.ValueContainer;
using Solrovan;
using MatrixTypes;
using Solrovan.Sys;

namespace RouterManualControl
{
    public class CommonActionEvent : IDefaultItemRemoveEvent2,
                                     IDefaultItemSaveEvent2,
                                     IDefaultItemLoadEvent,
                                     IDefaultItemEvent2
    {
        ITaskAction action;

        public CommonActionEvent(ITaskAction taskAction)
        {
            action = taskAction;
        }

        public void Load(IValueContainer container)
        {
            action.Id = VCLoader.Load(container, "Id", "");
            action.Description = VCLoader.Load(container, "Description", "");
            try
            {
                // If StartTime fails to load, a warning is logged and StartTime keeps its current
                // value, so Id and Description are still loaded.
                action.StartTime = VCLoader.Load(container, "StartTime", new TimeSpan());
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("RouterManualControlPlugin", "MSG", 
                    String.Format("Can`t read StartTime field for action id:{0}. Exception text:{1}", 
                        action.Id, ex.Message), EVT_LOG_TYPE.DL_WARN);
            }
            return;
        }

        public void Remove(IValueContainer container)
        {
            IValueContainer vc = container.CreateNode("action", "");
            vc.SetValue("Id", action.Id);
            return;
        }

        public IValueContainer Save(IValueContainer container)
        {
            IValueContainer vc = container.CreateNode("action", "");
            vc.SetValue("Id", action.Id);
            vc.SetValue("Description", action.Description);
            vc.SetValue("StartTime", action.StartTime.Ticks);
            return vc;
        }
    }
}
