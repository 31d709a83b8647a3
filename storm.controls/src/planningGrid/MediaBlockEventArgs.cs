/*
 * Carries the row and column of a planning-grid media block to event handlers.
 */
namespace storm.controls.planningGrid {
	public class MediaBlockEventArgs {
		public readonly int Row;
		public readonly int Column;

		public MediaBlockEventArgs(int row, int column) {
			Row = row;
			Column = column;
		}
	}
}
