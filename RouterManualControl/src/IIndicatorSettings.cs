/*
 * Per-indicator text settings adding an OverrideCmnSettings flag to the inherited color and font.
 */
namespace RouterManualControl
{
    public interface IIndicatorSettings : IIndicatorGroupSettings, System.ICloneable
    {
        bool OverrideCmnSettings { get; set; }
    }
}
