/*
 * Selects one row of a WinForms grid: SelectRow ignores an index outside 0 to RowCount - 1;
 * otherwise it clears the current selection and sets that row's Selected to select.
 */
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.Objects
{
    public class DataGridViewHelper
    {
        private DataGridViewHelper()
        { }

        public static void SelectRow(DataGridView gridView, int rowIndex, bool select = true)
        {
            if (rowIndex < 0 || rowIndex >= gridView.RowCount)
            {
                return;
            }

            gridView.ClearSelection();
            gridView.Rows[rowIndex].Selected = select;
        }
    }
}
