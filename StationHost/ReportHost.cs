using System;
using System.Text;
using Solrovan.Plugins.ScheduledTasks;
using SolrovanEngine;

namespace StationHost
{
    /// <summary>
    /// The station hands the automated report task (054) its report generator, the engine's: the
    /// filter and template names, and the report of the task's days, in its encoding, at its path
    /// mask.
    /// </summary>
    static class ReportHost
    {
        public static void Join(EngineReports reports)
        {
            Solrovan.Plugins.ScheduledTasks.AutomatedReport.GetFilterNames = reports.FilterNames;
            Solrovan.Plugins.ScheduledTasks.AutomatedReport.GetTemplateNames = reports.TemplateNames;
            Solrovan.Plugins.ScheduledTasks.AutomatedReport.GenerateReport = args =>
            {
                // The shift counts days back from today; the report covers the days from there on.
                DateTime from = DateTime.Today.AddDays(-args.ReportTimeShift);
                reports.Generate(args.SourceDirectories, from, from.AddDays(args.ReportTimeLength), args.ReportTemplate,
                    EncodingOf(args.ReportEncoding), AutomatedReportArgs.FormatPathMask(args.PathMask));
            };
        }

        static Encoding EncodingOf(AutomatedReportArgs.ReportEncodings encoding)
        {
            switch (encoding)
            {
                case AutomatedReportArgs.ReportEncodings.Utf8: return new UTF8Encoding(false);
                case AutomatedReportArgs.ReportEncodings.Utf8Bom: return new UTF8Encoding(true);
                case AutomatedReportArgs.ReportEncodings.Utf16: return new UnicodeEncoding(false, false);
                case AutomatedReportArgs.ReportEncodings.Utf16Bom: return new UnicodeEncoding(false, true);
                case AutomatedReportArgs.ReportEncodings.Windows1251: return Encoding.GetEncoding(1251);
                case AutomatedReportArgs.ReportEncodings.Windows1252: return Encoding.GetEncoding(1252);
                default: return Encoding.Default;
            }
        }
    }
}
