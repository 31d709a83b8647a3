/*
 * Finds the operating-system process behind an Excel interop application: GetExcelProcess asks
 * user32 which process owns the application's window handle, then looks that process up by that
 * id.
 */
using ReportService.Interfaces;
using MediaPlanner.ObjectModel;
using Microsoft.Office.Interop.Excel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace EltaLix
{
    internal class FennovikReportBuilder : IReportBuilder
    {
        [DllImport("user32.dll")]
        static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);

        private Process GetExcelProcess(Microsoft.Office.Interop.Excel.Application excelApp)
        {
            int id;
            GetWindowThreadProcessId(excelApp.Hwnd, out id);
            return Process.GetProcessById(id);
        }
    }
}
