using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Xml.Linq;
using Solrovan.Report;
using Xunit;

namespace SolrovanControls.Tests
{
    public class ReportTests
    {
        [Fact]
        public void RDLCReportGen_WritesTheReportDefinition_WithItsTableOfShownColumns()
        {
            var data = new ReportData
            {
                PageBounds = new Rectangle(0, 0, 800, 1100),
                PageMargins = new Margins(40, 40, 40, 40),
                Header = new DesignData(),
                Footer = new DesignData(),
            };
            data.Header.Labels.Add(new LevelMapLabel(60, 50, "Air log", new Font("Arial", 12), Color.Black));
            data.Footer.Labels.Add(new LevelMapLabel(60, 1020, "=Parameters!Station.Value", new Font("Arial", 8), Color.Gray));
            data.TableColumns.Add(new ReportDataColumn("Title", "String") { Width = 6 });
            data.TableColumns.Add(new ReportDataColumn("Duration", "TimeSpan") { Width = 2 });
            data.TableColumns.Add(new ReportDataColumn("Internal", "Int32") { ViewInReport = false });
            data.TableParams.Add(new ReportDataParam("Station", "String"));
            DataTable parms = data.GetParamsEmptyTable();
            parms.Rows.Add("Radio 1");

            XDocument rdl = XDocument.Parse(new RDLCReportGen("AirLog", parms, data).GetRdlcString());

            XNamespace ns = rdl.Root.Name.Namespace;
            XElement table = rdl.Descendants(ns + "Table").Single();
            Assert.Equal(2, table.Descendants(ns + "TableColumn").Count());
            Assert.Equal("8.00cm", table.Element(ns + "Width").Value);
            Assert.Equal(new[] { "Title", "Duration" }, rdl.Descendants(ns + "Field").Select(f => (string)f.Attribute("Name")));
            Assert.Equal(new[] { "=Fields!Title.Value", "=Fields!Duration.Value" },
                table.Element(ns + "Details").Descendants(ns + "Value").Select(v => v.Value));
            Assert.Equal("Station", (string)rdl.Descendants(ns + "ReportParameter").Single().Attribute("Name"));
            Assert.Contains("Air log", rdl.Descendants(ns + "PageHeader").Descendants(ns + "Value").Select(v => v.Value));
            Assert.Contains("=Parameters!Station.Value", rdl.Descendants(ns + "PageFooter").Descendants(ns + "Value").Select(v => v.Value));
        }

        [Fact]
        public void RDLCReportGen_TypesItsParameters_WithTheReportDataTypes()
        {
            var data = new ReportData
            {
                PageBounds = new Rectangle(0, 0, 800, 1100),
                PageMargins = new Margins(40, 40, 40, 40),
                Header = new DesignData(),
                Footer = new DesignData(),
            };
            data.TableColumns.Add(new ReportDataColumn("Title", "String") { Width = 6 });
            data.TableParams.Add(new ReportDataParam("Station", "String"));
            data.TableParams.Add(new ReportDataParam("Spots", "Int32"));
            data.TableParams.Add(new ReportDataParam("Share", "Double"));
            DataTable parms = data.GetParamsEmptyTable();
            parms.Rows.Add("Radio 1", 12, 0.5);

            XDocument rdl = XDocument.Parse(new RDLCReportGen("AirLog", parms, data).GetRdlcString());

            XNamespace ns = rdl.Root.Name.Namespace;
            Assert.Equal(new[] { "String", "Integer", "Float" },
                rdl.Descendants(ns + "ReportParameter").Select(p => (string)p.Element(ns + "DataType")));
        }
    }
}
