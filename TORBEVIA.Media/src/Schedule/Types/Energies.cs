namespace TORBEVIA.Schedule.Types
{
    using NetHelpers.Localized;
    using TORBEVIA.Media.Properties;

    /// <summary>
    /// Energy of a track, stored as its number; Undefined has no label.
    /// </summary>
    public enum Energies
    {
        Undefined = 0,
        [LocalizedDisplayName("EnergyVeryLow", typeof(Resources))]
        VeryLow = 1,
        [LocalizedDisplayName("EnergyLow", typeof(Resources))]
        Low = 2,
        [LocalizedDisplayName("EnergyMiddle", typeof(Resources))]
        Middle = 3,
        [LocalizedDisplayName("EnergyHigh", typeof(Resources))]
        High = 4,
        [LocalizedDisplayName("EnergyVeryHigh", typeof(Resources))]
        VeryHigh = 5
    }
}
