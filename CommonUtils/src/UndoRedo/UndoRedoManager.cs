/*
 * Merges listening, undo/redo and grouping into one manager contract: items are registered for
 * tracking, then changes are reported through UpdateItemChanges.
 */
using System;
using System.Collections.Generic;
using BriraVik.NewDesign.UndoRedoManagers.Managers.Support;

namespace CommonUtils.UndoRedo
{
    public interface IUndoRedoManager : IUndoRedoListener, IUndoRedoActions, IGroupChanging
    {
        void AddToTrackedItems(object item);
        void AddToTrackedItems(List<object> items);
        /// <summary>
        /// Callers may pass custom undo and redo callbacks taking two objects.
        /// </summary>
        void UpdateItemChanges(object item, IUndoRedoChangeable changeable_item, string description,
            ChangeType change_type = ChangeType.Internal, object action_param = null,
            Action<object, object> undo_action = null, Action<object, object> redo_action = null);
        void Reset();
        bool CanUndo { get; }
        bool CanRedo { get; }
        List<UndoActionDefinition> GetUndoActionDefinitionList();
        List<UndoActionDefinition> GetRedoActionDefinitionList();
        void SetCurrentStateAsDefault();
    }

    /// <summary>
    /// Values sent with OnUndoRedo to say which operation ran.
    /// </summary>
    public enum UndoRedoAction
    {
        Undo,
        Redo,
        Reset
    }

}
