/*
 * Indicator for one matrix pin; UpdateValues takes an IMeterItem and SetPfl a bool, alongside the
 * UpdateResultEvent and UpdatePflEvent events it inherits.
 */
using MatrixTypes;

namespace RouterManualControl
{
    public interface IIndicatorData : ICustomItem, IUpdateValuesEvent, IDefaultItemLoadEvent, IDefaultItemSaveEvent2, System.ICloneable
    {
        MatrixPin Pin { get; set; }
        IMeterItem MeterItem { get; set; }
        IIndicatorSettings IndicatorSettings { get; set; }

        void UpdateValues(IMeterItem item);
        void SetPfl(bool active);
    }
}
