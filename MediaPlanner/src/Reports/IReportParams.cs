using System.Collections.Generic;
using System.Xml;

namespace MediaPlanner.Reports
{
    /// <summary>
    /// The parameters of a report: its name, the values of its template's parameters, its data
    /// tables, and whether it is split into several files.
    /// </summary>
    public interface IReportParams
    {
        bool IsDevided { get; }

        string ReportName { get; }

        string GetValue(string key);

        Dictionary<string, XmlDocument> GetTable();

        void UpdateWindowParams(Report report);
    }
}
