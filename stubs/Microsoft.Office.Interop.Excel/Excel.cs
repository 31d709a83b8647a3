// Stand-in for Microsoft.Office.Interop.Excel, the COM interop assembly of Microsoft Excel.
// Excel is an outside program that is not installed here and no package registry serves its interop
// assembly, so this holds only the members that Solrovan.Controls's plan export (PlanGrid/Excel/Export.cs,
// PlanData.ExportToExcel), 021's export to the announce composer and 092's media plan workbook call; as in the
// embedded interop types, the indexers of cells and sheets are dynamic. Creating the Application fails as it does on a machine without
// Excel, and the export then reports that Excel is not installed.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            // REGDB_E_CLASSNOTREG: the Excel application class is not registered on this machine.
            throw new COMException("Microsoft Excel is not installed on this computer.", unchecked((int)0x80040154));
        }

        public Workbooks Workbooks { get; private set; }
        public bool Visible { get; set; }
        public int SheetsInNewWorkbook { get; set; }
        public bool DisplayAlerts { get; set; }
        public Window ActiveWindow { get; private set; }
        public int Hwnd { get; private set; }
        public void Quit() { }
    }

    public interface Workbooks
    {
        Workbook Add(object Template);
        Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null,
            object CorruptLoad = null);
        void Close();
    }

    public interface Workbook
    {
        object ActiveSheet { get; }
        Sheets Sheets { get; }
        Sheets Worksheets { get; }
        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage,
            object TextVisualLayout, object Local);
        void Save();
        void Activate();
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    }

    public interface Sheets : System.Collections.IEnumerable
    {
        object Add(object Before, object After, object Count, object Type);
        dynamic this[object Index] { get; }
    }

    public interface Worksheet
    {
        string Name { get; set; }
        Application Application { get; }
        Range Cells { get; }
        Range Range { get; }
        Shapes Shapes { get; }
    }

    public interface Shapes
    {
        object AddPicture(string Filename, Microsoft.Office.Core.MsoTriState LinkToFile, Microsoft.Office.Core.MsoTriState SaveWithDocument,
            float Left, float Top, float Width, float Height);
    }

    public interface Range
    {
        dynamic this[object RowIndex, object ColumnIndex] { get; set; }
        Range EntireColumn { get; }
        Range EntireRow { get; }
        object ColumnWidth { get; set; }
        object RowHeight { get; set; }
        object HorizontalAlignment { get; set; }
        object VerticalAlignment { get; set; }
        object Value2 { get; set; }
        object NumberFormat { get; set; }
        object Style { get; set; }
        Borders Borders { get; }
        Font Font { get; }
        Interior Interior { get; }
        void Merge(object Across);
        object Select();
    }

    public interface Borders
    {
        Border this[XlBordersIndex Index] { get; }
        object LineStyle { get; set; }
        object Weight { get; set; }
    }

    public interface Border
    {
        object LineStyle { get; set; }
        object Weight { get; set; }
    }

    public interface Font
    {
        object Size { get; set; }
    }

    public interface Interior
    {
        object Color { get; set; }
    }

    public interface Window
    {
        int SplitRow { get; set; }
        int SplitColumn { get; set; }
        bool FreezePanes { get; set; }
    }

    public enum XlBordersIndex { xlDiagonalDown, xlEdgeLeft, xlEdgeTop, xlEdgeBottom, xlEdgeRight }
    public enum XlBorderWeight { xlHairline, xlThin, xlMedium, xlThick }
    public enum XlLineStyle { xlContinuous }
    public enum XlHAlign { xlHAlignLeft, xlHAlignCenter }
    public enum XlVAlign { xlVAlignCenter }
    public enum Constants { xlBoth }
    public enum XlWBATemplate { xlWBATWorksheet }
    public enum XlFileFormat { xlXMLSpreadsheet = 46, xlOpenXMLWorkbook = 51, xlExcel8 = 56 }
    public enum XlSaveConflictResolution { xlUserResolution = 1, xlLocalSessionChanges = 2, xlOtherSessionChanges = 3 }
    public enum XlSaveAsAccessMode { xlNoChange }
}
