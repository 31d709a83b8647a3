/*
 * Defines container categories with explicit integer codes from zero to five.
 */
namespace TestModule.Model
{
    public enum MediaContainerTypeId
    {
        /// <summary>
        /// Zero is the default value of any unassigned field of this type.
        /// </summary>
        Unknown = 0,
        Commercials = 1,
        Jingles = 2,
        Music = 3,
        Broadcasts = 4,
        News = 5
    }
}
