/*
 * Text color and font shared by a group of indicators.
 */
using System.Drawing;

namespace RouterManualControl
{
    public interface IIndicatorGroupSettings : System.ICloneable
    {
        Color TextColor { get; set; }
        Font TextFont { get; set; }
    }
}
