/*
 * Event data that carries a row and a column index, fixed by the constructor.
 */
namespace storm.controls.planningGrid {
    
    using System;

    public class CellEventArgs : EventArgs {

        public readonly int Row;

        public readonly int Column;

        public CellEventArgs(int row, int column) {
            this.Row = row;
            this.Column = column;
        }
    }

}
