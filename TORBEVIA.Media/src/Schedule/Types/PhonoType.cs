/*
 * Kinds of schedule element with explicit values; 0 means none.
 */
namespace TORBEVIA.Schedule.Types
{
    using NetHelpers.Localized;
    using TORBEVIA.Media.Properties;

    public enum PhonoType
    {
        /// <summary>
        /// Values skip 1–2, 5–9 and 11–13, so a new member needs its own unused number.
        /// </summary>
        NONE = 0,
        [LocalizedDisplayName("PT_PAUSE", typeof(Resources))]
        PAUSE = 3,
        [LocalizedDisplayName("PT_PHONOGRAM", typeof(Resources))]
        PHONOGRAM = 4,
        [LocalizedDisplayName("PT_INFO", typeof(Resources))]
        INFO = 10,
		[LocalizedDisplayName("PT_SBJ", typeof(Resources))]
        SBJ = 14,
		[LocalizedDisplayName("PT_ROTATE_POS", typeof(Resources))]
        ROTATE_POS = 15,
		[LocalizedDisplayName("PT_VIDEO", typeof(Resources))]
        VIDEO = 16,
		[LocalizedDisplayName("PT_PLACEHOLDER", typeof(Resources))]
        PLACEHOLDER = 17,
        // The media base's video background and graphics elements, after the station's element kinds.
        FoneVideo = 18,
        /// <summary>
        /// NONE, FoneVideo and Graph have no localized display name.
        /// </summary>
        Graph = 19
    }

}
