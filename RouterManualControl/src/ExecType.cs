/*
 * Kind of schedule entry reported by the read-only IScheduleItem.ExecType; ExecTypeUndefined is
 * the default value.
 */
namespace RouterManualControl
{
    public enum ExecType
    {
        ExecTypeUndefined,
        ExecTypeManualAction,
        ExecTypeTemplateItem,
        ExecTypeDisabledTemplateItem,
        ExecTypeScheduleModifier
    }
}
