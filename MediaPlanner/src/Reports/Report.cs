/*
 * Holds an XML template, an XSLT template and a parameter source for one report. GenerateXml
 * gathers the fields the XSLT declares and fills each one from the parameter source.
 */
using System.Collections.Generic;
using System.Xml;
using MediaPlanner.DataAccess;

namespace MediaPlanner.Reports
{
    public class Report
    {
        private XmlDocument xmlTemplate;

        public XmlDocument XMLTemplate
        {
            get { return xmlTemplate; }
            set { xmlTemplate = value; }
        }
        private XmlDocument xsltTemplate;

        public XmlDocument XSLTTemplate
        {
            get { return xsltTemplate; }
            set { xsltTemplate = value; }
        }
        private IReportParams paramDataSource;

        public IReportParams ParamDataSource
        {
            get { return paramDataSource; }
            set { paramDataSource = value; }
        }

        public string ReportName
        {
            get { return reportName; }
        }

        public Report() { }
        private string reportName = string.Empty;
        public Report(XmlDocument xmlT, XmlDocument xsltT, IReportParams paramSource, string reportName)
        {
            xmlTemplate = xmlT;
            xsltTemplate = xsltT;
            paramDataSource = paramSource;
            this.reportName = reportName;
        }

        /// <summary>
        /// Needs xsltTemplate and paramDataSource set, which only the four-argument constructor
        /// does. Each tractt:field found in the XSLT is looked up by key; only a null result asks
        /// the user, with a prompt of the key, " - " and the field's value, while an empty string
        /// is used as it is. The values, the XML template and the source's table are then merged by
        /// ReportHelper.Combine.
        /// </summary>
        public Dictionary<string, XmlDocument> GenerateXml(MediaPlanDBAccessor dataAccessor)
        {
            XmlDocument xsltConfiguration = xsltTemplate;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> parameterValues = new Dictionary<string, string>();
            ReportHelper.GetVars(xsltConfiguration.ChildNodes, "tractt:field", ref parameters);
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                string temp = paramDataSource.GetValue(pair.Key);
                if (temp == null)
                    parameterValues[pair.Key] = ReportHelper.GetByUser(pair.Key + " - " + pair.Value);
                else parameterValues[pair.Key] = temp;
            }
            return ReportHelper.Combine(parameterValues, xmlTemplate, paramDataSource.GetTable());
        }

    }
}
