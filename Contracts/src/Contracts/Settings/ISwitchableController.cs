/*
 * Declares a controller that registers editors and runs a begin, end or cancel edit cycle for each
 * editor, all gated by CanEdit.
 */
namespace Contracts.Settings
{
    public interface ISwitchableController
    {
        void SetEditor(ISwitchableEditor editor);
        void ReleaseEditor(ISwitchableEditor editor);
        bool CanEdit { get; }
        object BeginEdit(ISwitchableEditor editor, object src);
        void EndEdit(ISwitchableEditor editor, object clnObj);
        object CancelEdit(ISwitchableEditor editor, object clnObj);
    }
}
