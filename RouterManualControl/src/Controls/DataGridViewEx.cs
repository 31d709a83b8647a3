/*
 * Grid that opens a DataGridViewColumnSelector when the user right-clicks a column header or the
 * top-left header cell, instead of passing that click to the base grid.
 */
using System.Windows.Forms;

namespace RouterManualControl.Controls
{
    /// <summary>
    /// Extends the DataGridView and enables the user to show/hide columns by right clicking on the column header.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        public DataGridViewEx()
            : base()
        {
            this.headerContextMenu = new DataGridViewColumnSelector();
        }

        /// <summary>
        /// A right-button press on a header returns early, so the base grid never sees it.
        /// </summary>
        protected override  void  OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                HitTestInfo hit = this.HitTest(e.X, e.Y);

                if (hit.Type == DataGridViewHitTestType.ColumnHeader || hit.Type == DataGridViewHitTestType.TopLeftHeader)
                {
                    return;
                }
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Shows the menu at the pointer when the right button is released; passing this grid to
        /// Show makes it the menu's source control, which the selector reads to build its items.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                HitTestInfo hit = this.HitTest(e.X, e.Y);

                if (hit.Type == DataGridViewHitTestType.ColumnHeader || hit.Type == DataGridViewHitTestType.TopLeftHeader)
                {
                    this.headerContextMenu.Show(this, e.X, e.Y);
                    return;
                }
                else
                {
                    base.OnMouseUp(e);
                }
            }
            else
            {
                base.OnMouseUp(e);
            }
        }

        DataGridViewColumnSelector headerContextMenu;
    }
}
