/*
 * Lists the two checkable control kinds: check box and radio button.
 */
namespace storm.controls
{
    public enum CheckableType
    {
        CheckBox,
        RadioButton
    }
}
