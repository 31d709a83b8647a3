using MatrixTypes;

namespace RouterManualControl
{
    /// <summary>
    /// A preset as the matrix stores it (PresetItem).
    /// </summary>
    public interface IPresetItem : ICustomItem, IItemEvent, ICustomItemState, ICustomItemDeleted, System.ICloneable
    {
    }
}
