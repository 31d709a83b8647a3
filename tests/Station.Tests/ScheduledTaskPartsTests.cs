using System;
using System.IO;
using System.Linq;
using Scheduler;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Plugins.ScheduledTasks;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The tasks of 052, 054, 064 and 130 as steps of tasks of the task scheduler, created behind
    /// the licence check; their settings are loaded as the scheduler loads a saved task.
    /// </summary>
    public class ScheduledTaskPartsTests
    {
        static readonly DateTime SampleDay = new DateTime(2024, 6, 3);

        /// <summary>The settings of a step of the task, loaded from the values of a saved task.</summary>
        internal static object Args(ActionInfo task, params object[] values)
        {
            ICloneable args = ((IActionWithArgs)task.Action).CreateArgObject();
            var saved = new SolrovanEngine.ParamTree("ARGS");
            for (int i = 0; i < values.Length; i += 2)
                saved.SetValue((string)values[i], values[i + 1]);
            ((IVCDeserializable)args).LoadFrom(saved);
            return args;
        }

        internal static TaskInProgress RunStep(ActionInfo task, object args)
        {
            return PluginJobsTests.Run(new ActionStep(new ActionWithArgs(task, args), NextStepCondition.Any, "Step"));
        }

        [Fact]
        public void Schedule_to_XML_file_task_writes_the_schedule_of_its_day_to_the_file_its_name_gives()
        {
            // The task takes Windows paths ('/' is no file name character there and is replaced):
            // a folder of the working directory, written with a backslash.
            string dir = "ScheduleXml" + Guid.NewGuid().ToString("N");
            ActionInfo task = PluginJobsTests.ScheduledTask("ScheduleToXml.DoScheduleToXmlFile");
            object args = Args(task, "ScheduleName", "main", "SaveToFilename", dir + "\\main_%yyyy%.xml",
                "DaysDeviationFromTheNowDate", (SampleDay - DateTime.Today).Days);

            TaskInProgress run = RunStep(task, args);

            Assert.Equal(ActionResult.Success, run.WholeTaskResult);
            string xml = File.ReadAllText(Path.Combine(dir, "main_" + DateTime.Now.Year + ".xml"));
            Directory.Delete(dir, true);
            Assert.Contains("DATE=\"2024-06-03\"", xml);
            Assert.Contains("NAME=\"Ads 7:00\"", xml);
        }

        [Fact]
        public void Automated_report_task_writes_the_report_of_its_days_to_the_file_named_after_its_path_mask()
        {
            string logs = PluginJobsTests.TempFolder();
            File.WriteAllText(Path.Combine(logs, "today.log"), "06:00 Station ID\n06:01 News intro\n");
            PluginJobsTests.File(logs, "old.log", 10);
            string reports = PluginJobsTests.TempFolder();
            ActionInfo task = PluginJobsTests.ScheduledTask("AutomatedReport.Action");
            var args = (AutomatedReportArgs)((IActionWithArgs)task.Action).CreateArgObject();
            args.ReportSource = AutomatedReportArgs.ReportSources.PlaybackLogs;
            args.ReportTimeLength = 1;
            args.SourceDirectories.Add(logs);
            args.ReportTemplate = "Playback";
            args.ReportEncoding = AutomatedReportArgs.ReportEncodings.Utf8;
            args.PathMask = Path.Combine(reports, "report_%yyyyMMdd%.txt");
            string message;
            Assert.True(args.Validate(out message), message);

            TaskInProgress run = RunStep(task, args);

            Assert.Equal(ActionResult.Success, run.WholeTaskResult);
            Assert.Equal(new[] { "Playback report", "06:00 Station ID", "06:01 News intro" },
                File.ReadAllLines(Path.Combine(reports, "report_" + DateTime.Now.ToString("yyyyMMdd") + ".txt")));
        }

        [Fact]
        public void Automated_report_settings_refuse_aired_only_playback_logs_a_range_past_today_and_a_missing_folder()
        {
            var args = new AutomatedReportArgs
            {
                ReportSource = AutomatedReportArgs.ReportSources.PlaybackLogs, ReportTimeShift = 5, ReportTimeLength = 6,
                ReportTemplate = "Playback", PathMask = Path.Combine(PluginJobsTests.TempFolder(), "r.txt"),
            };
            args.SourceDirectories.Add(PluginJobsTests.TempFolder());
            string message;
            Assert.True(args.Validate(out message), message);

            args.OnAirOnly = true;
            Assert.False(args.Validate(out message));
            Assert.Equal(global::AutomatedReport.Properties.Resources.OnAirOnlyCannotBeSetWithPlaybackLogsSources, message);
            args.OnAirOnly = false;
            args.ReportTimeLength = 7;
            Assert.False(args.Validate(out message));
            Assert.Equal(global::AutomatedReport.Properties.Resources.ReportTimeLengthMoreThanMaximum, message);
            args.ReportTimeLength = 6;
            args.SourceDirectories.Add(Path.Combine(PluginJobsTests.TempFolder(), "none"));
            Assert.False(args.Validate(out message));
            Assert.Equal(global::AutomatedReport.Properties.Resources.SourceDirectoryDoesNotExist, message);
        }

        [Fact]
        public void SQL_action_task_fails_without_SQL_and_otherwise_goes_to_the_ODBC_driver_of_its_connection()
        {
            ActionInfo task = PluginJobsTests.ScheduledTask("SQLAction.DoSQL");

            TaskInProgress empty = RunStep(task, Args(task, "SQLFromFile", Path.Combine(PluginJobsTests.TempFolder(), "missing.sql")));
            Assert.Equal(ActionResult.Error, empty.WholeTaskResult);
            Assert.Equal("The SQL expression is not set.", empty.WholeTaskException.Message);

            TaskInProgress run = RunStep(task, Args(task, "UsedStandartConnectionString", false,
                "ConnectionString", "DRIVER={SQL Server};SERVER=127.0.0.1", "SQL", "update ph set deleted = 0 where id = 0"));
            Assert.Equal(ActionResult.Error, run.WholeTaskResult);
            Assert.DoesNotContain("is not set", run.WholeTaskException.Message);
        }

        [Fact]
        public void TSR_import_warns_of_a_day_without_advert_block_and_asks_the_TSR_database_for_a_day_with_one()
        {
            ActionInfo task = PluginJobsTests.ScheduledTask("TSRScheduleImportAction");

            TaskInProgress empty_day = RunStep(task, Args(task, "D2ScheduleId", "Main", "DayOffset", 1000));
            Assert.Equal(ActionResult.Warning, empty_day.WholeTaskResult);
            Assert.Contains("has no advertising block", empty_day.WholeTaskException.Message);

            TaskInProgress day = RunStep(task, Args(task, "D2ScheduleId", "Main", "DayOffset", (SampleDay - DateTime.Today).Days,
                "ConnectionString", "Data Source=127.0.0.1,1;Initial Catalog=MIRINO;User ID=tsr;Password=tsr;Connect Timeout=2"));
            Assert.Equal(ActionResult.Error, day.WholeTaskResult);
            Assert.StartsWith("Errors while importing into the schedule Main", day.WholeTaskException.Message);
        }
    }
}
