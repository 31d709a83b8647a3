using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using MediaPlanner.ObjectModel;
using MediaPlanner.Reports;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// An XSLT report of a media plan: the report asks its parameters for the fields the template
    /// names, combines them with the plan's data and the template, and the transform writes the file.
    /// </summary>
    public class MediaPlanReportTests
    {
        private const string Xslt = @"<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'
    xmlns:tractt='urn:www.tract.ru:solrovan2:report-template' xmlns:t='urn:www.tract.ru:solrovan2:report-template'>
  <xsl:output method='text' encoding='utf-8'/>
  <tractt:field name='covenantee' title='Client'/>
  <xsl:template match='/'>
    <xsl:text>Plan for </xsl:text><xsl:value-of select='//tractt:header/t:covenantee'/>
    <xsl:for-each select='//tractt:report-data/t:item'>
      <xsl:text>;</xsl:text><xsl:value-of select='name'/><xsl:text>=</xsl:text><xsl:value-of select='cost'/>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>";

        /// <summary>The parameters of a sample plan, as a report parameter form hands them.</summary>
        private class SamplePlan : IReportParams
        {
            public bool IsDevided { get { return false; } }
            public string ReportName { get { return "Sample"; } }
            public void UpdateWindowParams(Report report) { }
            public string GetValue(string key) { return key == "covenantee" ? "Acme" : null; }

            public Dictionary<string, XmlDocument> GetTable()
            {
                var doc = new XmlDocument();
                XmlNode root = doc.CreateNode(XmlNodeType.Element, "tractt:tract-data", ReportHelper.Urn);
                doc.AppendChild(root);
                XmlNode data = doc.CreateNode(XmlNodeType.Element, "tractt:report-data", ReportHelper.Urn);
                root.AppendChild(data);
                foreach (var spot in new[] { new[] { "Morning", "100.00" }, new[] { "Evening", "250.50" } })
                {
                    XmlNode item = doc.CreateNode(XmlNodeType.Element, "item", ReportHelper.Urn);
                    item.AppendChild(ReportHelper.CreateColumn(doc, "name", spot[0]));
                    item.AppendChild(ReportHelper.CreateColumn(doc, "cost", spot[1]));
                    data.AppendChild(item);
                }
                return new Dictionary<string, XmlDocument> { { "plan", doc } };
            }
        }

        /// <summary>The planner the report runs in, as far as the transform uses it (its settings), and its data without a server.</summary>
        private class Planner : IMediaPlannerComponent
        {
            public MediaPlanner.DataAccess.MediaPlanDBAccessor DataAccessor { get; set; }
            public MediaPlannerComponentSettings Settings { get; set; }
            private readonly ExternalEngine callbackTable = new ExternalEngine();
            public ExternalEngine CallbackTable { get { return callbackTable; } }
            public ExternalSettings SettingsNode { get { return null; } }
            public List<SpotShowType> SpotShowTypes { get; set; }
            public bool CheckPermissions { get { return true; } }
            public void SendAlert(string message) { }
            public void SendMessage(int importance, string message) { }
            public void WriteLog(string log, MediaPlanner.Utilities.Actions action) { }
            public bool CheckPermission(Solrovan.Sys.RIGHTS permission, bool silent = true) { return true; }
        }

        public MediaPlanReportTests()
        {
            if (Solrovan.Sys.DebugLog.Implementation == null)
                Solrovan.Sys.DebugLog.Implementation = new Solrovan.Sys.ConsoleDebugLog();
        }

        [Fact]
        public void An_xslt_report_of_a_sample_plan_holds_its_fields_and_spots()
        {
            var xslt = new XmlDocument();
            xslt.LoadXml(Xslt);
            var report = new Report(new XmlDocument(), xslt, new SamplePlan(), "Sample");

            Dictionary<string, XmlDocument> tables = report.GenerateXml(null);

            var component = new Planner { Settings = new MediaPlannerComponentSettings() };
            component.Settings.AutoOpenReport = false;
            string file = Path.Combine(Path.GetTempPath(), "mp-report-" + Guid.NewGuid() + ".txt");
            try
            {
                typeof(ReportHelper).GetMethod("TransformXslt", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { component, xslt, tables["plan"], file, new ReportTemplate("Sample", ReportTypes.MediaPlan), false });

                Assert.Equal("Plan for Acme;Morning=100.00;Evening=250.50", File.ReadAllText(file).Trim());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void A_grid_row_prints_the_one_second_cost_of_its_hour()
        {
            // No server: the accessor's reads find nothing, so the grid holds the blocks given here.
            var component = new Planner { Settings = new MediaPlannerComponentSettings() };
            component.DataAccessor = new MediaPlanner.DataAccess.MediaPlanDBAccessor(component);
            DateTime day = new DateTime(2024, 3, 4);
            var cityFm = new Schedule(5) { Name = "City FM" };
            var show = new SpotShowType(1, 0, "Show");
            var scale = new TariffScale(component.DataAccessor);
            // 12.5 a second for spots of this type at nine.
            Set(scale, "_baseCosts", new List<BaseCost> { new BaseCost { Hour = 9, Day = Day.AnyDay, ShowType = show, Cost = 12.5m } });
            Set(scale, "_discountValues", new List<DiscountValue>());
            var plan = new MediaPlan(component.DataAccessor, false) { Name = "Spring", Schedule = cityFm, Network = new Network(1) { Name = "Radio" },
                Covenantee = new Covenantee { Name = "Acme" }, BeginDate = day, EndDate = day };
            plan.TariffScales = new Dictionary<int, TariffScale> { { cityFm.Id, scale } };
            var spot = new Phonogram(component) { Id = 7, PlanNumber = 1, Type = show, MediaPlan = plan };
            var nine = new GridBlock(1) { Hour = 9, Date = day, Duration = 5 * 60 * 1000 };
            var item = new ReferenceSet<Phonogram>.ReferenceItem(spot, 11, null, null, 1);
            item.AddParam(cityFm.Id, new PositionAttribute());
            nine.Phonograms.Add(item);
            var grid = new MediaGrid(component, plan.Network);
            grid.Blocks[day] = new GridBlockList(new List<GridBlock> { nine }, day);

            // The report's constructor reads the plan from the server and the locale from Windows: its fields are set as Init sets them.
            var report = (MediaPlanReport)FormatterServices.GetUninitializedObject(typeof(MediaPlanReport));
            var tariffication = new Tariffication(component) { MediaPlan = plan, Schedule = cityFm };
            Set(report, "_component", component);
            Set(report, "_mediaplan", plan);
            Set(report, "_localCulture", CultureInfo.InvariantCulture);
            Set(report, "_tariffication", tariffication);
            var view = MediaGridView.Build(grid, plan, report, day, day);
            tariffication.MediaGridView = view;
            Set(report, "_mediaGridView", view);

            XmlDocument doc = report.GetTable()[string.Empty];

            XmlNode row = doc.SelectNodes("//*[local-name()='row']")[1];
            Assert.Equal(12.5m.ToString("0.000"), row.SelectSingleNode("*[local-name()='one-sec-cost']").InnerText);
            Assert.Equal(12.5m.ToString("0.000"), row.SelectSingleNode("*[local-name()='discount-one-sec-cost']").InnerText);
        }

        private static void Set(object owner, string field, object value)
        {
            owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }
    }
}
