/*
 * Exposes a single host action that exports one schedule folder's schedule for a chosen day to a
 * file as XML. The host asks GetActionsFor for actions, builds settings through CreateArgs, and
 * runs DoScheduleToXmlFile with those settings as param. DoScheduleToXmlFile finds the folder by
 * name, opens its schedule for today plus a day offset, and reads the XML. It then expands
 * %format% tokens in the file path from the current clock and writes the file.
 * SchedulesListTypeConverter fills the schedule-name dropdown in the settings grid from the same
 * folder list.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Solrovan.Helpers;
using D3API.Common.Action;
using Solrovan.Actions;
using System.Collections.Generic;
using Solrovan.AirSchedule;
using Solrovan.Sys;
using Solrovan.Plugins.ScheduledTasks.Properties;
using NetHelpers.Localized;

namespace Solrovan.Plugins.ScheduledTasks
{
    [Extender("ScheduledTasks")]
    [LocalizedDescription("txt_ActionDesctiption", typeof(Resources))]
    [ResourceImage("xml_icon", typeof(Resources))]
    [LocalizedCategory("Category", typeof(Resources))]
    [LocalizedHelpURI("HelpUri", typeof(Resources))]
    [LocalizedDisplayName("ComponentTitle", typeof(Resources))]
    public class ScheduleToXmlFile : D3API.Common.Plugin.BasePlugin, IActionExtender
    {
        private IEnumerable<IAction> _actionsFor;
        /// <summary>
        /// Key under which OnCreate registers the log channel; every DebugLog call in this class
        /// writes through it.
        /// </summary>
        private string LogEventID = "ScheduleToXmlFile";
       
        protected override void OnCreate()
        {
            base.OnCreate();
            
            DebugLog.Register(LogEventID, Resources.txt_LogEventName, true);
        }
        /// <summary>
        /// Restricts the ScheduleName property of ScheduleToXmlFileArgs to a closed dropdown of the
        /// current schedule folder names, so free text cannot be typed.
        /// </summary>
        public class SchedulesListTypeConverter : StringConverter
        {
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                IScheduleFolder[] folders = ScheduleManager.GetScheduleFolders(false);
                string[] scheduleFolderNames = new string[folders.Length];
                for (int i = 0; i < folders.Length; i++)
                {
                    scheduleFolderNames[i] = folders[i].Name;
                }
                return new StandardValuesCollection(scheduleFolderNames);
            }
        }
        /// <summary>
        /// The argument is ignored, so every caller gets the same one-element array, built on first
        /// use and cached in _actionsFor.
        /// </summary>
        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            if (_actionsFor == null)
            {
                IAction scheduleToXmlFileAction = new DelegateAction(
                    null,
                    DoScheduleToXmlFile,
                    CreateArgs,
                    "ScheduleToXml.DoScheduleToXmlFile",
                    Resources.txt_ActionTitle,
                    Resources.txt_ActionDesctiption
                    );
                _actionsFor = new IAction[] {scheduleToXmlFileAction};
            }
            return _actionsFor;
        }

        /// <summary>
        /// Each call yields a new default settings object with an empty path and schedule name and
        /// an offset of 0.
        /// </summary>
        private ICloneable CreateArgs(IAction act)
        {
            return new ScheduleToXmlFileArgs();
        }
        [Requirement("Thread", "Main")]
        private void DoScheduleToXmlFile(IAction act, object obj, object param)
        {
            // A cast failure here surfaces as an InvalidCastException rather than an
            // ActionResultException.
            ScheduleToXmlFileArgs args = (ScheduleToXmlFileArgs)param;
            if (string.IsNullOrEmpty(args.SaveToFilename))
            {
                throw new ActionResultException("Path to filename is not set.", null);
            }

            if (string.IsNullOrEmpty(args.ScheduleName))
            {
                throw new ActionResultException("Schedule name is empty.", null);
            }

            // Midnight today shifted by the offset: an offset of -1 run at 15:00 on the 10th opens
            // the schedule for the 9th at 00:00.
            DateTime currentTime = DateTime.Now.Date.AddDays(Convert.ToDouble(args.DaysDeviationFromTheNowDate));

            bool force = false;
            IScheduleFolder[] folders = ScheduleManager.GetScheduleFolders(force);

            if (folders != null)
            {
                foreach (IScheduleFolder scheduleFolder in folders)
                {
                    // The first folder whose name matches under a current-culture,
                    // case-insensitive comparison wins. Later folders with the same name are never
                    // exported.
                    if (scheduleFolder.Name.Equals(args.ScheduleName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        ISchedule schedule = null;
                        string scheduleContent = string.Empty;
                        // On a failure to open or read, the error is logged and the method returns
                        // without writing, leaving any earlier file untouched. The finally block
                        // still disposes an opened schedule.
                        try
                        {
                            schedule = scheduleFolder.OpenSchedule(currentTime);
                            scheduleContent = schedule.GetAsXMLSimple();
                        }
                        catch (Exception ex)
                        {
                            FentetorException.AssertAndLog("Can not open schedule", ex);
                            return;
                        }
                        finally
                        {
                            if (schedule != null)
                                schedule.Dispose();
                        }
                        string filename = args.SaveToFilename;
                        // Tokens are expanded from DateTime.Now, not from currentTime. With an
                        // offset, the file name therefore carries the run date, not the schedule
                        // date. Only letters, digits and underscores count between the percent
                        // signs, so "%yyyyMMdd%" expands but "%yyyy-MM-dd%" is left as typed.
                        if (Regex.IsMatch(filename, ScheduleToXmlFileArgs.DateTimeEvalutorRegExp))
                        {
                            filename = Regex.Replace(filename, ScheduleToXmlFileArgs.DateTimeEvalutorRegExp, ScheduleToXmlFileArgs.DateTimeEvalutor);
                        }
                        // Missing parent folders are created first so the write does not fail on a
                        // fresh output location.
                        var fullPath = Path.GetDirectoryName(filename);

                        if (!Directory.Exists(fullPath))
                            Directory.CreateDirectory(fullPath);
                        // Overwrites any existing file at the expanded path.
                        File.WriteAllText(filename, scheduleContent);

                        DebugLog.DoDbgLog(LogEventID, "DoScheduleToXmlFile", string.Format("The schedule name \"{0}\" saved to file {1}.", args.ScheduleName, filename));
                        return;
                    }
                }
            }
            // Reached when no folder name matches or the folder list is null. The miss is only
            // logged, and the action completes without an error.
            DebugLog.DoDbgLog(LogEventID, "DoScheduleToXmlFile", string.Format("The schedule name \"{0}\" is not found.", args.ScheduleName));
        }
    }
}
