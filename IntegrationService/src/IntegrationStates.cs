/*
 * Lists the numbered states an integration run can be in.
 */
namespace IntegrationService
{
    /// <summary>
    /// Integration states.
    /// </summary>
    public enum IntegrationStates
    {
        /// <summary>
        /// Zero makes Success the default value of this enum.
        /// </summary>
        Success = 0,
        Error = 1,
        InProgress = 2,
        Interrupted = 3
    }
}
