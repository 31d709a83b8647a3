namespace MediaPlanner.ReportProcessors
{
    /// <summary>
    /// How a report is made: from its XSLT template (the standard way), or by an external report processor.
    /// </summary>
    public enum ReportProcessorType
    {
        Standart = 0,
        External = 1
    }
}
