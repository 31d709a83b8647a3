/*
 * Tracks selected cells in two layers. Committed rows are run-length arrays of bool, keyed by row,
 * and a pending rectangle is held as normalized corners. SelectRect toggles cells in the committed
 * layer. SetRectSelection replaces the pending rectangle, ApplyRectSelection toggles it into the
 * committed rows, and CancelRectSelection discards it. Queries combine both layers and list a cell
 * covered by both only once.
 */
using System;
using System.Collections.Generic;

namespace storm.controls.planningGrid {

    public class GridSelection : IGridSelection {

        const int maxSize = int.MaxValue - 1;

        /// <summary>
        /// The SortedList keeps row keys ascending, so Cells lists rows in order.
        /// </summary>
        private readonly SortedList<int, RleArray<bool>> hasSelection = new SortedList<int, RleArray<bool>>();

        public GridSelection() {
        }

        /// <summary>
        /// The corners are normalized first. Cells in a row already stored are flipped, so
        /// selecting an area twice deselects it; a row not yet stored is filled with true across
        /// the columns. Example: row 3 has columns 2..4 selected, and SelectRect((3,3),(3,5))
        /// leaves columns 2 and 5 selected. Normalized corners that are both negative make the
        /// CellLocation constructor throw.
        /// </summary>
        public void SelectRect(CellLocation first, CellLocation second) {
            CellLocation min = new CellLocation(Math.Min(first.Row, second.Row), Math.Min(first.Column, second.Column));
            CellLocation max = new CellLocation(Math.Max(first.Row, second.Row), Math.Max(first.Column, second.Column));
            for (int row = min.Row; row <= max.Row; ++row) {
                RleArray<bool> ar;
                if (hasSelection.ContainsKey(row)) {
                    ar = hasSelection[row];
                    // The end is max.Column + 1, so the range includes max.Column.
                    var rng = ListRange.Make(min.Column, max.Column + 1);
                    foreach (int colIndex in rng) { 
                        ar[colIndex] = !ar[colIndex];
                    }
                    // A row is dropped once its array is one plain run whose value is false.
                    if (ar.IsPlain() && !ar[0]) {
                        hasSelection.Remove(row);
                    }
                } else {
                    RleArray<bool> res = new RleArray<bool>(0, maxSize);
                    res.Fill(true, ListRange.Make(min.Column, max.Column + 1));
                    hasSelection.Add(row, res);
                }
            }
            this.OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Only the committed rows are cleared; a pending rectangle stays in place.
        /// </summary>
        public void Clear() {
            if (!this.HasSelection) {
                return;
            }
            this.hasSelection.Clear();
            this.OnChanged(EventArgs.Empty);
        }

        public bool HasSelection {
            get {
                // Rows are removed by the check in SelectRect once empty, or by Clear, so a stored
                // row contains selected cells.
                return this.HasRectSelection || this.hasSelection.Count > 0;
            }
        }

        /// <summary>
        /// The top-left corner of the pending rectangle, or Empty when there is none.
        /// SetRectSelection stores the minimums here and the maximums in second.
        /// </summary>
        CellLocation first = CellLocation.Empty;

        CellLocation second = CellLocation.Empty;

        public bool HasRectSelection {
            get {
                return this.first != CellLocation.Empty || this.second != CellLocation.Empty;
            }
        }

        /// <summary>
        /// Works only because SetRectSelection stores normalized corners.
        /// </summary>
        private bool IsInRectSelection(CellLocation loc) {
            if (!this.HasRectSelection) {
                return false;
            }
            return loc.Column >= this.first.Column && loc.Column <= this.second.Column
                && loc.Row >= this.first.Row && loc.Row <= this.second.Row;
        }

        /// <summary>
        /// Committed cells outside the rectangle come first, then every rectangle cell row by row.
        /// A committed cell inside the rectangle is yielded once, in the rectangle pass.
        /// </summary>
        public IEnumerable<CellLocation> Cells {
            get {
                foreach (CellLocation loc in this.CellsPrivate) {
                    if (!this.IsInRectSelection(loc)) {
                        yield return loc;
                    }
                }
                if (this.HasRectSelection) {
                    for (int row = this.first.Row; row <= this.second.Row; ++row) {
                        for (int column = this.first.Column; column <= this.second.Column; ++column) {
                            yield return new CellLocation(row, column);
                        }
                    }
                }
            }
        }

        private IEnumerable<CellLocation> CellsPrivate {
            get {
                foreach (int key in this.hasSelection.Keys) {
                    // Yields the column of each true entry in the row's array.
                    foreach (int indexInRow in this.hasSelection[key].IndicesOf(true)) {
                        yield return new CellLocation(key, indexInRow);
                    }
                }
            }
        }

        public bool HasCell(CellLocation loc) {
            return (this.HasCellPrivate(loc) || this.IsInRectSelection(loc));
        }

        private bool HasCellPrivate(CellLocation loc) {
            // ContainsKey is checked first, so a row that is not stored returns false instead of
            // throwing KeyNotFoundException.
            return this.hasSelection.ContainsKey(loc.Row) && this.hasSelection[loc.Row][loc.Column];
        }

        public event EventHandler Changed;

        protected virtual void OnChanged(EventArgs e) {
            if (this.Changed != null) {
                this.Changed(this, e);
            }
        }

        /// <summary>
        /// Clears the pending rectangle, then commits it by toggling it into the stored rows. The
        /// Changed event is raised by SelectRect.
        /// </summary>
        public void ApplyRectSelection() {
            if (this.HasRectSelection) {
                CellLocation rectFirst = this.first;
                CellLocation rectSecond = this.second;
                // The corners are cleared before SelectRect, so handlers of the Changed event it
                // raises already see no pending rectangle.
                this.first = CellLocation.Empty;
                this.second = CellLocation.Empty;
                this.SelectRect(rectFirst, rectSecond);
            }
        }

        public void CancelRectSelection() {
            // Changed is raised only when a rectangle was actually pending.
            if (!this.HasRectSelection) {
                return;
            }
            this.first = CellLocation.Empty;
            this.second = CellLocation.Empty;
            this.OnChanged(EventArgs.Empty);
        }

        public void SetRectSelection(CellLocation first, CellLocation second) {
            // Compares the raw arguments with the stored normalized corners. A call that names the
            // same rectangle with the corners in reverse order does not return early, and raises
            // Changed again.
            if (this.first == first && this.second == second) {
                return;
            }
            this.first = new CellLocation(Math.Min(first.Row, second.Row), Math.Min(first.Column, second.Column));
            this.second = new CellLocation(Math.Max(first.Row, second.Row), Math.Max(first.Column, second.Column));
            this.OnChanged(EventArgs.Empty);
        }

    }

}
