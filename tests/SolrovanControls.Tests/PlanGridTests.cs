using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrovan.PlanGrid;
using Solrovan.PlanGrid.RetranslationPlanGrid;
using SolrovanCore.Tests;
using Xunit;

namespace SolrovanControls.Tests
{
    /// <summary>
    /// The *.plan files of the switching plans, as the plans editor (034 PlansEditor over 028's
    /// RetranslationPlan) loads, saves and previews them with the station's SwitchPlanInfo.
    /// </summary>
    public class PlanGridTests
    {
        // The numbers of WeekDayEnum that a plan file stores.
        const int AnyDay = 0, Working = 1, Weekend = 2, Monday = 3, MonthDay = 12;

        static string Plan(string name, bool active, string date, params string[] days)
        {
            return string.Format("<plan name=\"{0}\" active=\"{1}\" date=\"{2}\">{3}</plan>", name, active, date, string.Concat(days));
        }

        static string Day(int type, params string[] lines)
        {
            return string.Format("<day type=\"{0}\">{1}</day>", type, string.Concat(lines));
        }

        static string MonthDayOf(int day, int month, params string[] lines)
        {
            return string.Format("<day type=\"{0}\" day=\"{1}\" month=\"{2}\">{3}</day>", MonthDay, day, month, string.Concat(lines));
        }

        static string Line(string type, string id, params string[] axes)
        {
            return string.Format("<line type=\"{0}\" id=\"{1}\">{2}</line>", type, id, string.Concat(axes));
        }

        static string Input(params string[] intervals)
        {
            return "<axis type=\"input\">" + string.Concat(intervals) + "</axis>";
        }

        static string From(string begin, string source, string comment = null)
        {
            return string.Format("<interval begin=\"{0}\" source=\"{1}\"{2}/>", begin, source, comment == null ? "" : " comment=\"" + comment + "\"");
        }

        [Fact]
        public void PlanFile_SavesAndReloads()
        {
            RecordingLog.Install();
            using (var dir = new TempFolder())
            {
                var info = Station.PlanInfo(dir.Path);
                string file = dir.File("spring.plan", Plan("Spring", true, "2024.03.01",
                    Day(Monday, Line("SR", "OUT1", Input(From("09:00:00", "SRC2", "news")),
                        "<axis type=\"reserve\"><interval begin=\"00:00:00\" reserve=\"1\"/></axis>"))));
                var errors = new List<string>();

                PlanData plan = RetranslationPlan.LoadPlan(file, info, errors.Add);

                Assert.Empty(errors);
                Assert.Equal(new DateTime(2024, 3, 1), plan.Date);
                LineData line = plan.Days[(int)DayType.Monday].Lines["OUT1"];
                IntervalData news = line.AxisData["input"][TimeSpan.FromHours(9)];
                // The station's configuration names the source: SRC2 is "Line".
                Assert.Equal("Line", news.UserName);
                Assert.Equal("news", news.Comment);
                Assert.Equal("Enable reserve", line.AxisData["reserve"][TimeSpan.Zero].UserName);

                string copy = Path.Combine(dir.Path, "copy.plan");
                RetranslationPlan.SavePlan(plan, copy);
                PlanData again = RetranslationPlan.LoadPlan(copy, info, errors.Add);

                Assert.Equal(plan.PlanToXMLString(), again.PlanToXMLString());
                string name; bool active; DateTime date;
                RetranslationPlan.GetPlanItem(copy, out name, out active, out date);
                Assert.Equal(Tuple.Create("Spring", true, new DateTime(2024, 3, 1)), Tuple.Create(name, active, date));
            }
        }

        [Fact]
        public void PlanFile_DropsWhatTheStationDoesNotKnow_AndSaysWhy()
        {
            RecordingLog.Install();
            using (var dir = new TempFolder())
            {
                var info = Station.PlanInfo(dir.Path);
                string file = dir.File("a.plan", Plan("A", false, "",
                    Day(AnyDay,
                        Line("S", "OUT9", Input(From("01:00:00", "SRC1"))),
                        Line("S", "OUT2", Input(From("02:00:00", "SRC9"), From("03:00:00", "SRC1"), From("bad", "SRC2"))))));
                var errors = new List<string>();

                PlanData plan = RetranslationPlan.LoadPlan(file, info, errors.Add);

                Assert.Equal(new[] { "Unknown output id:OUT9", "Unknown source channel identifier:SRC9" }, errors);
                Assert.Equal(DateTime.MinValue, plan.Date);
                PlanDayData day = plan.Days[(int)DayType.AllDays];
                Assert.Equal(new[] { "OUT2" }, day.Lines.Keys);
                // The unknown source and the unreadable begin are skipped, the rest stays.
                Assert.Equal(new[] { TimeSpan.FromHours(3) }, day.Lines["OUT2"].AxisData["input"].Keys);
            }
        }

