namespace TORBEVIA.Schedule.Types
{
    using NetHelpers.Localized;
    using TORBEVIA.Media.Properties;

    /// <summary>
    /// Shape of a fade or gain curve, stored as its number (FadeInType, FadeOutType, GAIN_LIST/GainType).
    /// </summary>
    public enum GainType
    {
        [LocalizedDisplayName("GainTypeLinear", typeof(Resources))]
        Linear = 0,
        [LocalizedDisplayName("GainTypeLogarithmic", typeof(Resources))]
        Logarithmic = 1
    }
}
