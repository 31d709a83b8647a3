/*
 * Records an in-place edit as a list of member differences, computed once when the change is
 * built, between a snapshot of the earlier state and the live item. Undo applies those differences
 * backward and Redo applies them forward on Item, then each runs an optional callback with Item
 * and Param.
 */
using System;
using System.Collections.Generic;
using BriraVik.NewDesign.UndoRedoManagers.ObjectComparers;

namespace BriraVik.NewDesign.UndoRedoManagers.ChangeItems
{
    public class InternalChange : IItemChange, IUndoRedoActions
    {
        private readonly Action<object, object> _undoAction;
        private readonly Action<object, object> _redoAction;

        public List<ItemMemberDifference> MemberDifferences { get; private set; }
        public bool IsLastChange { get; set; }
        public string Description { get; private set; }
        public object Item { get; private set; }
        public object Param { get; set; }
        public IUndoRedoChangeable ChangeableItem { get; set; }

        public InternalChange(object origin_item, IUndoRedoChangeable changeable_item, 
            object last_state_clone, object param,
            Action<object, object> undo_action, Action<object, object> redo_action, string description, 
            bool is_last_change = true)
        {
            Item = origin_item;
            ChangeableItem = changeable_item;
            // Computed at construction, so the item must already hold its new values and
            // last_state_clone its old ones when this change is created; later edits to the item
            // are not captured.
            MemberDifferences = last_state_clone.GetUndoRedoDifferences(Item);
            Param = param;
            _undoAction = undo_action;
            _redoAction = redo_action;
            Description = description;
            IsLastChange = is_last_change;
        }

        public void Undo()
        {
            // The differences are applied before the callback, so a callback such as a
            // page-selection action sees the restored values.
            Item.UndoChanges(MemberDifferences);

            // Unlike additions and removals, the callbacks here are optional, because the member
            // differences carry the undo and redo work on their own.
            if(_undoAction != null)
            {
                _undoAction.Invoke(Item, Param);
            }
        }

        public void Redo()
        {
            Item.RedoChanges(MemberDifferences);

            if (_redoAction != null)
            {
                _redoAction.Invoke(Item, Param);
            }
        }
    }
}
