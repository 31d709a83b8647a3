/*
 * Declares the minimal contract for report models: a readable and writable name.
 */
namespace ReportService.Interfaces
{
   public interface IReportModel
    {
        string Name { get; set; }
    }
}
