/*
 * Layout item whose content is a list of IGroup, with state, load, save and clone support.
 */
using MatrixTypes;
using System.Collections.Generic;

namespace RouterManualControl
{
    public interface ILayoutItem : ICustomItem, ICustomItemState, IDefaultItemLoadEvent, IDefaultItemSaveEvent2, System.ICloneable
    {
        List<IGroup> Groups { get; set; }
    }
}
