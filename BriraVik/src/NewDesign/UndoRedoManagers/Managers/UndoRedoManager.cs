/*
 * Records reversible edits to tracked objects as a linear history and replays that history
 * backwards or forwards on the WPF dispatcher. Each tracked object is paired with a clone of its
 * last recorded state. Pushing a change compares or refreshes that clone, appends an entry and
 * moves a cursor to the last applied entry. Entries form groups, with IsLastChange set on the
 * final entry of each, and undo or redo moves one whole group at a time. Undo and Redo only queue
 * a request, and the queue's callback posts the draining loop to the dispatcher. A separate saved
 * position lets the manager work out which objects still hold unsaved changes.
 */
using BriraVik.NewDesign.UndoRedoManagers.Managers.Support;
using BriraVik.NewDesign.Utils;
using BriraVik.NewDesign.Utils.Collections;
using BriraVik.NewDesign.Utils.Extentions;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BriraVik.NewDesign.UndoRedoManagers.ObjectComparers;

namespace BriraVik.NewDesign.UndoRedoManagers.Managers
{
    public class UndoRedoManager : BaseNotifier, IUndoRedoManager
    {
        /// <summary>
        /// Upper bound on history entries; once it is passed, AddToChangeSets drops the oldest
        /// whole groups.
        /// </summary>
        private const int MAX_UNDO_ACTION = 2000;

        /// <summary>
        /// Maps each live object to the clone of its last recorded state. Internal changes are
        /// diffed against this baseline, and undo, redo and add/remove pushes refresh it.
        /// </summary>
        private readonly Dictionary<object, object> _trackableItemsDictionary = new Dictionary<object, object>();

        /// <summary>
        /// History in recording order; entries after the cursor form the redo tail.
        /// </summary>
        private readonly List<IItemChange> _itemChanges = new List<IItemChange>();
        /// <summary>
        /// Index of the last applied entry; -1 means nothing is applied and there is nothing to
        /// undo.
        /// </summary>
        private int _changeSetsIndex = -1;
        /// <summary>
        /// Cursor value captured by SetCurrentStateAsDefault; entries between it and the cursor
        /// count as unsaved.
        /// </summary>
        private int _defaultStateIndex;

        /// <summary>
        /// Set while undo, redo or a group flush runs, so change notifications raised by restoring
        /// objects are not recorded as new entries.
        /// </summary>
        private bool _ignoreItemChanging;

        private bool _groupChangingMode;
        private string _groupActionDescription;
        /// <summary>
        /// Add and Remove calls are kept in call order, and each one becomes its own entry at
        /// flush.
        /// </summary>
        private readonly List<GroupChangingItem> _groupExternalChangingItems = new List<GroupChangingItem>();
        private readonly Dictionary<object, GroupChangingItem> _groupInternalChangingItems = new Dictionary<object, GroupChangingItem>();

        private readonly ConcurrentQueueWithSignal<UndoRedoAction> _undoRedoActionQueue;

