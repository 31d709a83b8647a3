/*
 * A group item holding lists of indicators and buttons, plus one IIndicatorGroupSettings and one
 * IButtonGroupSettings for the whole group.
 */
using MatrixTypes;
using System.Collections.Generic;

namespace RouterManualControl
{
    public interface IGroup : ICustomItem, IDefaultItemLoadEvent, IDefaultItemSaveEvent2, System.ICloneable
    {
        List<IIndicatorData> Indicators { get; set; }
        List<IButtonData> Buttons { get; set; }
        IIndicatorGroupSettings IndicatorSettings { get; set; }
        IButtonGroupSettings ButtonSettings { get; set; }
    }
}
