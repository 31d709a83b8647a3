/*
 * Mood scale from VerySad at 1 to VeryHappy at 5, with 0 as Undefined.
 */
namespace TORBEVIA.Schedule.Types
{
    using NetHelpers.Localized;
    using TORBEVIA.Media.Properties;

    public enum Moods
    {
        /// <summary>
        /// Undefined has no localized display name, unlike the other members.
        /// </summary>
        Undefined = 0,
        [LocalizedDisplayName("MoodVerySad", typeof(Resources))]
        VerySad = 1,
        [LocalizedDisplayName("MoodSad", typeof(Resources))]
        Sad = 2,
        [LocalizedDisplayName("MoodNeutral", typeof(Resources))]
        Neutral = 3,
        [LocalizedDisplayName("MoodHappy", typeof(Resources))]
        Happy = 4,
        [LocalizedDisplayName("MoodVeryHappy", typeof(Resources))]
        VeryHappy = 5
    }

}
