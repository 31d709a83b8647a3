/*
 * Full undo/redo manager contract, combining the listener event, undo and redo steps, and change
 * grouping. Callers register tracked items, report each change through UpdateItemChanges, and
 * query CanUndo, CanRedo and the pending action lists.
 */
using System;
using System.Collections.Generic;
using BriraVik.NewDesign.UndoRedoManagers.Managers.Support;

namespace BriraVik.NewDesign.UndoRedoManagers
{
    public interface IUndoRedoManager : IUndoRedoListener, IUndoRedoActions, IGroupChanging
    {
        void AddToTrackedItems(object item);
        void AddToTrackedItems(List<object> items);

        /// <summary>
        /// The change type defaults to Internal; the optional undo and redo delegates each take two
        /// objects.
        /// </summary>
        void UpdateItemChanges(object item, IUndoRedoChangeable changeable_item, string description, ChangeType change_type = ChangeType.Internal, object action_param = null, Action<object, object> undo_action = null, Action<object, object> redo_action = null);

        void Reset();

        bool CanUndo { get; }
        bool CanRedo { get; }

        List<UndoActionDefinition> GetUndoActionDefinitionList();
        List<UndoActionDefinition> GetRedoActionDefinitionList();

        void SetCurrentStateAsDefault();
    }
}
