/*
 * Tracks whether an object has changes; the flag can be recomputed or reset.
 */
namespace BriraVik.NewDesign.UndoRedoManagers
{
    public interface IUndoRedoChangeable
    {
        bool HasChanges { get; }
        bool HasInternalChanges { get; set; }

        void UpdateHasChanges();
        void ResetHasChanges();
    }
}
