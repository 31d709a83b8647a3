/*
 * One recorded change that can undo and redo itself; internal, having no access modifier.
 */
namespace CommonUtils.UndoRedo
{
    interface IItemChange : IUndoRedoActions
    {
        bool IsLastChange { get ; set ; }
        string Description { get; }
        object Item { get; }
        object Param { get; set; }
        IUndoRedoChangeable ChangeableItem { get; set; }
    }
}
