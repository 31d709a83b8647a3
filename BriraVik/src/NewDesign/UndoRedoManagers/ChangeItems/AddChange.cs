/*
 * Records an addition as a pair of callbacks; Undo and Redo only invoke the stored undo or redo
 * action with Item and Param, so every effect of reversing or reapplying the addition lives in
 * those delegates.
 */
using System;

namespace BriraVik.NewDesign.UndoRedoManagers.ChangeItems
{
    public class AddChange : IItemChange, IUndoRedoActions
    {
        private readonly Action<object, object> _undoAction;
        private readonly Action<object, object> _redoAction;

        public bool IsLastChange { get; set; }
        public string Description { get; private set; }
        public object Item { get; private set; }
        public object Param { get; set; }
        public IUndoRedoChangeable ChangeableItem { get; set; }
        
        /// <summary>
        /// Both actions are required, so Undo and Redo never check for null. The item, owner,
        /// parameter and description may be null, and IsLastChange defaults to true.
        /// </summary>
        public AddChange(object item, IUndoRedoChangeable changeable_item, object param,
            Action<object, object> undo_action, Action<object, object> redo_action, string description,
            bool is_last_change = true)
        {
            if (undo_action == null)
            {
                throw new ArgumentNullException("undo_action");
            }
            if (redo_action == null)
            {
                throw new ArgumentNullException("redo_action");
            }

            Item = item;
            ChangeableItem = changeable_item;
            Param = param;
            _undoAction = undo_action;
            _redoAction = redo_action;
            Description = description;
            IsLastChange = is_last_change;
        }

        public void Undo()
        {
            _undoAction(Item, Param);
        }

        public void Redo()
        {
            _redoAction(Item, Param);
        }
    }
}
