/*
 * Minimal contract for stepping one change back or forward.
 */
namespace BriraVik.NewDesign.UndoRedoManagers
{
    public interface IUndoRedoActions
    {
        void Undo();
        void Redo();
    }
}
