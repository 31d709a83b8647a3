using System.Collections.Generic;
using D3API.Common.Action;
using D3API.Common.Plugin;
using Solrovan.Actions;
using Solrovan.Plugins.Properties;

namespace Solrovan.Plugins {
  /// <summary>
  /// Hands the task scheduler the two actions of ValueTimer.TimersAction: "RunValueTimer" and
  /// "StopValueTimer" start or stop, by ID, the timers of every value timer window.
  /// </summary>
  [Extender("ScheduledTasks")]
  public class ValueTimerActions : BasePlugin, IActionExtender {
    public IEnumerable<IAction> GetActionsFor(object any_object) {
      return new IAction[] {
        new DelegateAction(null, ValueTimer.TimersAction, ValueTimer.CreateTimerActionArgs, "RunValueTimer",
                           Resources.txt_RunValueTimer, Resources.txt_ValueTimerActions_descr),
        new DelegateAction(null, ValueTimer.TimersAction, ValueTimer.CreateTimerActionArgs, "StopValueTimer",
                           Resources.txt_StopValueTimer, Resources.txt_ValueTimerActions_descr)
      };
    }
  }
}
