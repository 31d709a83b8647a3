/*
 * One recorded undoable change: the item, its description and parameter, and its changeable owner.
 */
namespace BriraVik.NewDesign.UndoRedoManagers
{
    interface IItemChange : IUndoRedoActions
    {
        bool IsLastChange { get; set; }

        string Description { get; }
        object Item { get; }
        object Param { get; set; }
        IUndoRedoChangeable ChangeableItem { get; set; }
    }
}
