/*
 * Gives the planning grid its media plan data: blocks per cell, row and column summaries, the
 * plan's begin and end, its rows, and visibility. It also covers drag-and-drop, adding and
 * removing trailers, and batching edits. GetIDOfCell and GetLocationByID map cells to identifiers
 * and back. Changed and BlockChanged report updates, the latter carrying MediaBlockEventArgs.
 */
using System;
using System.Collections.Generic;

namespace storm.controls.planningGrid
{
    #region Delegates

    public delegate void MediaBlockEventHandler(object sender, MediaBlockEventArgs e);

    #endregion

    #region IMediaPlanSource
    public interface IMediaPlanSource
    {
        event EventHandler Changed;
        event MediaBlockEventHandler BlockChanged;

        MediaBlockInfo GetMediaBlock(int row, int column);
        string GetColumnSummary(int column);
        DateTime Begin { get; }
        DateTime End { get; }
        IList<MediaPlanRow> Rows { get; }
        bool IsDragSource(int row, int column);
        /// <summary>
        /// CanDrop and DoDragAndDrop take the same source and target row and column pairs as
        /// ICellSource's drag methods.
        /// </summary>
        bool CanDrop(int fromRow, int fromColumn, int toRow, int toColumn);
        void DoDragAndDrop(int fromRow, int fromColumn, int toRow, int toColumn);
        void AddTrailer(int row, int column, int index);
        void RemoveTrailers(int row, int column);
        bool ColumnVisible(int column);
        bool RowVisible(int row);
        MediaPlanRowSummary GetRowSummary(int row);
        object GetIDOfCell(CellLocation location);
        CellLocation GetLocationByID(object id);
        void BeginBatchModifications();
        void EndBatchModifications();
        string GetRightBottomText(int column);
    }
    #endregion
}
