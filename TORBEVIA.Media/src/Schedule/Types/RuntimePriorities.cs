/*
 * Choices for how runtime is determined, each with a localized name.
 */
namespace TORBEVIA.Schedule.Types
{
    using NetHelpers.Localized;
    using TORBEVIA.Media.Properties;

    /// <summary>
    /// A zero-initialised value reads as Real, not as the member named Default, which is 2.
    /// </summary>
    public enum RuntimePriorities
    {
        [LocalizedDisplayName("RuntimePriorityReal", typeof(Resources))]
        Real = 0,
        [LocalizedDisplayName("RuntimePriorityPlanned", typeof(Resources))]
        Planned = 1,
        [LocalizedDisplayName("RuntimePriorityDefaul", typeof(Resources))]
        Default = 2
    }

}
