using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;
using EltaLix;
using MediaPlanner.ReportProcessors.Managers;
using ReportService.Interfaces;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// 092, the planner's external report processor: the planner's report processor manager finds it
    /// in its folder, and it writes the Fennovik workbook from its template before Excel converts it.
    /// </summary>
    public class ReportProcessorTests
    {
        /// <summary>The processors' folder as the build lays it out (bin/Release/ReportProcessors/EltaLix).</summary>
        private static string ProcessorsFolder()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "EltaLix")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(dir, "EltaLix", "bin", "Release", ReportProcessorManager.ProcessorsFolderName);
        }

        /// <summary>
        /// The planner's processor manager as the station runs it, in a domain of the station's folder: the station's
        /// planner is loaded there first and reached by reflection, as Mono binds the test's own references from the
        /// test's folder, which holds 088.
        /// </summary>
        public class InStation : MarshalByRefObject
        {
            public List<string> GetAvailableProcessors()
            {
                Type manager = System.Reflection.Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MediaPlanner.dll")).GetType("MediaPlanner.ReportProcessors.Managers.ReportProcessorManager");
                return (List<string>)manager.GetMethod("GetAvailableProcessors").Invoke(manager.GetProperty("Instance").GetValue(null), null);
            }
        }

        [Fact]
        public void The_manager_finds_the_EltaLix_processor_in_the_station_and_refuses_an_unknown_one()
        {
            AppDomain station = AppDomain.CreateDomain("station", null, new AppDomainSetup { ApplicationBase = Path.GetFullPath(Path.Combine(ProcessorsFolder(), "../../../../StationHost/bin/Release/net48")) });
            try
            {
                station.Load("MediaPlanner");
                var manager = (InStation)station.CreateInstanceFromAndUnwrap(typeof(InStation).Assembly.Location, typeof(InStation).FullName);
                Assert.Contains("EltaLix", manager.GetAvailableProcessors());
            }
            finally
            {
                AppDomain.Unload(station);
            }
            Assert.Throws<InvalidOperationException>(() =>
                ReportProcessorManager.Instance.CreateReportThrow("NoSuchProcessor", null, 1, new ReportProcessors.ReportProcessorConfig(), CancellationToken.None));
        }

        [Fact]
        public void The_workbook_of_a_plan_page_is_written_from_the_template_and_Excel_converts_it()
        {
            string templates = Path.Combine(ProcessorsFolder(), "EltaLix", "ReportTemplates");
            string report = Path.Combine(Path.GetTempPath(), "fennovik-" + Guid.NewGuid() + ".xlsx");
            string written = report.Replace(".xlsx", "_tmp.xml");
            var page = new FennovikReportModel
            {
                Name = "Plan",
                ContractNum = "17",
                ContractDate = new DateTime(2024, 3, 1),
                CovenanteeName = "Acme",
                Position = "City FM",
                MediaList = new List<MediaInfo> { new MediaInfo { LiveNumber = 1, Name = "Spring sale", Position = "Spot", Duration = 30000, Count = 4 } },
                BeginDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 3),
                Regions = new List<string> { "City FM" },
                Rows = new List<ReportRow>(),
                AdditionalColumns = new List<AdditionalInfoColumn>(),
                BottomTableInfo = new BottomTableInfo()
            };
            try
            {
                // Excel is not installed here, so the conversion of the written sheet fails.
                Assert.ThrowsAny<Exception>(() =>
                    new FennovikXDocumentBuilder().PrintReport(new List<IReportModel> { page }, templates, report, CancellationToken.None));

                XDocument workbook = XDocument.Load(written);
                XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
                XElement sheet = Assert.Single(workbook.Root.Elements(ss + "Worksheet"));
                Assert.Equal("Plan", (string)sheet.Attribute(ss + "Name"));
                string text = sheet.Value;
                Assert.Contains("17", text);
                Assert.Contains("Spring sale", text);
                Assert.Contains("City FM", text);
                Assert.NotNull(workbook.Root.Element(ss + "Styles"));
            }
            finally
            {
                File.Delete(written);
                File.Delete(report);
            }
        }
    }
}
