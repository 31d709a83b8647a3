/*
 * Five numbered textures, 1 to 5, plus Undefined at 0 without a localized name.
 */
namespace TORBEVIA.Schedule.Types
{
    using NetHelpers.Localized;
    using TORBEVIA.Media.Properties;

    public enum Textures
    {
        Undefined = 0,
        /// <summary>
        /// Each member's label key matches its own name.
        /// </summary>
        [LocalizedDisplayName("Texture1", typeof(Resources))]
        Texture1 = 1,
        [LocalizedDisplayName("Texture2", typeof(Resources))]
        Texture2 = 2,
        [LocalizedDisplayName("Texture3", typeof(Resources))]
        Texture3 = 3,
        [LocalizedDisplayName("Texture4", typeof(Resources))]
        Texture4 = 4,
        [LocalizedDisplayName("Texture5", typeof(Resources))]
        Texture5 = 5
    }
}
