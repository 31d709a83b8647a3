/*
 * Exposes one scheduled-task action to the host and runs it. The first call to GetActionsFor reads
 * the ADO.NET connection string, registers a debug log and caches a single DelegateAction in a
 * static list; later calls return that cached list unchanged. When the action runs, CreateSettings
 * supplies a fresh IntegrationSettings object, and StartSyncAction casts the arguments back to
 * that type. It then builds a LogicLayer with the cached connection string and blocks until the
 * integration finishes.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

using D3API.Common;
using D3API.Common.Action;
using D3API.Common.Helpers;
using D3API.Common.Plugin;

using Solrovan.Actions;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Sys;

using NetHelpers.Localized;

using Newtonsoft.Json;

using BPMIntegrationPlugin.Models;

namespace BPMIntegrationPlugin
{
  [LocalizedCategory("txt_Category_Task_automation", typeof(D3API.Common.Properties.Resources))]
  [LocalizedDisplayName("ActionTitle", typeof(Properties.Resources))]
  [LocalizedDescription("ActionDescription", typeof(Properties.Resources))]
  [Extender("ScheduledTasks")]
  public class BPMIntegrationPlugin : BasePlugin,
                                      IActionExtender
  {
    private static string _dbConnectionString;

    private static List<IAction> _actions = new List<IAction>();

    public IEnumerable<IAction> GetActionsFor(object any_object)
    {
      // Once the list is filled, the connection-string lookup, log registration and action
      // creation are all skipped, so they happen only on the first call.
      if (_actions.Count > 0) return _actions;

      _dbConnectionString = MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET);

      DebugLog.Register("BPMIntegrationPlugin", Properties.Resources.LogName, true);

      _actions.Add(
        new DelegateAction(
          null,
          StartSyncAction,
          do_arg: CreateSettings,
          uid: "BPMIntegrationAction",
          title: Properties.Resources.ActionTitle,
          descr: Properties.Resources.ActionDescription
      ));

      return _actions;
    }

    /// <summary>
    /// File integration action methode
    /// </summary>
    public static void StartSyncAction(IAction action, object target, object arguments, IProgressCallback callback)
    {
      // The cast throws InvalidCastException if the host passes anything other than
      // IntegrationSettings.
      var argument_settings = (IntegrationSettings) arguments;
      callback.Cancellable = new CancellableImpl();

      // Result and Wait block the host's thread, and any exception from the tasks surfaces wrapped
      // in an AggregateException.
      var logic_layer = LogicLayer.BuildInstance(callback, argument_settings, _dbConnectionString).Result;
      logic_layer.DoIntegration().Wait();

      // A false State after a finished run is turned into an exception so the host marks the task
      // as failed; the details are in the log.
      if (!logic_layer.State)
        throw new Exception("Any error occured while sync. See logs");
    }

    /// <summary>
    /// Methode set basic settings for action
    /// </summary>
    public static ICloneable CreateSettings(IAction action)
    {
      return new IntegrationSettings();
    }
  }
}
