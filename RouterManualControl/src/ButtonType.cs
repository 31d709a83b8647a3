using NetHelpers;

namespace RouterManualControl
{
    /// <summary>
    /// How a layout button works: a button that runs its action, or an indicator that shows
    /// whether the matrix state equals its action.
    /// </summary>
    public enum ButtonType
    {
        [EnumDisplayName("ButtonType_Button", typeof(Properties.Resources))]
        Button,
        [EnumDisplayName("ButtonType_IndicatorState", typeof(Properties.Resources))]
        IndicatorState
    }
}
