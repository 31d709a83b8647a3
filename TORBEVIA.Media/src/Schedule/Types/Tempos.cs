/*
 * Tempo scale with Undefined at 0 and Slow, Middle, Fast at 2 to 4; value 1 is unused.
 */
namespace TORBEVIA.Schedule.Types
{
    using NetHelpers.Localized;
    using TORBEVIA.Media.Properties;

    public enum Tempos
    {
        Undefined = 0,
        [LocalizedDisplayName("TempoSlow", typeof(Resources))]
        Slow = 2,
        [LocalizedDisplayName("TempoMiddle", typeof(Resources))]
        Middle = 3,
        [LocalizedDisplayName("TempoFast", typeof(Resources))]
        Fast = 4
    }
}
