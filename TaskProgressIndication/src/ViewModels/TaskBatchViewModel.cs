/*
 * An observable list of task progress entries that also serves as the task batch, raising change
 * notifications as tasks are added or removed.
 */
using System.Collections.ObjectModel;
using Solrovan.Actions;
using TaskProgress;

namespace TaskProgressIndication.ViewModels
{
    public class TaskBatchViewModel : ObservableCollection<ITaskProgress>, ITaskBatch
    {
        public TaskBatchViewModel()
        { 
            
        }
    }
}
