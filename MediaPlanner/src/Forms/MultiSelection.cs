using System.Collections.Generic;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using SourceGrid;
using Position = SourceGrid.Position;

namespace MediaPlanner.Forms
{
    /// <summary>
    /// The spots picked in the advertising schedule's spot grid for a drag: a cell chosen with Ctrl held
    /// adds its spot, any other choice starts the list again.
    /// </summary>
    internal class MultiSelection
    {
        private readonly Grid grid;

        public MultiSelection(Grid grid)
        {
            this.grid = grid;
            Spots = new List<ReferenceSet<Phonogram>.ReferenceItem>();
        }

        public List<ReferenceSet<Phonogram>.ReferenceItem> Spots { get; }

        /// <summary>Takes the spot of the cell at the position (a cell without a spot starts an empty list).</summary>
        public void TryAddSelectedPosition(Position position)
        {
            if ((Control.ModifierKeys & Keys.Control) == 0)
                Spots.Clear();
            var spot = grid[position] != null ? grid[position].Tag as ReferenceSet<Phonogram>.ReferenceItem : null;
            if (spot == null)
            {
                Spots.Clear();
                return;
            }
            if (!Spots.Contains(spot))
                Spots.Add(spot);
        }

        public void Reset()
        {
            Spots.Clear();
        }
    }
}
