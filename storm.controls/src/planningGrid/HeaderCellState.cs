/*
 * Immutable text and flags for a header cell: null text becomes an empty string, the properties
 * are set only by the constructor, and ToString returns the text.
 */
namespace storm.controls.planningGrid {
    class HeaderCellState {

        public string Text { get; private set; }

        public bool Highlight { get; private set; }

        public bool FailCell { get; private set; }

        public HeaderCellState(string text, bool highlight = false, bool fail_cell = false) {
            this.Text = text ?? string.Empty;
            this.Highlight = highlight;
            this.FailCell = fail_cell;
        }

        public override string ToString() {
            return this.Text;
        }
    }
}
