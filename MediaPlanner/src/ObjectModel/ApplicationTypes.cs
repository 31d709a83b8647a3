namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The programs a report can be opened in; the report is written in their format (xls, doc, html).
    /// </summary>
    public enum ApplicationTypes
    {
        excel = 0,
        word = 1,
        iexplorer = 2
    }
}
