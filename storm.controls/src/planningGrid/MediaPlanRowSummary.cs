/*
 * Immutable pair of a count and a price, both held as text.
 */
using System.Windows.Forms;

namespace storm.controls.planningGrid {
	public struct MediaPlanRowSummary {
		public readonly string Count;
		public readonly string Price;

		public MediaPlanRowSummary(string count, string price) {
			Count = count;
			Price = price;
		}
	}
}
