/*
 * Kind of schedule template, Base or Merged; Base is the default value.
 */
namespace RouterManualControl
{
    public enum TemplateType
    {
        Base,
        Merged,
    }
}
