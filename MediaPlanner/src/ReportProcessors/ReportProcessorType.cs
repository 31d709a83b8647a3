namespace MediaPlanner.ReportProcessors
{
    /// <summary>
    /// How a report is made: from its XSLT template (the standard way), or by an external report processor.
    /// </summary>
    public enum ReportProcessorType
    {
        Xslt = 0,
        External = 1
    }
}
