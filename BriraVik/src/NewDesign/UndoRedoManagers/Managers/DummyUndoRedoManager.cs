/*
 * Implements IUndoRedoManager without keeping any history: the definition lists come back empty,
 * and Undo, Redo, tracking, recording, reset and default-state calls do nothing. CanUndo and
 * CanRedo are never set, so they stay false, and OnUndoRedo is never raised from this class. The
 * group-changing flag is the only state that changes.
 */
using System;
using System.Collections.Generic;
using BriraVik.NewDesign.UndoRedoManagers.Managers.Support;
using BriraVik.NewDesign.UndoRedoManagers.ObjectComparers;

namespace BriraVik.NewDesign.UndoRedoManagers.Managers
{
    public class DummyUndoRedoManager : IUndoRedoManager
    {
        public bool GroupChangingMode { get; private set; }
        public event Action<IUndoRedoManager, UndoRedoAction> OnUndoRedo;
        public bool CanUndo { get; private set; }
        public bool CanRedo { get; private set; }

        /// <summary>
        /// A new empty list on every call, so callers may change it without affecting later calls.
        /// </summary>
        public List<UndoActionDefinition> GetUndoActionDefinitionList()
        {
            return new List<UndoActionDefinition>();
        }
        public List<UndoActionDefinition> GetRedoActionDefinitionList()
        {
            return new List<UndoActionDefinition>();
        }

        public void Undo()
        {
            
        }

        public void Redo()
        {
            
        }

        public void AddToTrackedItems(object item)
        {
            
        }

        public void AddToTrackedItems(List<object> items)
        {
            
        }

        /// <summary>
        /// Every recorded change is discarded, so callers such as page change handlers can report
        /// edits with no effect on any history.
        /// </summary>
        public void UpdateItemChanges(object item, IUndoRedoChangeable changeable_item, string description, ChangeType change_type = ChangeType.Internal, object action_param = null, Action<object, object> undo_action = null, Action<object, object> redo_action = null)
        {
            
        }

        public void Reset()
        {
            
        }

        public void SetCurrentStateAsDefault()
        {
            
        }

        public void UpdateInternalItemChanges(object item)
        {
            
        }

        /// <summary>
        /// The description is ignored; only the flag flips, and no calls are counted, so one
        /// StopGroupChanging after two starts still clears it.
        /// </summary>
        public void StartGroupChanging(string description = null)
        {
            GroupChangingMode = true;
        }

        public void StopGroupChanging()
        {
            GroupChangingMode = false;
        }
    }
}
