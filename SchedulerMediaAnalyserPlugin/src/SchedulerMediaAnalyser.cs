using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Solrovan;
using Solrovan.Actions;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.SolrovanMedia;
using Solrovan.Sys;
using D3API.Common;
using D3API.Common.Action;
using D3API.Common.Plugin;
using NetHelpers.Localized;

using Resources = SchedulerMediaAnalyser.Plugin.Properties.Resources;

namespace SchedulerMediaAnalyser.Plugin
{
    /// <summary>
    /// The audio quality check as a scheduler task: the media elements of the chosen categories
    /// that have no valid result yet are read through the media engine and fed to the analysers
    /// set up in the task; the defects they report are written to each element (DmDetectResult).
    /// </summary>
    [Extender("ScheduledTasks")]
    [LocalizedDisplayName("ComponentTitle", typeof(Resources))]
    [LocalizedDescription("AudioQualityControlDescription", typeof(Resources))]
    [LocalizedCategory("TaskAutomation", typeof(Resources))]
    [ResourceImage("AudioFile", typeof(Resources))]
    public class SchedulerMediaAnalyser : BasePlugin, IActionExtender
    {
        /// <summary>
        /// The analysers: extenders of the point "MediaAnalyzers", sample detectors that carry
        /// their settings (ITunable) and a title (IDescription). Empty until the task is created.
        /// </summary>
        public static IEnumerable Extenders = new object[0];

        private IExtenderSet _extenders;

        protected override void OnCreate()
        {
            base.OnCreate();
            DebugLog.Register(typeof(SchedulerMediaAnalyser).Name, Resources.ComponentTitle, true);
            _extenders = SolrovanEnvironment.PluginManagerImpl.DefineExtensionPoint("MediaAnalyzers", typeof(IDmSampleDetector)).CreateExtenders("SchedulerMediaAnalyser");
            Extenders = _extenders;
        }

        protected override void OnShutdown()
        {
            if (_extenders != null)
                _extenders.Shutdown();
            base.OnShutdown();
        }

        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            return new IAction[]
            {
                new DelegateAction(null, DoAnalyse, CreateArgs, "SchedulerMediaAnalyser.DoAnalyse", Resources.AudioQualityControl, Resources.AudioQualityControlDescription)
            };
        }

        private ICloneable CreateArgs(IAction act)
        {
            return new ConfigurationArgs();
        }

        private void DoAnalyse(IAction act, object obj, object param, IProgressCallback callback)
        {
            var args = (ConfigurationArgs)param;
            callback.Cancellable = new CancellableImpl();
            List<IDmSampleDetector> detectors = SetUpAnalysers(args);
            List<IMediaElem> elems = SolrovanEnvironment.MdbEngineImpl.GetMediaElemsByRequest("where ph.deleted=0 and " + args.QueryCondition);
            callback.From = 0;
            callback.To = elems.Count;
            int done = 0;
            foreach (IMediaElem elem in elems)
            {
                if (callback.Cancellable.IsCancelRequested)
                    throw new ActionResultException(ActionResult.Warning, "Cancelled", null);
                callback.Text = elem.Name;
                // A result that is still valid (the file has not changed since) is kept.
                if (new Helper(elem).GetResult() == TestResult.Unknown)
                    Analyse(elem, detectors);
                callback.Position = ++done;
            }
        }

        /// <summary>
        /// The analysers that the task has settings for, each given its settings.
        /// </summary>
        internal static List<IDmSampleDetector> SetUpAnalysers(ConfigurationArgs args)
        {
            var detectors = new List<IDmSampleDetector>();
            foreach (ITunable tunable in Extenders.OfType<ITunable>())
            {
                SettingsObject settings = args.SettingObjects.FirstOrDefault(o => o.Settings.GetType() == tunable.TunableSettings.GetType());
                if (settings == null) continue;
                tunable.TunableSettings = settings.Settings;
                detectors.Add((IDmSampleDetector)tunable);
            }
            return detectors;
        }

        /// <summary>
        /// Feeds the element's media to the analysers and writes what they found to it.
        /// </summary>
        internal static void Analyse(IMediaElem elem, IEnumerable<IDmSampleDetector> detectors)
        {
            var result = new DmDetectResult();
            using (IDmSampleSrc src = SolrovanEnvironment.DmManagerImpl.OpenMediaElem(elem))
            {
                IDmSample sample = SolrovanEnvironment.DmManagerImpl.CreateMediaSample(src.Streams);
                foreach (IDmSampleDetector detector in detectors)
                {
                    detector.Result = result;
                    detector.Start();
                }
                while (src.GetMediaSample(sample))
                    foreach (IDmSampleDetector detector in detectors)
                        detector.SetMediaSample(sample);
                foreach (IDmSampleDetector detector in detectors)
                    detector.Stop();
            }
            result.SaveResult(elem);
        }
    }

    /// <summary>
    /// The stored result of the check of one media element.
    /// </summary>
    public enum TestResult
    {
        Unknown,
        Ok,
        Failed
    }
}
