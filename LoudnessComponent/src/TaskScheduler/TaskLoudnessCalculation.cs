/*
 * Registers a scheduled-task plugin whose single action runs one loudness calculation pass. The
 * action checks the database tables through a lazily created shared Provider, loads the
 * LoudnessControl settings, and has the provider check entries in progress against a ten-minute
 * threshold. It then hands the journal to a new CalculationOperation. Each step logs and returns
 * early on failure, and the action also stops between steps if cancellation is requested.
 */
using System;
using System.Collections.Generic;
using CommonHandlers.EmailSender;
using D3API.Common;
using D3API.Common.Action;
using D3API.Common.Plugin;
using Solrovan;
using Solrovan.Actions;
using Solrovan.SolrovanMedia;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Sys;
using LoudnessComponent.Models;
using LoudnessComponent.Properties;
using NetHelpers.Localized;

namespace LoudnessComponent.TaskScheduler
{
    [LocalizedHelpURI("HelpUri", typeof(Resources))]
    [Extender("ScheduledTasks")]
    [LocalizedCategoryAttribute("txt_Category_Task_automation", typeof(D3API.Common.Properties.Resources))]
    [LocalizedDescriptionAttribute("CalculationDescription", typeof(Resources))]
    [LocalizedDisplayNameAttribute("CalculationTitle", typeof(Resources))]
    [ResourceImageAttribute("document", typeof(Resources))]
    public class TaskLoudnessCalculation : BasePlugin, IActionExtender
    {
        #region Implementing BasePlugin's abstract properties and methods

        private const string TASK_LOUDNESS_CALCULATE = "TaskLoudnessCalculation";
        /// <summary>
        /// Also read by CalculationOperation as the grace period for audio logs.
        /// </summary>
        internal const int MINUTES_TO_WAIT_LOGS = 61;

        /// <summary>
        /// Threshold in minutes, passed to the provider together with the current time by
        /// CheckRecordsInProcess.
        /// </summary>
        private const int MINUTES_CALC_TO_WAIT = 10;

        private readonly TimeSpan _thresholdInProgress = TimeSpan.FromMinutes(MINUTES_CALC_TO_WAIT);

        private static readonly Object _lock = new Object();
        static Provider _provider;
        /// <summary>
        /// Shared by all instances and created once under _lock with a second check inside the
        /// lock. When the connection string is empty, it logs, returns null and leaves _provider
        /// null, so a later access tries again.
        /// </summary>
        static Provider Provider
        {
            get
            {
                if (_provider != null) return _provider;

                lock (_lock)
                {
                    if (_provider != null) return _provider;

                    var conn_string = D3API.Common.Helpers.ConnectionString.GetEFConnectionString("Models.Loudness_EF");
                    if (String.IsNullOrEmpty(conn_string))
                    {
                        DebugLog.DoDbgLog("LoudnessComponents", "Create MainWindowViewModel", string.Format("{0}: Connection string is empty! Can not create database provider",TASK_LOUDNESS_CALCULATE), EVT_LOG_TYPE.DL_ERROR);
                        return null;
                    }
                    _provider = new Provider(conn_string, true);
                }
                return _provider;
            }
        }
        /// <summary>
        /// Set in OnCreate. When it is null, CalculationOperation sends no mail.
        /// </summary>
        IEmailSender _sender;

        protected override void OnCreate()
        {
            base.OnCreate();
            DebugLog.Register("LoudnessComponents", Resources.LoundnessComponent, true);
            _sender = SolrovanEnvironment.EmailSenderImpl;
        }

        /// <summary>
        /// Returns the same single action whatever object is passed in.
        /// </summary>
        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            var list = new List<IAction>();

            var progressAction = new DelegateAction(null,
                                                    CalculateBlockAction,
                                                    null,
                                                    GetType() + ".CalculateBlockAction",
                                                    Properties.Resources.CalcTitle,
                                                    Properties.Resources.CalcDesc);
            list.Add(progressAction);

            return list;
        }

        void CalculateBlockAction(IAction act, object obj, object param, IProgressCallback callback)
        {
            // A new CancellableImpl is assigned to the callback at the start of each run.
            callback.Cancellable = new CancellableImpl();
            try
            {
                string error_msg;
                // A failed table check ends the run before any settings are read.
                if (!Provider.CheckTablesByVersion(out error_msg)) return;
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("Failed to check component", ex);
                return;
            }
            if (callback.Cancellable.IsCancelRequested) return;

            // The configuration is also passed on for filling in mail texts. Its shared settings
            // hold the LoudnessControl node.
            var spf_configuration = SolrovanEnvironment.ConfigurationImpl.GetSharedSettings();

            var shared_settings = spf_configuration.GetSharedSettings();
            var loudness_control_settings = shared_settings.FindNode("LoudnessControl");
            if (loudness_control_settings == null)
            {
                DebugLog.DoDbgLog("LoudnessComponents", "CalculateBlockAction stop", "There is no settings.", EVT_LOG_TYPE.DL_ERROR);
                return;
            }
            if (callback.Cancellable.IsCancelRequested) return;

            var loudness_settings = new LoudnessSettings(loudness_control_settings);

            try
            {
                if (callback.Cancellable.IsCancelRequested) return;
                // Runs before the iteration. It has its own try/catch, so a failure here is logged
                // and does not stop the calculation.
                CheckRecordsInProcess();
                if (callback.Cancellable.IsCancelRequested) return;

                // A fresh operation for each run, so no per-entry state survives between runs.
                var operation = new CalculationOperation(Provider, loudness_settings, spf_configuration, _sender);
                operation.IterateOverJournalElements(callback);
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("Error while calculating loudness", ex);
            }
        }

        void CheckRecordsInProcess()
        {
            try
            {
                DateTime current_time = DateTime.Now;
                Provider.CheckRecordsInProcess(current_time, _thresholdInProgress);
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("Failed to check records states 'In progress'", ex);
            }
        }
        #endregion
    }
}
