using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Reports
{
    /// <summary>
    /// The parameters of the period reports (orders, places, playlist, custom): the user picks a period,
    /// and the report's data are the media plans whose spots stand in it.
    /// </summary>
    public class ExtendedReport : SimpleDialog, IDialogReportParams
    {
        private readonly IMediaPlannerComponent component;
        private readonly ReportTypes reportType;
        private readonly DateTimePicker begin = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly DateTimePicker end = new DateTimePicker { Format = DateTimePickerFormat.Short };

        public ExtendedReport(IMediaPlannerComponent component, ReportTypes reportType)
        {
            this.component = component;
            this.reportType = reportType;
            Text = reportType.ToString();
            begin.Value = DateTime.Today;
            end.Value = DateTime.Today.AddDays(7);
            AddField("From:", begin);
            AddField("To:", end);
        }

        public bool IsDevided { get { return false; } }

        public string ReportName
        {
            get { return string.Format("{0}_{1:yyyy-MM-dd}_{2:yyyy-MM-dd}", Text, begin.Value, end.Value); }
        }

        public void UpdateWindowParams(Report report) { }

        public string GetValue(string key)
        {
            switch (key)
            {
                case "begin_date":
                    return begin.Value.Date.ToString("d", CultureInfo.CurrentCulture);
                case "end_date":
                    return end.Value.Date.ToString("d", CultureInfo.CurrentCulture);
                default:
                    return null;
            }
        }

        /// <summary>One table: an item per media plan with spots in the period.</summary>
        public Dictionary<string, XmlDocument> GetTable()
        {
            var doc = new XmlDocument();
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "tractt:tract-data", ReportHelper.Urn);
            doc.AppendChild(root);
            XmlNode data = doc.CreateNode(XmlNodeType.Element, "tractt:report-data", ReportHelper.Urn);
            root.AppendChild(data);
            foreach (MediaPlan plan in component.DataAccessor.GetMediaPlansBySpotPositionsRange(begin.Value.Date, end.Value.Date, true))
            {
                XmlNode item = doc.CreateNode(XmlNodeType.Element, "item", ReportHelper.Urn);
                item.AppendChild(ReportHelper.CreateColumn(doc, "name", plan.Name));
                item.AppendChild(ReportHelper.CreateColumn(doc, "covenantee", plan.Covenantee != null ? plan.Covenantee.Name : string.Empty));
                item.AppendChild(ReportHelper.CreateColumn(doc, "begin", plan.BeginDate.ToShortDateString()));
                item.AppendChild(ReportHelper.CreateColumn(doc, "end", plan.EndDate.ToShortDateString()));
                item.AppendChild(ReportHelper.CreateColumn(doc, "status", MediaPlannerUtils.MediaPlanStatusToString(plan.Status)));
                item.AppendChild(ReportHelper.CreateColumn(doc, "cost", (plan.Cost ?? 0).ToString("N2")));
                data.AppendChild(item);
            }
            return new Dictionary<string, XmlDocument> { { reportType.ToString(), doc } };
        }
    }
}
