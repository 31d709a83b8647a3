/*
 * Describes one separator: its stored position, an offset, a type and an index. The position
 * getter adds the public startIndex to the stored value. positionWithOffset also adds offset, so
 * stored 10, startIndex 100 and offset 3 give 113.
 */
namespace TORBEVIA.LogView.Helpers
{
    internal class SeparatorRecord
    {
        public int startIndex;
        
        private int _position;

        public SeparatorRecord()
        {
            SeparatorType = SeparatorType.StartOfLine;
        }

        public SeparatorRecord(int positon, int offset, SeparatorType type, int index)
        {
            this._position = positon;
            this.offset = offset;
            SeparatorType = type;
            this.index = index;
        }

        public int offset
        {
            get;
            private set;
        }

        public int index
        {
            get;
            private set;
        }

        public int position
        {
            get { return _position + startIndex; }
            // The setter stores the raw value, so reading it back differs from what was written
            // whenever startIndex is non-zero.
            set { _position = value; }
        }

        public int positionWithOffset
        {
            get { return position + offset; }
        }

        public SeparatorType SeparatorType
        {
            get;
            private set;
        }
    }
}
