/*
 * Per-button look and behaviour; beside the group settings' colors and font it adds a highlight
 * color, an override flag, an approval flag and a button type.
 */
using System.Drawing;

namespace RouterManualControl
{
    public interface IButtonSettings : System.ICloneable
    {
        Color TextColor { get; set; }
        Color ButtonColor { get; set; }
        Color HighlightColor { get; set; }
        Font TextFont { get; set; }
        bool OverrideCmnSettings { get; set; }
        bool ApproveAction { get; set; }
        ButtonType ButtonType { get; set; }
    }
}
