/*
 * Declares the contract for writing a list of report models to a save path, using templates from a
 * folder and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;


namespace ReportService.Interfaces
{
    public interface IReportBuilder
    {
        void PrintReport(List<IReportModel> model, string template_folder, string report_save_path, CancellationToken token);
    }
}
