/*
 * Task action that applies a MixAction between an input pin and an output pin;
 * IMatrixControl.SetConnectRequest accepts it directly.
 */
using MatrixTypes;

namespace RouterManualControl
{
    public interface ICommutationAction : ITaskAction, IDefaultItemEvent2, IDefaultItemLoadEvent, IDefaultItemRemoveEvent2, IDefaultItemSaveEvent2, System.ICloneable
    {
        MatrixPin InputPin { get; set; }
        MatrixPin OutputPin { get; set; }
        MixAction Action { get; set; }
    }
}
