/*
 * Two modifier kinds, create or remove; CreateModifier is the default value.
 */
namespace RouterManualControl
{
    public enum ModifierType
    {
        CreateModifier,
        RemoveModifier
    }
}
