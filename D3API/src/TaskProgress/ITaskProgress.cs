using System.Collections.Generic;
using System.ComponentModel;
using Solrovan.Actions;

namespace TaskProgress
{
    /// <summary>
    /// One job row of a progress window: the progress callback a job reports into, with change
    /// notices for the view.
    /// </summary>
    public interface ITaskProgress : IProgressCallback, INotifyPropertyChanged
    {
    }

    /// <summary>
    /// The jobs that one progress window lists (TaskProgressHelper.ShowProgressWindow).
    /// </summary>
    public interface ITaskBatch : IEnumerable<ITaskProgress>
    {
    }
}
