namespace MediaPlanner.Reports
{
    /// <summary>
    /// The parameters of a report: its template and what it is made for.
    /// </summary>
    public interface IReportParams
    {
    }
}
