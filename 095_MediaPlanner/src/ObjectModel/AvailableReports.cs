using System.Collections.Generic;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner.ObjectModel
{
    public class AvailableReports
    {
        private AvailableReports()
        {
        }

        /// <summary>
        /// A fresh list is built on each call, so callers may change it freely. CustomReport has an
        /// empty title, which its consumers must supply.
        /// </summary>
        public static List<ReportTemplate> GetReports()
        {
            var reports = new[]
                              {
                new ReportTemplate(Resources.Str_Report_MediaPlanAirCertificate, ReportTypes.AirCertificate),
                new ReportTemplate(Resources.Str_Report_RequestOnAccount, ReportTypes.RequestOnAccount),
                new ReportTemplate(Resources.Str_Report_CovenanteeBalance, ReportTypes.CovenanteeBalance),
                new ReportTemplate(Resources.Str_Report_Technical, ReportTypes.Technical),
                new ReportTemplate(Resources.Str_Report_MediaPlan, ReportTypes.MediaPlan),
                new ReportTemplate(Resources.Str_Report_Schedule, ReportTypes.Schedule),
                new ReportTemplate(Resources.Str_Report_OrdersForPeriod, ReportTypes.OrdersForPeriod),
                new ReportTemplate(Resources.Str_Report_PlaylistForPeriod, ReportTypes.PlaylistForPeriod),
                new ReportTemplate(Resources.Str_Report_PlaceForPeriod, ReportTypes.PlaceForPeriod),
                new ReportTemplate(string.Empty, ReportTypes.CustomReport),
              };

            return new List<ReportTemplate>(reports);
        }

        public static ReportTemplate GetReportByType(ReportTypes type)
        {
            List<ReportTemplate> reports = GetReports();
            // Returns null when no template has the given type.
            return reports.Find(template => template.ReportType == type);
        }
    }
}
