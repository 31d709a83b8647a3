/*
 * Kinds of matrix change. A node exposes the current kind through ChangeEventType so that
 * subscribers can tell what changed.
 */
namespace StateTree.StateTreeSpace
{
    public enum MatrixChangeEventType
    { None, CreateColumn, InsertRow, UpdateRow, ClearValues, RemoveRow, RemoveColumns }

    public interface IStateTreeMatrixChange
    {
        MatrixChangeEventType ChangeEventType { get; }
    }
}
