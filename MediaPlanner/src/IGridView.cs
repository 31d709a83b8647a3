using MediaPlanner.ObjectModel;
using System.Collections.Generic;
namespace MediaPlanner
{
    /// <summary>
    /// A grid view over a schedule's blocks.
    /// </summary>
    public interface IGridView
    {
        int CurrentVersion { get; set; }

        MediaGrid MediaGrid { get; }

        GridBlock GetBlock(int x, int y);

        int GetPhonogramsDuration(IEnumerable<Phonogram> phonograms, bool checkForTariffication = false);

        Phonogram GetPhonogram(int number);

        bool CanAddSpot(GridBlock dest, ReferenceSet<Phonogram>.ReferenceItem newPhonogram);

        bool IsDayClosed(GridBlock block);
    }
}
