/*
 * Model contract: an integer Id, a ModelStateEnum state read through ModelState and written
 * through SetModelState, plus property-change notification.
 */
using System.ComponentModel;

namespace D23API.Base
{
    public enum ModelStateEnum { Detached, Unchanged, Added, Deleted, Modified, New, Changed, ReadyToDelete, Actual, DataReceived }

    public interface IBaseModel : INotifyPropertyChanged
    {
        int Id { get; }
        ModelStateEnum ModelState { get; }
        void SetModelState(ModelStateEnum state, bool forced = false);
    }
}