        private bool _canUndo;
        /// <summary>
        /// Assigned by UpdateCanUndoCanRedoFlags; the setter raises a notification on every
        /// assignment, even when the value does not change.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return _canUndo;
            }
            set
            {
                _canUndo = value;
                OnPropertyChanged("CanUndo");
            }
        }

        private bool _canRedo;
        /// <summary>
        /// Follows the same pattern as CanUndo and is true while entries exist past the cursor.
        /// </summary>
        public bool CanRedo
        {
            get
            {
                return _canRedo;
            }
            set
            {
                _canRedo = value;
                OnPropertyChanged("CanRedo");
            }
        }

        public event System.Action<IUndoRedoManager, UndoRedoAction> OnUndoRedo;

        public UndoRedoManager()
        {
            // The queue callback posts the drain loop to the WPF dispatcher, so replay and the
            // property notifications run on the UI thread.
            _undoRedoActionQueue = new ConcurrentQueueWithSignal<UndoRedoAction>(() =>
            {
                Application.Current.Dispatcher.BeginInvoke(new System.Action(ProcessUndoRedoActionQueue));
            });
        }

        /// <summary>
        /// Returns one definition per group in the applied part of the history, newest first and
        /// numbered from 1.
        /// </summary>
        public List<UndoActionDefinition> GetUndoActionDefinitionList()
        {
            var result = new List<UndoActionDefinition>();
            if (_changeSetsIndex < 0)
                return result;
            var list = _itemChanges.GetRangeFromIndexToIndex(0, _changeSetsIndex + 1);
            // The list is reversed so that number 1 is the group the next Undo reverts. Only
            // group-end entries produce a definition, so a three-entry group appears once, with
            // its last entry's description.
            list.Reverse();
            var index = 1;
            foreach (var item in list.Where(i => i.IsLastChange))
            {
                var action = new UndoActionDefinition(index++, item.Description);
                result.Add(action);
            }
            return result;
        }

        /// <summary>
        /// Kept in forward order so that number 1 is the group the next Redo applies.
        /// </summary>
        public List<UndoActionDefinition> GetRedoActionDefinitionList()
        {
            var result = new List<UndoActionDefinition>();
            if (_changeSetsIndex + 1 >= _itemChanges.Count)
                return result;
            var list = _itemChanges.GetRangeFromIndexToEnd(_changeSetsIndex + 1);
            var index = 1;
            foreach (var item in list.Where(i => i.IsLastChange))
            {
                var action = new UndoActionDefinition(index++, item.Description);
                result.Add(action);
            }
            return result;
        }

        public bool GroupChangingMode
        {
            get
            {
                return _groupChangingMode;
            }
        }

        /// <summary>
        /// Overwrites any existing baseline with a fresh clone.
        /// </summary>
        public void AddToTrackedItems(object item)
        {
            _trackableItemsDictionary.AddOrUpdate(item, item.UndoRedoClone());
        }

        /// <summary>
        /// Unlike the single-item overload, this one leaves already tracked items with their
        /// existing baseline.
        /// </summary>
        public void AddToTrackedItems(List<object> items)
        {
            foreach (var item in items.Where(x => !_trackableItemsDictionary.ContainsKey(x)))
            {
                _trackableItemsDictionary.AddOrUpdate(item, item.UndoRedoClone());
            }
        }

        /// <summary>
        /// Clears the history, the baselines and the saved position, then raises OnUndoRedo with
        /// Reset.
        /// </summary>
        public void Reset()
        {
            _changeSetsIndex = -1;
            _defaultStateIndex = 0;
            _itemChanges.Clear();
            _trackableItemsDictionary.Clear();
            UpdateCanUndoCanRedoFlags();
            var handler = OnUndoRedo;
            if (handler != null)
                handler(this, UndoRedoAction.Reset);
        }

        /// <summary>
        /// Сбрасывает флаг наличия изменений у всех изменяемых объектов, которые хранятся в менеджере,
        /// и запоминает текущую позицию в Undo/Redo буфере как исходное состояние
        /// </summary>
        public void SetCurrentStateAsDefault()
        {
            // Only items touched between the saved position and the cursor are cleared. A null
            // list means the cursor already sits at the saved position or nothing is applied.
            var list = GetUnsavedItemChanges();
            if (list != null)
            {
                foreach (var item in list)
                {
                    item.ChangeableItem.HasInternalChanges = false;
                }
            }
            _defaultStateIndex = _changeSetsIndex;
        }

        /// <summary>
        /// Records one change. Outside a group each call becomes its own one-entry group. Ordering
        /// is handled like Internal but forces an entry even when the clones show no difference.
        /// </summary>
        public void UpdateItemChanges(object item, IUndoRedoChangeable changeable_item, string description, ChangeType change_type = ChangeType.Internal,
            object action_param = null,
            System.Action<object, object> undo_action = null,
            System.Action<object, object> redo_action = null)
        {
            if (_ignoreItemChanging)
                return;

            // While a group is open, changes are only collected. Internal changes are keyed by
            // item, so only the latest call per item is kept.
            if (_groupChangingMode)
            {
                switch (change_type)
                {
                    case ChangeType.Internal:
                    case ChangeType.Ordering:
                        _groupInternalChangingItems.AddOrUpdate(item, new GroupChangingItem(item, change_type, changeable_item, description, action_param, undo_action, redo_action));
                        break;
                    case ChangeType.Add:
                    case ChangeType.Remove:
                        _groupExternalChangingItems.Add(new GroupChangingItem(item, change_type, changeable_item, description, action_param, undo_action, redo_action));
                        break;
                }
                UpdateCanUndoCanRedoFlags();
                return;
            }

            switch (change_type)
            {
                case ChangeType.Internal:
                case ChangeType.Ordering:
                    PushInternalChange(item, changeable_item, action_param, undo_action, redo_action, description, true, change_type == ChangeType.Ordering);
                    break;
                case ChangeType.Add:
                    PushAddChange(item, changeable_item, action_param, undo_action, redo_action, description);
                    break;
                case ChangeType.Remove:
                    PushRemoveChange(item, changeable_item, action_param, undo_action, redo_action, description);
                    break;
            }
            UpdateCanUndoCanRedoFlags();
        }

        /// <summary>
        /// A call while a group is already open is ignored, so the outer description is kept and
        /// groups do not nest.
        /// </summary>
        public void StartGroupChanging(string description = null)
        {
            if (_groupChangingMode)
                return;
            _groupActionDescription = description;

            _groupChangingMode = true;
        }

        public void StopGroupChanging()
        {
            if (!_groupChangingMode)
                return;
            // The ignore flag stays on while the buffered changes are pushed, so callbacks
            // triggered during the flush do not re-enter UpdateItemChanges.
            _ignoreItemChanging = true;
            _groupChangingMode = false;

            // Buffered internal changes are pushed first and add/remove changes after them, so the
            // recorded order can differ from call order. Every entry goes in with is_last_change
            // false.
            foreach (var changingItem in _groupInternalChangingItems.Values)
            {
                // Internal entries take the group description when one was given; add/remove
                // entries keep their own.
                if (changingItem.Type == ChangeType.Internal || changingItem.Type == ChangeType.Ordering)
                    PushInternalChange(changingItem.Item, changingItem.ChangeableItem, changingItem.Param, changingItem.UndoAction, changingItem.RedoAction, _groupActionDescription ?? changingItem.Description, false, changingItem.Type == ChangeType.Ordering);
            }
            foreach (var changingItem in _groupExternalChangingItems)
            {
                if (changingItem.Type == ChangeType.Add)
                    PushAddChange(changingItem.Item, changingItem.ChangeableItem, changingItem.Param, changingItem.UndoAction, changingItem.RedoAction, changingItem.Description, false);
                if (changingItem.Type == ChangeType.Remove)
                    PushRemoveChange(changingItem.Item, changingItem.ChangeableItem, changingItem.Param, changingItem.UndoAction, changingItem.RedoAction, changingItem.Description, false);
            }

            // Marking the final entry closes the group, so one undo reverts everything this flush
            // pushed. If the flush pushed nothing, the flag lands on whatever entry is already
            // last.
            var last = _itemChanges.LastOrDefault();
            if (last != null)
                last.IsLastChange = true;

            _groupInternalChangingItems.Clear();
            _groupExternalChangingItems.Clear();
            _ignoreItemChanging = false;

            UpdateCanUndoCanRedoFlags();
        }

        /// <summary>
        /// Only queues the request; state changes later, when the dispatcher drains the queue.
        /// Requests made while a group is open are dropped.
        /// </summary>
        public void Undo()
        {
            if (_changeSetsIndex < 0)
                return;

            if (_groupChangingMode)
                return;

            _undoRedoActionQueue.Enqueue(UndoRedoAction.Undo);
        }

        public void Redo()
        {
            if (_changeSetsIndex > _itemChanges.Count)
                return;

            if (_groupChangingMode)
                return;

            _undoRedoActionQueue.Enqueue(UndoRedoAction.Redo);
        }

        /// <summary>
        /// Drains every queued request in order, so several quick Undo calls each revert one group.
        /// </summary>
        private void ProcessUndoRedoActionQueue()
        {
            UndoRedoAction action;
            while (_undoRedoActionQueue.TryDequeue(out action))
            {
                switch (action)
                {
                    case UndoRedoAction.Undo:
                        ProcessUndo();
                        break;
                    case UndoRedoAction.Redo:
                        ProcessRedo();
                        break;
                }
            }
        }

        /// <summary>
        /// Reverts entries backwards until the entry at the cursor ends a group or none is left.
        /// Example: flags [end, -, -, end] with the cursor at 3: entries 3, 2 and 1 are undone, and
        /// the loop stops with the cursor at 0, which ends the previous group.
        /// </summary>
        private void ProcessUndo()
        {
            do
            {
                if (_itemChanges.Count == 0 || _changeSetsIndex < 0)
                    break;

                if (_changeSetsIndex >= _itemChanges.Count)
                    _changeSetsIndex = _itemChanges.Count - 1;

                var itemChange = _itemChanges[_changeSetsIndex];

                _ignoreItemChanging = true;
                itemChange.Undo();
                // The flag is recomputed from the unsaved range, which is evaluated before the
                // cursor is decremented.
                itemChange.ChangeableItem.HasInternalChanges = ItemHasChanges(itemChange.ChangeableItem);
                _ignoreItemChanging = false;

                _changeSetsIndex--;

                // The baseline is refreshed to the restored state, so the next internal change is
                // diffed against it.
                UpdateItemCurrentState(itemChange.Item);
            }
            while (!IsCurrentItemIsLastInGroup());

            UpdateCanUndoCanRedoFlags();

            var handler = OnUndoRedo;
            if (handler != null)
                handler(this, UndoRedoAction.Undo);
        }

        /// <summary>
        /// Advances and reapplies entries until one with IsLastChange has been applied, which is
        /// one whole group. Redone items are flagged as changed without checking the saved
        /// position.
        /// </summary>
        private void ProcessRedo()
        {
            IItemChange itemChange;
            do
            {
                if (_itemChanges.Count == 0 || _changeSetsIndex < -1 || _changeSetsIndex + 1 >= _itemChanges.Count)
                    break;
                // The cursor points at the last applied entry, so the next entry to redo is at
                // cursor + 1.
                itemChange = _itemChanges[++_changeSetsIndex];

                _ignoreItemChanging = true;
                itemChange.Redo();
                itemChange.ChangeableItem.HasInternalChanges = true;
                _ignoreItemChanging = false;

                UpdateItemCurrentState(itemChange.Item);
            }
            while (!itemChange.IsLastChange);
            UpdateCanUndoCanRedoFlags();

            var handler = OnUndoRedo;
            if (handler != null)
                handler(this, UndoRedoAction.Redo);
        }

        /// <summary>
        /// True when any unsaved entry refers to the same changeable object by reference.
        /// </summary>
        private bool ItemHasChanges(IUndoRedoChangeable changeable_item)
        {
            var list = GetUnsavedItemChanges();
            if (list == null)
                return false;
            var result = list.Any(i => ReferenceEquals(i.ChangeableItem, changeable_item));
            return result;
        }

        /// <summary>
        /// After an undo the saved position can lie ahead of the cursor, so the range is taken in
        /// either direction. Max clamps a saved index that trimming pushed below zero; for example,
        /// 5 minus 7 removed entries gives -2, and the range starts at 0.
        /// </summary>
        private List<IItemChange> GetUnsavedItemChanges()
        {
            if (_defaultStateIndex == _changeSetsIndex || _changeSetsIndex < 0)
                return null;
            var list = _defaultStateIndex < _changeSetsIndex
                ? _itemChanges.GetRangeFromIndexToIndex(System.Math.Max(_defaultStateIndex, 0), _changeSetsIndex)
                : _itemChanges.GetRangeFromIndexToIndex(_changeSetsIndex, _defaultStateIndex);
            return list;
        }

        /// <summary>
        /// Serves as the loop condition for ProcessUndo. It is true when no applied entry is left
        /// or the entry at the cursor ends a group.
        /// </summary>
        private bool IsCurrentItemIsLastInGroup()
        {
            if (_itemChanges.Count == 0 || _changeSetsIndex < 0)
                return true;
            if (_changeSetsIndex >= _itemChanges.Count)
                _changeSetsIndex = _itemChanges.Count - 1;
            var current_item = _itemChanges[_changeSetsIndex];
            var result = current_item == null || current_item.IsLastChange;
            return result;
        }

        /// <summary>
        /// Discards the redo tail before appending, so recording a change after an undo makes the
        /// undone groups unreachable.
        /// </summary>
        private void AddToChangeSets(IItemChange item_change)
        {
            if (_changeSetsIndex < _itemChanges.Count - 1 && _changeSetsIndex >= -1)
            {
                _itemChanges.RemoveRange(_changeSetsIndex + 1, _itemChanges.Count - _changeSetsIndex - 1);
            }
            _itemChanges.Add(item_change);
            _changeSetsIndex = _itemChanges.Count - 1;

            // Once the limit is passed, the oldest whole groups are dropped and the cursor and
            // saved position are shifted by the number of removed entries.
            var count_before_trim = _itemChanges.Count;

            // Example: 2001 entries whose first group holds 3 entries. All 3 are removed, leaving
            // 1998, the cursor drops from 2000 to 1997, and the saved index also drops by 3.
            while (_itemChanges.Count > MAX_UNDO_ACTION)
            {
                while (!_itemChanges[0].IsLastChange)
                    _itemChanges.RemoveAt(0);

                _itemChanges.RemoveAt(0);
            }

            var removed_count = count_before_trim - _itemChanges.Count;
            _changeSetsIndex -= removed_count;
            _defaultStateIndex -= removed_count;
        }

        /// <summary>
        /// Returns the new clone so that Add and Remove entries can store it.
        /// </summary>
        private object UpdateItemCurrentState(object item)
        {
            var state_clone = item.UndoRedoClone();
            _trackableItemsDictionary.AddOrUpdate(item, state_clone);
            return state_clone;
        }

        private void PushAddChange(object item, IUndoRedoChangeable changeable_item, object param,
            System.Action<object, object> undo_action, System.Action<object, object> redo_action,
            string description, bool is_last_change = true)
        {
            // The entry holds the clone rather than the live object.
            var state_clone = UpdateItemCurrentState(item);

            var add_change = new ChangeItems.AddChange(state_clone, changeable_item, param, undo_action, redo_action, description, is_last_change);
            if (changeable_item != null)
                changeable_item.HasInternalChanges = true;
            AddToChangeSets(add_change);
        }

        private void PushRemoveChange(object item, IUndoRedoChangeable changeable_item, object param,
            System.Action<object, object> undo_action, System.Action<object, object> redo_action,
            string description, bool is_last_change = true)
        {
            var state_clone = UpdateItemCurrentState(item);

            var remove_change = new ChangeItems.RemoveChange(state_clone, changeable_item, param, undo_action, redo_action, description, is_last_change);
            if (changeable_item != null)
                changeable_item.HasInternalChanges = true;
            AddToChangeSets(remove_change);
        }

        private void PushInternalChange(object item, IUndoRedoChangeable changeable_item, object param,
            System.Action<object, object> undo_action, System.Action<object, object> redo_action,
            string description, bool is_last_change = true, bool force_no_diffirance = false)
        {
            var new_state_clone = item.UndoRedoClone();
            object last_state_clone;
            // The baseline is replaced before the comparison, so an edit with no differences still
            // moves the baseline forward.
            if (_trackableItemsDictionary.ContainsKey(item))
            {
                last_state_clone = _trackableItemsDictionary[item];
                _trackableItemsDictionary[item] = new_state_clone;
            }
            else
            {
                // On first sighting only the baseline is stored and nothing is recorded, so an
                // edit to an object that was not registered through AddToTrackedItems beforehand
                // is not undoable.
                _trackableItemsDictionary.Add(item, new_state_clone);
                return;
            }

            var internal_change = new ChangeItems.InternalChange(item, changeable_item, last_state_clone, param, undo_action, redo_action, description, is_last_change);
            // Nothing is recorded when no members differ, unless the change is an Ordering change,
            // which forces an entry.
            if (!force_no_diffirance && internal_change.MemberDifferences.Count == 0)
                return;

            if (changeable_item != null)
                changeable_item.HasInternalChanges = true;
            AddToChangeSets(internal_change);
        }

        private void UpdateCanUndoCanRedoFlags()
        {
            CanUndo = _changeSetsIndex >= 0;
            CanRedo = _changeSetsIndex < _itemChanges.Count - 1;
        }
    }
}
