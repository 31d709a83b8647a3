/*
 * Exposes one report-generation action through the ScheduledTasks extender. The action can always
 * run, starts with a fresh AutomatedReportArgs as its parameter, and on execution casts that
 * parameter back and passes it to the static GenerateReport delegate, setting progress to 0 before
 * the call and 100 after it. The three static delegates supply filter names, template names and
 * the generator itself; invoking any of them while unassigned throws NullReferenceException.
 */
#region Using directives

using D3API;
using D3API.Common;
using D3API.Common.Action;
using D3API.Common.Plugin;
using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Helpers;
using NetHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

#endregion

namespace Solrovan.Plugins.ScheduledTasks
{
    [LocalizedHelpURI("HelpURI", typeof(global::AutomatedReport.Properties.Resources))]
    [Extender("ScheduledTasks")]
    [NetHelpers.Localized.LocalizedDisplayName("DisplayName", typeof(global::AutomatedReport.Properties.Resources))]
    [LocalizedDescription("Description", typeof(global::AutomatedReport.Properties.Resources))]
    [LocalizedCategory("Category", typeof(global::AutomatedReport.Properties.Resources))]
    public class AutomatedReport : BasePlugin, IActionExtender
    {
        #region Action Stuff

        /// <summary>
        /// Invoked by the editor view model's constructor to fill its filter list.
        /// </summary>
        public static Func<List<string>> GetFilterNames;

        /// <summary>
        /// Invoked by the editor view model's constructor to fill its template list.
        /// </summary>
        public static Func<List<string>> GetTemplateNames;

        /// <summary>
        /// Called synchronously from DoCommand and does the real work, so progress can only jump
        /// from 0 to 100.
        /// </summary>
        public static System.Action<AutomatedReportArgs> GenerateReport;

        /// <summary>
        /// Returns the same single action whatever obj is; obj is never inspected.
        /// </summary>
        public IEnumerable<IAction> GetActionsFor(object obj)
        {
            List<IAction> actions = new List<IAction>();

            actions.Add(new DelegateAction(CanDoCommand, DoCommand, CreateArgs, "AutomatedReport.Action", global::AutomatedReport.Properties.Resources.DisplayName, global::AutomatedReport.Properties.Resources.Description));

            return actions;
        }

        [Requirement("Thread", "Main")]
        private bool CanDoCommand(IAction act, object obj, object param)
        {
            return true;
        }

        [Requirement("Thread", "Main")]
        private void DoCommand(IAction act, object obj, object param, IProgressCallback callback)
        {
            try
            {
                callback.Title = "Generating report";
                callback.Position = 0;

                // A parameter of any other type throws InvalidCastException before GenerateReport
                // runs.
                AutomatedReportArgs args = (AutomatedReportArgs)param;
                GenerateReport(args);

                // Reached only when GenerateReport returns normally; if it throws, the position
                // stays at 0.
                callback.Position = 100;
                callback.Text = "Completed successfully";
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// New default settings: an empty SourceDirectories list and the zero value of every enum.
        /// </summary>
        private ICloneable CreateArgs(IAction act)
        {
            return new AutomatedReportArgs();
        }

        #endregion Action Stuff
    }
}
