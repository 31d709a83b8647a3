using System.Collections.Generic;
namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A media plan.
    /// </summary>
    public interface IMediaPlan
    {
        IEnumerable<Phonogram> Phonograms { get; }
    }
}
