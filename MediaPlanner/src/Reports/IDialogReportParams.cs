using System.Windows.Forms;

namespace MediaPlanner.Reports
{
    /// <summary>
    /// A dialog that asks the user for a report's parameters.
    /// </summary>
    public interface IDialogReportParams : IReportParams
    {
        DialogResult ShowDialog();
    }
}
