/*
 * Pfl item naming a source pin and a destination pin, with a deleted flag.
 */
using MatrixTypes;

namespace RouterManualControl
{
    public interface IPflItem : ICustomItem, IDefaultItemLoadEvent, IDefaultItemSaveEvent, ICustomItemDeleted
    {
        MatrixPin SrcPin { get; set; }
        MatrixPin DstPin { get; set; }
    }
}
