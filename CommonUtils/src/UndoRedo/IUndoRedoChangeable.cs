/*
 * Lets an object report, recompute and clear its changed state.
 */
namespace CommonUtils.UndoRedo
{
    public interface IUndoRedoChangeable
    {
        bool HasChanges { get; }
        bool HasInternalChanges { get;  set; }
        void UpdateHasChanges();
        void ResetHasChanges();
    }
}
