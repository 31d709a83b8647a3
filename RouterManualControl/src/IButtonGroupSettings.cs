/*
 * Common look for a button group: number of columns, text and button colors, and font.
 */
using System.Drawing;

namespace RouterManualControl
{
    public interface IButtonGroupSettings : System.ICloneable
    {
        int Columns { get; set; }
        Color TextColor { get; set; }
        Color ButtonColor { get; set; }
        Font TextFont { get; set; }
    }
}
