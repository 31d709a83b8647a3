using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Solrovan.Parser;
using Xunit;

namespace Glue.Tests
{
    /// <summary>
    /// 118: the D3 log parser reads a folder of logs, classifies the records with the analyser's
    /// filters and computes durations.
    /// </summary>
    public class LogParserTests : IDisposable
    {
        // A D3 log: a header line, then "thread @ date @ type @ group @ record type @ message @ thread".
        static readonly string[] SampleLog =
        {
            "Order number  : 1",
            "0000000A @ 13-12-2024, 09:59:00.000 @ Info @ SYS @ Start @ before the period @ Main",
            "0000000A @ 13-12-2024, 10:00:00.000 @ Info @ SYS @ Start @ station started @ Main",
            "0000000B @ 13-12-2024, 10:00:01.000 @ ERR_MSG @ DEV @ Player @ device failed",
            "second line of the failure @ Player thread",
            "0000000A @ 13-12-2024, 10:00:02.000 @ Info @ SYS @ MAiN_THREAD_LAG @ lag 1500 ms @ Main",
            "0000000C @ 13-12-2024, 10:00:03.000 @ Info @ SYS @ GCInfo @ collected @ GC",
            "0000000A @ 13-12-2024, 11:00:00.000 @ Info @ SYS @ Stop @ after the period @ Main",
        };

        static readonly DateTime Begin = new DateTime(2024, 12, 13, 10, 0, 0);
        static readonly DateTime End = new DateTime(2024, 12, 13, 10, 59, 59);

        readonly string folder = Path.Combine(Path.GetTempPath(), "glue-logs-" + Guid.NewGuid().ToString("N"));

