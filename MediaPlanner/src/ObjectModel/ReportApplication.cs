using MediaPlanner.ReportProcessors;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// One program a report template can be opened in, with the template's XML and XSLT for it
    /// (or the external processor that makes it) as mp_reports keeps them.
    /// </summary>
    public class ReportApplication
    {
        public ReportApplication(ApplicationTypes applicationType, string applicationName, string exeApplication)
        {
            ApplicationType = applicationType;
            ApplicationName = applicationName;
            ExeApplication = exeApplication;
            XmlTemplate = string.Empty;
            XsltTemplate = string.Empty;
        }

        public int Id { get; set; }

        public ApplicationTypes ApplicationType { get; private set; }

        public string ApplicationName { get; private set; }

        /// <summary>The program started with the report file.</summary>
        public string ExeApplication { get; set; }

        public bool IsActive { get; set; }

        public string XmlTemplate { get; set; }

        public string XsltTemplate { get; set; }

        public string ExternalReportProcessor { get; set; }

        public ReportProcessorType ProcessorType { get; set; }
    }
}
