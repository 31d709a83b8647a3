/*
 * Two progress bar looks, Standart and vertical line, each with a display-name resource key
 * attached.
 */
using NetHelpers;

namespace BriraVik.Converters
{
    public enum ProgressBarStyle
    {
        [EnumDisplayName("Enum_ProgressBarStyle_Standart", typeof(Properties.Resources))]
        Standart,
        [EnumDisplayName("Enum_ProgressBarStyle_VerticalLine", typeof(Properties.Resources))]
        VerticalLine
    }
}
