/*
 * Registers the TSR schedule import as a scheduled-task action. GetActionsFor builds one
 * DelegateAction on its first call and keeps it in a static list, which every later call returns.
 * CreateSettings supplies a fresh settings object for the action. ImportScheduleAction casts the
 * arguments back to settings and runs a ScheduleImporter inside using, so the importer is disposed
 * when the import finishes or throws.
 */
using Solrovan;
using System;
using System.Collections.Generic;
using System.Windows;
using Solrovan.Actions;
using TSRScheduleImportPlugin.Properties;

using Solrovan.AirSchedule;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Sys;
using D3API.Common.Action;

using D3API.Common.Plugin;
using Solrovan.ExtProperty;
using NetHelpers.Localized;

namespace TSRScheduleImportPlugin
{
	[LocalizedDisplayName("ActionTitle", typeof(Properties.Resources))]
	[LocalizedDescription("ActionDescription", typeof(Properties.Resources))]
	[LocalizedCategory("txt_Category_Task_automation", typeof(D3API.Common.Properties.Resources))]
	[Extender("ScheduledTasks")]
	public class TSRScheduleImportPlugin : BasePlugin, IActionExtender
	{
		static List<IAction> _actions = new List<IAction>();
		public IEnumerable<IAction> GetActionsFor(object any_object)
		{
			
			// This runs on every call, including calls answered from the cached list.
			DebugLog.Register("TSR", "TSR schedule import", true);
			if (_actions.Count > 0)
			{
				return _actions;
			}

			IAction action = new DelegateAction(null, ImportScheduleAction, CreateSettings, "TSRScheduleImportAction", Properties.Resources.ActionTitle, Properties.Resources.ActionDescription);
			_actions.Add(action);
			return _actions;
		}

		public static void ImportScheduleAction(IAction action, object target, object arguments, IProgressCallback callback)
		{
			// An InvalidCastException follows if arguments is not an ImportTsrSchSettings.
			ImportTsrSchSettings settings = (ImportTsrSchSettings)arguments;

			using (var scheduleImporter = new ScheduleImporter(settings))
			{
				scheduleImporter.DoScheuleImport();
			}
		}

		public static ICloneable CreateSettings(IAction action)
		{
			return new ImportTsrSchSettings();
		}

	}
}
