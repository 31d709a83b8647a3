/*
 * Groups item changes into one unit, built from a single change or from a sequence of them.
 */
using System.Collections.Generic;
using System.Linq;

namespace BriraVik.NewDesign.UndoRedoManagers.Managers.Support
{
    class ChangeSet
    {
        public List<IItemChange> ChangeSets { get; set; }
        public ChangeSet(IItemChange set)
        {
            ChangeSets = new List<IItemChange> { set };
        }

        public ChangeSet(IEnumerable<IItemChange> sets)
        {
            // ToList copies the sequence, so later edits to the source collection do not alter
            // this set.
            ChangeSets = sets.ToList();
        }
    }
}
