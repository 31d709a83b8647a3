/*
 * Gives a named type to Table over int, Day and BaseCost, adding no members of its own.
 */
using MediaPlanner.Collections;

namespace MediaPlanner.ObjectModel
{
    public class BaseCostsTable : Table<int, Day, BaseCost>
    {
    }
}
