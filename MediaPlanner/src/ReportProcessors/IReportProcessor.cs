using System.Threading;

namespace MediaPlanner.ReportProcessors
{
    /// <summary>
    /// An external report processor: makes the report of a media plan into config.ReportFilePath
    /// and returns the path of the report it made.
    /// </summary>
    public interface IReportProcessor
    {
        string CreateReport(IMediaPlannerComponent component, int mediaplan_id, ReportProcessorConfig config, CancellationToken token);
    }
}