        public LogParserTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "station_log.txt"), SampleLog);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        static StringFilterGroup AnalyserFilters()
        {
            return new StringFilterGroup("GCInfo", "ERR_MSG | Error", "MAiN_THREAD_LAG | ASSERT", "", null);
        }

        [Fact]
        public void Records_of_the_period_are_classified_as_error_warning_and_information()
        {
            var parser = new LogParser(new FilesHistory("D3", folder), true);

            List<RecordData> records = parser.DataByPeriod(Begin, End, AnalyserFilters(), null);

            Assert.Equal(new[] { "station started", "device failed\nsecond line of the failure", "lag 1500 ms" },
                records.Select(r => r.FLDMessage).ToArray());
            Assert.Equal(new[] { EventLogEntryType.Information, EventLogEntryType.Error, EventLogEntryType.Warning },
                records.Select(r => r.RecType).ToArray());
            Assert.Equal("Player thread", records[1].FLDThreadName);
            Assert.Equal("D3", records[1].SourceName);
            Assert.Equal(new DateTime(2024, 12, 13, 10, 0, 1), records[1].FLDDateTime);
        }

        [Fact]
        public void Unwanted_categories_are_left_out()
        {
            var parser = new LogParser(new FilesHistory("D3", folder), true);
            StringFilterGroup filters = AnalyserFilters();
            filters.GettingInformation = false;
            filters.GettingWarning = false;

            List<RecordData> records = parser.DataByPeriod(Begin, End, filters, null);

            Assert.Equal(EventLogEntryType.Error, records.Single().RecType);
        }

        [Fact]
        public void Durations_from_the_pattern_file_fill_the_duration_and_start_columns()
        {
            string patterns = Path.Combine(folder, "durations.cfg");
            File.WriteAllLines(patterns, new[]
            {
                "// main thread lags",
                "RECORDTYPE = MAiN_THREAD_LAG",
                "message = lag (?<duration>\\d+) ms",
            });
            var parser = new LogParser(null, 0, patterns, new FilesHistory("D3", folder), true);

            DataTable table = parser.DataTableByPeriod(Begin, End, AnalyserFilters(), null);

            DataRow lag = table.Rows.Cast<DataRow>().Single(r => !(r[9] is DBNull));
            Assert.Equal("lag 1500 ms", lag[(int)Fields.Message]);
            Assert.Equal(1500, lag[9]);
            Assert.Equal(new DateTime(2024, 12, 13, 10, 0, 0, 500), lag[10]);
            Assert.Equal(3, table.Rows.Count);
        }

        [Fact]
        public void A_pattern_group_whose_last_field_fails_gives_no_duration()
        {
            string patterns = Path.Combine(folder, "durations.cfg");
            File.WriteAllLines(patterns, new[]
            {
                "RECORDTYPE = MAiN_THREAD_LAG",
                "message = lag (?<duration>\\d+) ms",
                "THREADNAME = ^GC$",
            });
            var parser = new LogParser(null, 0, patterns, new FilesHistory("D3", folder), true);

            DataTable table = parser.DataTableByPeriod(Begin, End, AnalyserFilters(), null);

            Assert.All(table.Rows.Cast<DataRow>(), r => Assert.IsType<DBNull>(r[9]));
        }

        [Fact]
        public void A_select_filter_keeps_only_matching_rows()
        {
            var parser = new LogParser(new FilesHistory("D3", folder), true);

            DataTable table = parser.DataTableByAll(AnalyserFilters(), "JurnalMsg = 'Error'");

            Assert.Equal("device failed\nsecond line of the failure", table.Rows.Cast<DataRow>().Single()[(int)Fields.Message]);
        }

        [Fact]
        public void Stored_positions_make_the_next_run_read_only_new_records()
        {
            string key_name = @"Software\GlueTests\" + Guid.NewGuid().ToString("N");
            RegistryKey key = Registry.CurrentUser.CreateSubKey(key_name);
            try
            {
                Assert.Equal(6, new LogParser(new FilesHistory("D3", key, folder, "*.txt"), true).DataByAll(null).Count);
                File.AppendAllText(Path.Combine(folder, "station_log.txt"),
                    "0000000A @ 13-12-2024, 11:00:05.000 @ Info @ SYS @ Start @ started again @ Main" + Environment.NewLine);

                List<RecordData> records = new LogParser(new FilesHistory("D3", key, folder, "*.txt"), false).DataByAll(null);

                Assert.Equal("started again", records.Single().FLDMessage);
            }
            finally
            {
                key.Close();
                Registry.CurrentUser.DeleteSubKeyTree(key_name, false);
            }
        }

        [Fact]
        public void Without_a_log_folder_nothing_is_read_and_the_journal_is_told()
        {
            var journal = new List<JurnalMessage>();
            var parser = new LogParser(journal.Add, new FilesHistory("D3", Path.Combine(folder, "missing")), true);

            Assert.Null(parser.DataByAll(null));
            Assert.True(journal.Single().Fatal);
        }

        [Fact]
        public void And_binds_looser_than_or_and_brackets_group()
        {
            var filter = new PolishNotationCondition("player & device | mixer");

            Assert.Equal(StringFilterResult.Yes, filter.ExpResult("mixer of the player"));
            Assert.Equal(StringFilterResult.No, filter.ExpResult("mixer"));
            filter.Expression = "(player | mixer) & failed";
            Assert.Equal(StringFilterResult.Yes, filter.ExpResult("MIXER FAILED"));
            Assert.Equal(StringFilterResult.No, filter.ExpResult("player started"));
        }

        [Fact]
        public void A_malformed_filter_is_reported_and_gives_error()
        {
            var journal = new List<JurnalMessage>();
            var filter = new StringFilter { MsgType = MessagesType.Warning, StatusJurnalMethod = journal.Add, Expression = "lag | | ASSERT" };

            Assert.Equal(StringFilterResult.Error, filter.ExpResult("lag"));
            Assert.Contains("Warning", journal.Last().Message);
        }

        [Fact]
        public void Empty_filters_match_nothing_except_for_information()
        {
            var group = new StringFilterGroup("", "", "", "", null);

            Assert.Equal(MessagesType.Information, group.Result("ERR_MSG anything"));
            Assert.Equal(StringFilterResult.No, group.ErrorExp.ExpResult("ERR_MSG"));
        }

        [Fact]
        public void A_group_without_an_error_filter_still_finds_warnings()
        {
            var warning = new StringFilter { MsgType = MessagesType.Warning, Expression = "MAiN_THREAD_LAG" };
            var group = new StringFilterGroup(null, null, warning, null);

            Assert.Equal(MessagesType.Warning, group.Result("MAiN_THREAD_LAG lag 1500 ms"));
        }

        [Fact]
        public void A_new_source_shows_its_own_expression()
        {
            using (var editor = new SettingsEditor())
            {
                editor.Source = new LogAnalyserSettings { LogFilesDirectory = folder, ExcludeExpression = "GCInfo" };
                var expression = (TextBox)editor.Controls.Find("txtExpression", true).Single();

                editor.Source = new LogAnalyserSettings { LogFilesDirectory = folder, ExcludeExpression = "Heartbeat" };

                Assert.Equal("Heartbeat", expression.Text);
            }
        }

        [Fact]
        public void The_settings_editor_edits_a_copy_of_its_source()
        {
            var source = new LogAnalyserSettings { LogFilesDirectory = folder, ExcludeExpression = "GCInfo", ErrorExpression = "ERR_MSG", WarningExpression = "ASSERT" };
            using (var editor = new SettingsEditor())
            {
                editor.Source = source;
                var type = (ComboBox)editor.Controls.Find("cmbExpressionType", true).Single();
                var expression = (TextBox)editor.Controls.Find("txtExpression", true).Single();

                Assert.Equal("GCInfo", expression.Text);
                type.SelectedIndex = 1;
                Assert.Equal("ERR_MSG", expression.Text);
                expression.Text = "ERR_MSG | Error";

                Assert.Equal("ERR_MSG | Error", editor.Data.ErrorExpression);
                Assert.Equal("ERR_MSG", source.ErrorExpression);
                Assert.Equal(string.Empty, editor.Data.InformationExpression);
                Assert.Equal(folder, editor.Data.LogFilesDirectory);
            }
        }
    }
}
