/*
 * Matrix layout item holding an Active flag and a list of VisibleMatrixPin entries, with state,
 * load, save and clone support.
 */
using MatrixTypes;
using System.Collections.Generic;

namespace RouterManualControl
{
    public interface IMatrixLayoutItem : ICustomItem, ICustomItemState, IDefaultItemLoadEvent, IDefaultItemSaveEvent2, System.ICloneable
    {
        bool Active { get; set; }
        List<VisibleMatrixPin> VisiblePins { get; set; }
    }
}
