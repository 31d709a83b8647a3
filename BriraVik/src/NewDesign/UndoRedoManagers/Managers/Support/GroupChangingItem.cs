/*
 * Plain holder for one change's arguments (item, change type, owner, description, callback
 * parameter and undo and redo callbacks), with no behaviour of its own.
 */
using System;
using BriraVik.NewDesign.UndoRedoManagers.ObjectComparers;

namespace BriraVik.NewDesign.UndoRedoManagers.Managers.Support
{
    internal class GroupChangingItem
    {
        public object Item { get; set; }
        public ChangeType Type { get; set; }
        public IUndoRedoChangeable ChangeableItem { get; set; }
        public object Param{ get; set; }
        public Action<object, object> UndoAction{ get; set; }
        public Action<object, object> RedoAction { get; set; }
        public string Description { get; set; }
        
        /// <summary>
        /// The description parameter comes before the callback parameter, unlike in the change
        /// classes. Both callbacks default to null, whereas AddChange and RemoveChange reject null
        /// callbacks.
        /// </summary>
        public GroupChangingItem(object item, ChangeType type, IUndoRedoChangeable changeable_item, 
            string description,  object param, Action<object, object> undo_action = null, Action<object, object> redo_action = null)
        {
            Item = item;
            Type = type;
            ChangeableItem = changeable_item;
            Description = description;
            Param = param;
            UndoAction = undo_action;
            RedoAction = redo_action;
        }
    }
}
