/*
 * A clonable button item holding an ITaskAction and its own IButtonSettings, with a
 * CommutationEvent that passes the button and a stateEquals flag.
 */
using MatrixTypes;

namespace RouterManualControl
{
    public interface IButtonData : ICustomItem, IDefaultItemLoadEvent, IDefaultItemSaveEvent2, System.ICloneable
    {
        event CommutationEvent OnCommutationEvent;

        ITaskAction Action { get; set; }
        IButtonSettings ButtonSettings { get; set; }

        void SendCommutationEvent(bool stateEquals);
    }
}
