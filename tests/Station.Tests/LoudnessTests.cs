using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using LoudnessComponent.Browser;
using LoudnessComponent.Models;
using LoudnessComponent.TaskScheduler;
using Scheduler;
using Solrovan;
using Solrovan.Actions;
using Xunit;
using Resources = LoudnessComponent.Properties.Resources;

namespace Station.Tests
{
    /// <summary>
    /// The loudness control (062) behind the licence check. Its journal is in SQL Server through
    /// an EF ObjectContext, which neither this machine nor Mono runs: the journal jobs are tested
    /// up to the database connection, the export and the journal's rules without it.
    /// </summary>
    public class LoudnessTests
    {
        readonly StationHost.Station _station = TestStation.Started;

        [Fact]
        public void Journal_export_writes_a_workbook_with_the_headers_titles_and_typed_rows()
        {
            var sheet = new Sheet(2, 2) { Headers = new string[2, 3] };
            sheet.Headers[0, 0] = "Schedule:stream";
            sheet.Headers[0, 1] = "Main:Air";
            sheet.Headers[1, 0] = "Dates";
            sheet.HeadersTitle[0] = "Result";
            sheet.HeadersTitle[1] = "Begin";
            sheet.RowsFields[0] = new Row(2);
            sheet.RowsFields[0].Fields[0] = new FieldInfo("Normal", typeof(string));
            sheet.RowsFields[0].Fields[1] = new FieldInfo(new DateTime(2024, 6, 3, 7, 0, 0), typeof(DateTime));
            sheet.RowsFields[1] = new Row(2);
            sheet.RowsFields[1].Fields[0] = new FieldInfo("With errors", typeof(string));
            sheet.RowsFields[1].Fields[1] = new FieldInfo(new DateTime(2024, 6, 3, 8, 0, 0), typeof(DateTime));
            string file = Path.Combine(PluginJobsTests.TempFolder(), "journal.xlsx");

            OpenXmlHelper.CreateWorkbook(file, "Journal", sheet);

            using (var book = new XLWorkbook(file))
            {
                IXLWorksheet ws = book.Worksheet("Journal");
                Assert.Equal("Schedule:stream", ws.Cell(1, 1).GetString());
                Assert.True(ws.Cell(1, 1).Style.Font.Bold);
                Assert.Equal("Main:Air", ws.Cell(2, 1).GetString());
                Assert.Equal("Dates", ws.Cell(1, 2).GetString());
                // Titles one line below the three header lines, the rows under them.
                Assert.Equal("Result", ws.Cell(5, 1).GetString());
                Assert.Equal("With errors", ws.Cell(7, 1).GetString());
                Assert.Equal(XLDataType.DateTime, ws.Cell(6, 2).DataType);
                Assert.Equal(new DateTime(2024, 6, 3, 7, 0, 0), ws.Cell(6, 2).GetDateTime());
            }
        }

        [Fact]
        public void Journal_browser_is_in_the_Extenders_menu_and_does_not_open_without_the_database_connection()
        {
            var extender = BehindTheCheck.MainMenu<MenuExtenderPlugin>();
            Assert.Null(extender.GetActionsFor("Service"));
            IAction open = extender.GetActionsFor("Extenders").Single();
            Assert.Equal(Resources.journalShortTitle, open.Info.Title);

            // The engine stand-in has no database: the browser says so and no journal window opens.
            string told = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == Resources.captionDialogError);
                if (box == null) return;
                told = box.Text;
                box.Close();
            };
            timer.Start();
            open.Do("Extenders", null);
            timer.Stop();

            Assert.Equal(Resources.captionDialogError, told);
            Assert.Empty(Application.OpenForms.OfType<JournalBrowserForm>());
        }

        [Fact]
        public void Loudness_tasks_are_steps_of_the_task_scheduler_and_stop_at_the_missing_database_connection()
        {
            ActionInfo calculation = PluginJobsTests.ScheduledTask("LoudnessComponent.TaskScheduler.TaskLoudnessCalculation.CalculateBlockAction");
            ActionInfo block_control = PluginJobsTests.ScheduledTask("LoudnessComponent.TaskScheduler.TaskLoudnessBlockControl.ControlBlockAction");

            TaskInProgress run = PluginJobsTests.Run(
                new ActionStep(new ActionWithArgs(block_control, ((IActionWithArgs)block_control.Action).CreateArgObject()), NextStepCondition.Any, "Register"),
                new ActionStep(new ActionWithArgs(calculation, null), NextStepCondition.Any, "Measure"));

            Assert.Equal(2, run.TotalSuccessed);
        }

        [Fact]
        public void Journal_entries_show_their_control_result_manual_mark_and_missing_values()
        {
            var journal = new Journal
            {
                LoudnessJournal = new logger_LoudnessJournal { ControlResult = 3, IsManualTime = 1, LufsBefore = -23.456, BlockBegin = new DateTime(2024, 6, 3, 7, 0, 5) },
            };
            Assert.Equal(Resources.cs_WithErrors, journal.ControlResult);
            Assert.Equal(Resources.Yes, journal.ControlMode);
            Assert.Equal((-23.456).ToString("F"), journal.LufsBefore);
            Assert.Equal(Resources.NullLufs, journal.LufsAfter);
            Assert.Equal("07:00:05", journal.BlockBegin);

            journal.LoudnessJournal.ControlResult = 7;
            journal.LoudnessJournal.IsManualTime = 0;
            Assert.Equal("7", journal.ControlResult);
            Assert.Equal("", journal.ControlMode);
        }

        [Fact]
        public void A_play_history_record_gives_its_stop_time_only_with_its_length_and_block_element()
        {
            var record = new PH_PLAY_HISTORY { PlayTime = new DateTime(2024, 6, 3, 10, 0, 0), PlaySize = 90000, BlockId = "B1" };
            Assert.False(record.IsFullStopTimeAvailable());
            Assert.Throws<FentetorAssException>(() => record.GetStopTime());
            record.ElemInBlockId = 2;
            Assert.Equal(new DateTime(2024, 6, 3, 10, 1, 30), record.GetStopTime());
        }
    }
}
