/*
 * Reverse or reapply contract, extended by both single changes and the manager.
 */
namespace CommonUtils.UndoRedo
{
    public interface IUndoRedoActions
    {
        void Undo();
        void Redo();
    }
}
