namespace MediaPlanner.Reports
{
    internal static class Consts
    {
        /// <summary>The namespace of the report data that the XSLT templates read.</summary>
        public const string ReportNamespace = "urn:www.tract.ru:solrovan2:report-template";
    }
}
