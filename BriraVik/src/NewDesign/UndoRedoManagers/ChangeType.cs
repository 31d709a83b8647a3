/*
 * Kinds of recorded change; Internal is the default UpdateItemChanges uses, while the others mark
 * an add, a remove or a reordering.
 */
namespace BriraVik.NewDesign.UndoRedoManagers
{
    public enum ChangeType
    {
        Internal,
        Add,
        Remove,
        Ordering
    }
}
