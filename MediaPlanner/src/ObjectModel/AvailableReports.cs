using System;
using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The report templates the planner makes, one per report type; each call gives new objects.
    /// </summary>
    public static class AvailableReports
    {
        public static List<ReportTemplate> GetReports()
        {
            var reports = new List<ReportTemplate>();
            foreach (ReportTypes type in Enum.GetValues(typeof(ReportTypes)))
                if (type != ReportTypes.CustomReport)
                    reports.Add(GetReportByType(type));
            return reports;
        }

        /// <summary>A custom report gets its name from its row.</summary>
        public static ReportTemplate GetReportByType(ReportTypes type)
        {
            return new ReportTemplate(type == ReportTypes.CustomReport ? null : type.ToString(), type);
        }
    }
}
