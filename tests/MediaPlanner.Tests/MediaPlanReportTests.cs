using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

        /// <summary>The planner the report runs in, as far as the transform uses it (its settings).</summary>
        private class Planner : IMediaPlannerComponent
        {
            public MediaPlanner.DataAccess.MediaPlanDBAccessor DataAccessor { get { return null; } }
            public MediaPlannerComponentSettings Settings { get; set; }
            public ExternalEngine CallbackTable { get { return null; } }
            public ExternalSettings SettingsNode { get { return null; } }
            public List<SpotShowType> SpotShowTypes { get; set; }
            public bool CheckPermissions { get { return true; } }
            public void SendAlert(string message) { }
            public void SendMessage(int importance, string message) { }
            public void WriteLog(string log, MediaPlanner.Utilities.Actions action) { }
            public bool CheckPermission(Solrovan.Sys.RIGHTS permission, bool silent = true) { return true; }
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
    }
}
