/*
 * An immutable row and column pair that is compared by value, with Empty (-1,-1) as the marker for
 * no cell.
 */
using System;

namespace storm.controls.planningGrid {

    public struct CellLocation {

        /// <summary>
        /// False while Empty is being built, so the constructor check lets that one negative pair
        /// through.
        /// </summary>
        private static bool emptyCreated = false;

        public static CellLocation Empty;

        public readonly int Row;

        public readonly int Column;

        static CellLocation() {
            emptyCreated = false;
            Empty = new CellLocation(-1, -1);
            emptyCreated = true;
        }

        /// <summary>
        /// Once Empty exists, a pair where both values are negative throws, so (-1,-1) can only
        /// come from Empty. A pair with one negative value, such as (-1,5), is still allowed.
        /// default(CellLocation) is (0,0), not Empty.
        /// </summary>
        public CellLocation(int row, int column) {
            if (emptyCreated && row < 0 && column < 0) {
                throw new ArgumentOutOfRangeException();
            }
            Row = row;
            Column = column;
        }

        public static bool operator ==(CellLocation a, CellLocation b) {
            return a.Row == b.Row && a.Column == b.Column;
        }

        public static bool operator !=(CellLocation a, CellLocation b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            if (!(obj is CellLocation)) {
                return false;
            } else {
                return (this == (CellLocation)obj);
            }
        }

        public override int GetHashCode() {
            // Combines the row and column hashes with XOR.
            int hashCode = this.Row;
            return hashCode.GetHashCode() ^ this.Column.GetHashCode();
        }

    }
}
