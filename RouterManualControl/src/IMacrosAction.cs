/*
 * Task action that refers to one MacrosItem; IPresetAction is its counterpart for a PresetItem.
 */
using MatrixTypes;

namespace RouterManualControl
{
    public interface IMacrosAction : ITaskAction, IDefaultItemEvent2, IDefaultItemLoadEvent, IDefaultItemRemoveEvent2, IDefaultItemSaveEvent2, System.ICloneable
    {
        MacrosItem Macros { get; set; }
    }
}
