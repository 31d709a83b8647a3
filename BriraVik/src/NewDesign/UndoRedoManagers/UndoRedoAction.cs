/*
 * The action that OnUndoRedo reports: an undo step, a redo step, or a reset.
 */
namespace BriraVik.NewDesign.UndoRedoManagers
{
    public enum UndoRedoAction
    {
        Undo,
        Redo,
        Reset
    }
}
