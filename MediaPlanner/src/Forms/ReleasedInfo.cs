/*
 * Shows a dialog listing a spot's schedule and release dates, and lets the user fill an empty
 * release date by dragging a date from another row. The grid is bound to the caller's list, so
 * drops change those items directly. OnMouseDown records the source row and column, OnMouseMove
 * starts the drag, OnDragEnter (also wired to DragOver) decides whether the cell under the cursor
 * may accept it, and OnDragDrop writes the date. OnCellFormatting colours rows and locks the
 * release checkbox from each item's state. The shared DragInfo and ColumnFromDrag fields are reset
 * after every drag and on mouse-up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MediaPlanner.Properties;

namespace MediaPlanner.Forms
{
    public partial class ReleasedInfo : Form
    {
        public ReleasedInfo(string spotName, List<ReleasedForm.DateReleased> releasedList)
        {
            InitializeComponent();
            // Appends the spot name to the label's resource text instead of replacing it.
            SpotName.Text += string.Format(" {0}", spotName);
            // Columns pick their values from the items through their DataPropertyName, so edits to
            // the items show after a repaint.
            infoGridView.DataSource = releasedList;
            infoGridView.AllowDrop = true;
        }

        /// <summary>
        /// Values equal grid column indexes: 0 is the position column, 1 schedule date, 2 release
        /// date, 3 the release checkbox, so a hit-test column index casts straight to this enum.
        /// </summary>
        enum ColumnType
        {
            None = 0,
            DateSchedule = 1,
            DateRelease = 2,
            IsRelease = 3
        }

        ReleasedForm.DateReleased DragInfo;
        ColumnType ColumnFromDrag;

        /// <summary>
        /// Runs for every cell painted, so all cells of a row get the same colour.
        /// </summary>
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0) return;
                var releasedInfo = (DataGridView)sender;
                var info = (ReleasedForm.DateReleased)releasedInfo.Rows[e.RowIndex].DataBoundItem;
                if (info == null) return;
                // A null MarkAsRelease counts as not marked.
                var markPreview = info.MarkAsRelease != null && info.MarkAsRelease.Value;
                // The release checkbox is locked while either date is missing or the row is
                // already marked.
                var isReadOnly = info.ScheduleDate == null || info.ReleasedDate == null || markPreview;
                releasedInfo.Rows[e.RowIndex].Cells[ReleasedInfo.ColumnType.IsRelease.ToString()].ReadOnly = isReadOnly;
                // Later assignments win: a missing schedule date (yellow) overrides a missing
                // release date (orange), which overrides the green of a marked row.
                if (markPreview) e.CellStyle.BackColor = Color.LightGreen;
                if (info.ReleasedDate == null) e.CellStyle.BackColor = Color.FromArgb(254, 140, 86);
                if (info.ScheduleDate == null) e.CellStyle.BackColor = Color.FromArgb(253, 222, 115);
            }
            catch (Exception) { }
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            var localPoint = infoGridView.PointToClient(new Point(e.X, e.Y));
            var hit = infoGridView.HitTest(localPoint.X, localPoint.Y);
            // The item comes from the drag payload by type, so drags carrying anything else stop
            // here.
            var dragInfo = (ReleasedForm.DateReleased)e.Data.GetData(typeof (ReleasedForm.DateReleased));
            if (dragInfo == null) return;
            var toBeChanged = (ReleasedForm.DateReleased)infoGridView.Rows[hit.RowIndex].DataBoundItem;
            if (toBeChanged == null) return;
            // Only the release-date column takes drops; any other destination changes nothing but
            // still repaints.
            var destination = (ColumnType)hit.ColumnIndex;            switch (destination)
            {
                case ColumnType.DateRelease:
                    if (toBeChanged.ReleasedDate == null)
                    {
                        // Dragging from the schedule column copies that date; dragging from the
                        // release column moves it, clearing the source row's release date and
                        // release flag; any other source column yields null.
                        toBeChanged.ReleasedDate = GetDragAndDropDate(ColumnFromDrag, dragInfo);
                        if (ColumnFromDrag == ColumnType.DateRelease)
                        {
                            dragInfo.ReleasedDate = null;
                            dragInfo.IsRelease = false;
                        }
                        // For example, a schedule date dropped onto a row with no release date
                        // gives that row the date and sets its release flag to true.
                        toBeChanged.IsRelease = toBeChanged.ReleasedDate != null;
                    }
                    break;
            }
            // Repaint so OnCellFormatting recolours the changed rows.
            infoGridView.Invalidate();
        }

        private DateTime? GetDragAndDropDate(ColumnType dragColumn, ReleasedForm.DateReleased item)
        {
            switch (dragColumn)
            {
                case ColumnType.DateSchedule:
                    return item.ScheduleDate;
                case ColumnType.DateRelease:
                    return item.ReleasedDate;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Effect starts at None and becomes Move only when every check passes; because DragOver
        /// also calls this, the answer is re-checked as the cursor moves.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            var localPoint = infoGridView.PointToClient(new Point(e.X, e.Y));
            var hit = infoGridView.HitTest(localPoint.X, localPoint.Y);
            if (hit.Type != DataGridViewHitTestType.Cell &&
                hit.Type != DataGridViewHitTestType.RowHeader &&
                hit.Type != DataGridViewHitTestType.None)
                return;
            // Target must be column 0, 1 or 2, and the source column must not be past the
            // release-date column.
            if (hit.ColumnIndex < 0 || hit.ColumnIndex > 2 || ColumnFromDrag > ColumnType.IsRelease - 1) return;
            var dragInfo = (ReleasedForm.DateReleased)e.Data.GetData(typeof (ReleasedForm.DateReleased));
            if (dragInfo == null) return;
            // Marked rows can be neither source nor target.
            if (dragInfo.MarkAsRelease != null && dragInfo.MarkAsRelease.Value) return;
            var toBeChanged = (ReleasedForm.DateReleased)infoGridView.Rows[hit.RowIndex].DataBoundItem;
            if (toBeChanged == null) return;
            if (toBeChanged.MarkAsRelease != null && toBeChanged.MarkAsRelease.Value) return;
            var destination = (ColumnType)hit.ColumnIndex;
            // A date may only go to the same or a later column, so a release date cannot be
            // dropped on a schedule date.
            if (ColumnFromDrag > destination) return;            switch (destination)
            {
                // Only empty date cells accept a drop.
                case ColumnType.DateSchedule:
                    if (toBeChanged.ScheduleDate != null) return;
                    break;
                case ColumnType.DateRelease:
                    if (toBeChanged.ReleasedDate != null) return;
                    break;
            }
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Captures the row and column under a left click on a cell or row header; the drag itself
        /// starts in OnMouseMove.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            var hit = infoGridView.HitTest(e.X, e.Y);
            if (hit.RowIndex < 0) return;
            if (hit.Type != DataGridViewHitTestType.RowHeader && hit.Type != DataGridViewHitTestType.Cell) return;
            ColumnFromDrag = (ColumnType) hit.ColumnIndex;
            DragInfo = (ReleasedForm.DateReleased)infoGridView.Rows[hit.RowIndex].DataBoundItem;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (DragInfo == null || e.Button != MouseButtons.Left) return;
            // DoDragDrop runs until the drop ends. The captured row is then cleared so that a
            // new move does not start another drag.
            infoGridView.DoDragDrop(DragInfo, DragDropEffects.Move);
            DragInfo = null;
            ColumnFromDrag = ColumnType.None;
        }

        /// <summary>
        /// Releasing the mouse without moving clears the capture so no drag starts later.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            DragInfo = null;
            ColumnFromDrag = ColumnType.None;
        }
    }
}