        [Fact]
        public void CalendarDay_IsKeyedByDayAndMonth_AndNamedOnlyWhenTheDateExists()
        {
            RecordingLog.Install();
            using (var dir = new TempFolder())
            {
                var info = Station.PlanInfo(dir.Path);
                string file = dir.File("c.plan", Plan("C", true, "", MonthDayOf(29, 2), MonthDayOf(31, 4)));

                PlanData plan = RetranslationPlan.LoadPlan(file, info, null);

                Assert.Equal(new[] { 2 * 256 + 29, 4 * 256 + 31 }, plan.Days.Keys);
                Assert.NotNull(plan.Days[2 * 256 + 29].GetPlanDayName());
                Assert.Null(plan.Days[4 * 256 + 31].GetPlanDayName());
            }
        }

        static T Find<T>(System.Windows.Forms.Control parent) where T : System.Windows.Forms.Control
        {
            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void PlansList_ShowsThePlansOfTheFolder_AndKeepsTheOpenedOneFromBeingOpenedAgain()
        {
            RecordingLog.Install();
            using (var dir = new TempFolder())
            {
                dir.File("winter.plan", Plan("Winter", false, "2024.01.01"));
                dir.File("spring.plan", Plan("Spring", true, "2024.03.01"));
                dir.File("notes.txt", "not a plan");

                using (var dialog = new frmPlansList(dir.Path, new PlanData { Name = "Spring" }, Station.PlanInfo(dir.Path), null))
                {
                    var items = Find<System.Windows.Forms.ListView>(dialog).Items.Cast<System.Windows.Forms.ListViewItem>().OrderBy(i => i.Text).ToList();

                    Assert.Equal(new[] { "2024.01.01|Winter|0", "2024.03.01|Spring|1" },
                        items.Select(i => i.Text + "|" + i.SubItems[1].Text + "|" + i.ImageIndex));
                    Assert.Equal(Path.Combine(dir.Path, "winter.plan"), items[0].Tag);
                    Assert.Null(items[1].Tag);
                }
            }
        }

        /// <summary>Reads the plan data that the preview shows.</summary>
        class Preview : RetranslationPlanPreview
        {
            public PlanData Shown { get { return plandata; } }

            public SortedList<TimeSpan, LineIntervalData> Intervals(string line, string axis)
            {
                PlanDay day = Controls.OfType<PlanDay>().Single();
                return day.Lines[line].IntervalsList[axis];
            }
        }

        /// <summary>The grid's lines and axes, as RetranslationPlan.Set makes them from the plan owner.</summary>
        static Dictionary<string, LineTypeData> GridLines(IPlanInformation info, out AxisData[] axes)
        {
            var all = info.GetAxises().Select(a => new AxisData(a.Type, a.UserTypeName, a.BackgroundColor)).ToArray();
            axes = all;
            return info.GetLineObjects().ToDictionary(l => l.UID, l => new LineTypeData
            {
                Name = l.UID,
                OutputUserName = l.UserName,
                AxisData = l.TypeInfo.AxisInfo.Select(ai => all.First(a => a.AxisType == ai.Type)).ToList()
            });
        }

        /// <summary>
        /// The editor writes every line of the station into each day; the preview pairs the lines
        /// of a day with its grid by position.
        /// </summary>
        static readonly string Studio = Line("SR", "OUT1");

        [Fact]
        public void Preview_ShowsThePlanInForceAtTheGivenTime()
        {
            RecordingLog.Install();
            using (var dir = new TempFolder())
            {
                IPlanInformation info = Station.PlanInfo(dir.Path);
                dir.File("winter.plan", Plan("Winter", true, "2024.01.01", Day(AnyDay, Studio, Line("S", "OUT2", Input(From("06:00:00", "SRC1"))))));
                dir.File("spring.plan", Plan("Spring", true, "2024.03.01",
                    Day(AnyDay, Studio, Line("S", "OUT2", Input(From("07:00:00", "SRC2"), From("20:00:00", "SRC1")))),
                    Day(Monday, Studio, Line("S", "OUT2", Input(From("09:00:00", "SRC2"))))));
                dir.File("draft.plan", Plan("Draft", false, "2024.02.01", Day(AnyDay)));
                dir.File("summer.plan", Plan("Summer", true, "2024.06.01", Day(AnyDay)));
                AxisData[] axes;
                var lines = GridLines(info, out axes);

                using (var preview = new Preview())
                {
                    string name, fullpath;
                    // Monday 4 March 2024, noon.
                    preview.LoadPlanInView(new DateTime(2024, 3, 4, 12, 0, 0), dir.Path, info, lines, axes, out name, out fullpath);

                    Assert.Equal("Spring", name);
                    Assert.Equal(DayType.Monday, preview.CurrentDayType);
                    // The day before (Sunday, all days) hands on its last source from midnight.
                    PlanDayData shown = preview.Shown.Days[(int)DayType.All];
                    Assert.Equal(new[] { TimeSpan.Zero, TimeSpan.FromHours(9) }, shown.Lines["OUT2"].AxisData["input"].Keys);
                    var grid = preview.Intervals("OUT2", "input");
                    Assert.Equal(new[] { TimeSpan.Zero, TimeSpan.FromHours(9) }, grid.Keys);
                    Assert.Equal("Satellite", grid[TimeSpan.Zero].UserName);
                    Assert.Equal("Line", grid[TimeSpan.FromHours(9)].UserName);
                }
            }
        }

        [Fact]
        public void Preview_PicksTheDayOfThePlanByDateThenWeekdayThenDayKind()
        {
            RecordingLog.Install();
            using (var dir = new TempFolder())
            {
                IPlanInformation info = Station.PlanInfo(dir.Path);
                dir.File("p.plan", Plan("P", true, "2024.01.01",
                    Day(AnyDay, Studio, Line("S", "OUT2", Input(From("01:00:00", "SRC1")))),
                    Day(Working, Studio, Line("S", "OUT2", Input(From("02:00:00", "SRC1")))),
                    Day(Weekend, Studio, Line("S", "OUT2", Input(From("03:00:00", "SRC1")))),
                    Day(Monday, Studio, Line("S", "OUT2", Input(From("04:00:00", "SRC1")))),
                    MonthDayOf(8, 3, Studio, Line("S", "OUT2", Input(From("05:00:00", "SRC1"))))));
                AxisData[] axes;
                var lines = GridLines(info, out axes);

                Func<DateTime, TimeSpan> shownAt = when =>
                {
                    using (var preview = new Preview())
                    {
                        string name, fullpath;
                        preview.LoadPlanInView(when, dir.Path, info, lines, axes, out name, out fullpath);
                        // The day's own interval comes after the one carried in at midnight.
                        return preview.Shown.Days[(int)DayType.All].Lines["OUT2"].AxisData["input"].Keys.Last();
                    }
                };

                Assert.Equal(TimeSpan.FromHours(5), shownAt(new DateTime(2024, 3, 8, 12, 0, 0)));   // 8 March, a Friday
                Assert.Equal(TimeSpan.FromHours(4), shownAt(new DateTime(2024, 3, 11, 12, 0, 0)));  // a Monday
                Assert.Equal(TimeSpan.FromHours(3), shownAt(new DateTime(2024, 3, 9, 12, 0, 0)));   // a Saturday
                Assert.Equal(TimeSpan.FromHours(2), shownAt(new DateTime(2024, 3, 13, 12, 0, 0)));  // a Wednesday
            }
        }

        [Fact]
        public void Preview_ShowsNoDay_WhenThePlanHasNoneForTheDate()
        {
            RecordingLog.Install();
            using (var dir = new TempFolder())
            {
                IPlanInformation info = Station.PlanInfo(dir.Path);
                dir.File("p.plan", Plan("P", true, "2024.01.01", Day(Monday, Studio, Line("S", "OUT2", Input(From("04:00:00", "SRC1"))))));
                AxisData[] axes;
                var lines = GridLines(info, out axes);

                using (var preview = new Preview())
                {
                    string name, fullpath;
                    // Tuesday 5 March 2024: the plan holds only a Monday.
                    preview.LoadPlanInView(new DateTime(2024, 3, 5, 12, 0, 0), dir.Path, info, lines, axes, out name, out fullpath);

                    Assert.Empty(preview.Shown.Days);
                    Assert.Empty(preview.Intervals("OUT2", "input"));
                }
            }
        }
    }
}
