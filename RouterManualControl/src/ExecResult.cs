/*
 * Outcome kept in IScheduleItem.ExecResult; None is the enum's default value.
 */
namespace RouterManualControl
{
    public enum ExecResult
    {
        None,
        Succeeded,
        Failed,
        Skipped
    }
}
