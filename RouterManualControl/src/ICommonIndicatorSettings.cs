/*
 * Indicator settings item addressed by location id and path, exposing read-only layout and meter
 * ISettingsObject sections.
 */
using D3API.Common;
using MatrixTypes;

namespace RouterManualControl
{
    public interface ICommonIndicatorSettings : ICustomItem, ICustomItemState, ICommonValueLocationPath, ICommonValueLocation, IDefaultItemLoadEvent, IDefaultItemSaveEvent2, System.ICloneable
    {
        ISettingsObject IndicatorLayoutSettings { get; }
        ISettingsObject IndicatorMeterSettings { get; }
    }
}
