/*
 * Keeps an ordered list of wrapped values and tracks changes to it. Each value sits in a
 * ReferenceItem that carries its id, block placement, display number and per-schedule
 * PositionAttribute set. Items made in memory take negative ids from a shared, decreasing counter,
 * which is how AddedItems tells them apart from loaded ones. Removed items move to a separate
 * list, and Insert can restore them from there. A dictionary from id to list position serves
 * Contains, GetById and IndexOfId, and each method that shifts items rewrites it from the first
 * changed position. Each schedule registered with AddParameter gives every item later inserted or
 * assigned its own copy of that schedule's default attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Sys;
using Wintellect.PowerCollections;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Implements IList over ReferenceItem: Count, enumeration and positional access read the live
    /// list, while Contains looks only at the id map.
    /// </summary>
    public class ReferenceSet<T> : IList<ReferenceSet<T>.ReferenceItem>
    {

        /// <summary>
        /// Wraps one value with its identity and placement. Equals and GetHashCode go by Id, while
        /// CompareTo orders by Number.
        /// </summary>
        public class ReferenceItem : IComparable<ReferenceItem>
        {
            public int Id;
            public int? BlockId;
            public TimeSpan? BlockTime;
            public int Number;
            public int Version;
            public int PhId;
            public T Value;

            /// <summary>
            /// Per-schedule attributes keyed by schedule id; AddParam refuses duplicates, so each
            /// schedule has at most one entry.
            /// </summary>
            private Dictionary<int, PositionAttribute> parameters;

            public ReferenceItem()
            {
                parameters = new Dictionary<int, PositionAttribute>();
            }

            public ReferenceItem(T item, int id, int? block_id, TimeSpan? block_time, int number)
            {
                parameters = new Dictionary<int, PositionAttribute>();
                Value = item;
                Id = id;
                BlockId = block_id;
                BlockTime = block_time;
                Number = number;
            }

            /// <summary>
            /// Decrements the shared counter before using it, so ids handed out run -1, -2, -3
            /// across all items of the same ReferenceSet&lt;T&gt; type; a negative id marks the
            /// item as new.
            /// </summary>
            public ReferenceItem(T item, int? block_id, TimeSpan? block_time, int number)
            {
                parameters = new Dictionary<int, PositionAttribute>();
                Value = item;
                Id = --newObjID;
                BlockId = block_id;
                BlockTime = block_time;
                Number = number;
            }

            public IEnumerable<int> Parameters
            {
                get
                {
                    return parameters.Keys;
                }
            }

            /// <summary>
            /// Returns the stored attribute for the schedule, or the type's default when none is
            /// stored. Check runs only for its error logging and does not change the result.
            /// </summary>
            public PositionAttribute this[int schedule]
            {
                get
                {
                    PositionAttribute value;
                    parameters.TryGetValue(schedule, out value);
                    Check(schedule);
                    return value;
                }
            }

            /// <summary>
            /// Adds the attribute only when the schedule is not yet present and Check accepts it.
            /// Both refusals return false; only the duplicate case logs here, and Check logs its
            /// own mismatches.
            /// </summary>
            public bool AddParam(int schedule, PositionAttribute attr)
            {
                if (ContainsParam(schedule))
                {
                    DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG",
                                string.Format(
                                    "Schedule {0} alredy exists",
                                    schedule), EVT_LOG_TYPE.DL_ERROR);
                    return false;
                }

                if (!Check(schedule))
                {
                    return false;
                }

                parameters.Add(schedule, attr);
                return true;
            }

            public void RemoveParam(int schedule)
            {
                if (!ContainsParam(schedule))
                {
                    return;
                }

                parameters.Remove(schedule);
            }

            public bool ContainsParam(int schedule)
            {
                return parameters.ContainsKey(schedule);
            }

            public static int GetId(ReferenceItem item)
            {
                return item.Id;
            }

            public static int GetNumber(ReferenceItem item)
            {
                return item.Number;
            }

            /// <summary>
            /// Serves as the converter delegate in Items and RemovedValues.
            /// </summary>
            public static T GetItem(ReferenceItem item)
            {
                return item.Value;
            }

            /// <summary>
            /// Two items are equal when they are the same object, or when both have the same
            /// positive Id; a new item with a negative id equals only itself. The List lookups
            /// below, such as items.Contains, removedItems.Remove and IsRemoved, rely on this.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (this.Id > 0 && ((ReferenceItem)obj).Id > 0
                    && this.Id == ((ReferenceItem)obj).Id)
                {
                    return true;
                }
                
                return false;
            }

            public override int GetHashCode()
            {
                return Id;
            }

            /// <summary>
            /// Orders by Number only, so items with equal numbers compare as equal.
            /// </summary>
            public int CompareTo(ReferenceItem other)
            {
                return this.Number.CompareTo(other.Number);
            }

            /// <summary>
            /// Accepts a schedule only if Value is a Phonogram. For a Local plan that has its own
            /// schedule, the schedule must match that one; for other plans it must be among
            /// ScheduleItems, unless it is -1 or the plan has no Network. Example: a Local plan
            /// with schedule 7 accepts 7, and rejects 8 with a log entry.
            /// </summary>
            private bool Check(int schedule)
            {
                var phonogram = Value as Phonogram;
                if (phonogram == null)
                {
                    return false;
                }

                if (phonogram.MediaPlan.PlanType == MediaPlanType.Local)
                {
                    if (phonogram.MediaPlan.Schedule != null && phonogram.MediaPlan.Schedule.Id != schedule)
                    {
                        DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG",
                            string.Format("Mediaplan {0} contains other schedule (scheduleId:{1}) data", phonogram.MediaPlan.Name, schedule), EVT_LOG_TYPE.DL_ERROR);
                        return false;
                    }
                }
                else
                {
                    if (schedule != -1 && phonogram.MediaPlan.Network != null)
                    {
                        if (!phonogram.MediaPlan.ScheduleItems.Exists(delegate(Schedule testSched) { return testSched.Id == schedule; }))
                        {
                            DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG",
                            string.Format("Mediaplan {0} contains other schedule (scheduleId:{1}) data", phonogram.MediaPlan.Name, schedule), EVT_LOG_TYPE.DL_ERROR);
                            return false;
                        }
                    }
                }


                return true;
            }
        }

        /// <summary>
        /// Shared by every ReferenceSet&lt;T&gt; of one T and by its ReferenceItem. It is
        /// decremented before each use, so it only hands out negative ids.
        /// </summary>
        private static int newObjID = 0;

        private readonly List<ReferenceItem> items;
        /// <summary>
        /// Items taken out by Remove, RemoveAt or Clear, or replaced through the indexer. Insert
        /// can bring them back with their old id and number; Eliminate bypasses this list.
        /// </summary>
        private readonly List<ReferenceItem> removedItems;
        /// <summary>
        /// Schedule ids registered with AddParameter. Each is applied to items as they are
        /// inserted, not to items already present.
        /// </summary>
        private List<int> parameters;
        private Dictionary<int, PositionAttribute> parametersDefaultValues;
        
        /// <summary>
        /// Maps item Id to its position in items, and must be rewritten whenever positions shift,
        /// which ReindexFrom does.
        /// </summary>
        private Dictionary<int, int> idMapping = new Dictionary<int, int>(); 

        public ReferenceSet()
        {
            items = new List<ReferenceItem>();
            removedItems = new List<ReferenceItem>();
            parameters = new List<int>();
            parametersDefaultValues = new Dictionary<int, PositionAttribute>();
        }
        
        public IEnumerable<T> Items
        {
            get { return Algorithms.Convert(this.items, ReferenceItem.GetItem); }
        }
        
        public IEnumerable<T> RemovedValues
        {
            get
            {
                return Algorithms.Convert(removedItems, ReferenceItem.GetItem);
            }
        }

        /// <summary>
        /// Items created in memory, recognised by their negative ids.
        /// </summary>
        public IEnumerable<ReferenceItem> AddedItems
        {
            get
            {
                return items.Where(item => item.Id < 0);
            }
        }

        public IEnumerable<ReferenceItem> RemovedItems
        {
            get
            {
                return removedItems;
            }
        }

        public int RemovedItemsCount
        {
            get { return removedItems.Count; }
        }

        /// <summary>
        /// After this, Insert can no longer restore earlier removed items and RemovedItems reports
        /// nothing.
        /// </summary>
        public void ClearRemovedItems()
        {
            removedItems.Clear();
        }
        
        public void AddParameter(int schedule)
        {
            parameters.Add(schedule);
            parametersDefaultValues[schedule] = new PositionAttribute();
        }

        /// <summary>
        /// The given default replaces any earlier default for the same schedule.
        /// </summary>
        public void AddParameter(int schedule, PositionAttribute value)
        {
            parameters.Add(schedule);
            parametersDefaultValues[schedule] = value;
        }

        public ReferenceItem FindReference(Predicate<ReferenceItem> p)
        {
            return items.Find(p);
        }

        public List<ReferenceItem> FindAll(Predicate<ReferenceItem> p)
        {
            return items.FindAll(p);
        }
        
        public bool Exists(Predicate<ReferenceItem> p)
        {
            return items.Exists(p);
        }

        /// <summary>
        /// Appends through Insert, so the same duplicate check and default attributes apply.
        /// </summary>
        public void Add(ReferenceItem item)
        {
            Insert(this.Count, item);
        }

        /// <summary>
        /// Moves every item to the removed list and empties the id map, so Contains and GetById
        /// find nothing afterwards.
        /// </summary>
        public void Clear()
        {
            removedItems.AddRange(items);
            items.Clear();
            idMapping.Clear();
        }

        /// <summary>
        /// Membership is by id through the map, not by Equals, so any item whose id is mapped
        /// reports true.
        /// </summary>
        public bool Contains(ReferenceItem item)
        {
            return Contains(item.Id);
        }

        public bool Contains(int itemId)
        {
            return idMapping.ContainsKey(itemId);
        }

        public void CopyTo(ReferenceItem[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Finds the item by id and removes it through RemoveAt, so it is recorded as removed;
        /// returns false when the id is not in the set.
        /// </summary>
        public bool Remove(ReferenceItem item)
        {
            int index = IndexOfId(item.Id);
            if (index >= 0)
            {
                RemoveAt(index);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Like Remove, but the item is not recorded in the removed list, so RemovedItems never
        /// reports it and Insert cannot restore it.
        /// </summary>
        public bool Eliminate(ReferenceItem item)
        {
            int index = IndexOfId(item.Id);
            if (index >= 0)
            {
                idMapping.Remove(item.Id);
                items.RemoveAt(index);
                ReindexFrom(index);
                return true;
            }

            return false;
        }

        public IEnumerator<ReferenceItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Returns one more than the largest Number, or 1 for an empty set; for numbers 2, 5 and 3
        /// it returns 6, and gaps are not reused.
        /// </summary>
        public int GetNewNumber()
        {
            int max_num = 0;

            foreach (ReferenceItem item in items)
            {
                max_num = max_num > item.Number ? max_num : item.Number;
            }
            
            max_num++;
            return max_num;
        }

        /// <summary>
        /// Gives the items the numbers 1 to n in current list order.
        /// </summary>
        private void ReNumbered()
        {
            int counter = 1;
            foreach (ReferenceItem item in items)
            {
                item.Number = counter++;
            }
        }

        /// <summary>
        /// Returns the first item whose Value equals the given value, or null; Insert uses it to
        /// find a removed item to restore.
        /// </summary>
        private static ReferenceItem Find(IEnumerable<ReferenceItem> seq, T item)
        {
            foreach (ReferenceItem ri in seq)
            {
                if (ri.Value.Equals(item))
                {
                    return ri;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses ReferenceItem.Equals, so a different object with the same positive Id is found as
        /// well.
        /// </summary>
        public int IndexOf(ReferenceItem item)
        {
            return items.IndexOf(item);
        }

        public int IndexOf(Predicate<ReferenceItem> predicate)
        {
            for (int i = 0; i < this.Count; i++)
                if (predicate(this.items[i])) return i;
            return -1;
        }

        public void Add(int? block_id, TimeSpan? block_time, T item)
        {
            Insert(this.Count, block_id, block_time, item);
        }

        /// <summary>
        /// Restores a removed item that holds an equal value, keeping its Id, Number and block
        /// fields and ignoring the block arguments. Otherwise it builds a new item with the next
        /// negative id and the number from GetNewNumber.
        /// </summary>
        public void Insert(int index, int? block_id, TimeSpan? block_time, T item)
        {
            ReferenceItem existingItem = ReferenceSet<T>.Find(removedItems, item);
            ReferenceItem refItem = existingItem != null ? existingItem : new ReferenceItem(item, --newObjID, block_id, block_time, GetNewNumber());
            Insert(index, refItem);
        }

        /// <summary>
        /// Always builds a new item with a fresh negative id and the next number. The indexer
        /// setter then records the old item as removed, since the new item cannot equal it.
        /// </summary>
        public void Change(int index, int? block_id, TimeSpan? block_time, T item)
        {
            ReferenceItem refItem = new ReferenceItem(item, --newObjID, block_id, block_time, GetNewNumber());
            this[index] = refItem;
        }

        /// <summary>
        /// If no equal item is present, inserts the item at index, shifts the map entries from
        /// there, gives it each registered schedule's default and takes it off the removed list. An
        /// equal item already present is overwritten at its own position, not at index, and its map
        /// entry stays.
        /// </summary>
        public void Insert(int index, ReferenceItem item)
        {
            if (!items.Contains(item))
            {
                items.Insert(index, item);
                ReindexFrom(index);
                foreach (int param in parameters)
                {
                    var value = new PositionAttribute(this.parametersDefaultValues[param]);
                    // The copy gets its own DiscountsIdentifiers list, so items do not share one
                    // list with the stored default.
                    value.DiscountsIdentifiers = new List<int>(value.DiscountsIdentifiers);
                    // A restored item that already has this schedule keeps its old attribute,
                    // since AddParam refuses duplicates.
                    item.AddParam(param, value);
                }
                removedItems.Remove(item);
            }
            else
            {
                int i = this.IndexOf(item);
                if (i >= 0 && i < items.Count)
                {
                    items[i] = item;
                }
            }
        }

        /// <summary>
        /// Moves the item to index, appending it when index is past the end after the removal, then
        /// rebuilds the map and renumbers all items. Example: A, B, C with Swap(0, C) gives C, A,
        /// B, numbered 1, 2, 3.
        /// </summary>
        public void Swap(int index, ReferenceItem item)
        {
            items.Remove(item);
            if (index < items.Count)
            {
                items.Insert(index, item);
            }
            else
            {
                items.Add(item);
            }

            ReindexFrom(0);
            ReNumbered();
        }

        /// <summary>
        /// Numbers sort positions 1, 2, … in list order among items that have this schedule; items
        /// without it are skipped and take no number.
        /// </summary>
        public void UpdateSortPositions(int schedule_id)
        {
            int counter = 1;

            foreach (ReferenceItem item in this.items)
            {
                if (item.ContainsParam(schedule_id))
                {
                    item[schedule_id].SortPosition = counter++;
                }
            }
        }

        /// <summary>
        /// Re-keys the map entry from itemId to item.Id at the same position. The list itself is
        /// not changed, so GetById(item.Id) returns whatever item already sits at that index.
        /// Returns false when itemId is unknown.
        /// </summary>
        public bool Update(int itemId, ReferenceItem item)
        {
            int index = IndexOfId(itemId);
            if (index == -1)
            {
                return false;
            }

            if (!idMapping.Remove(itemId))
            {
                return false;
            }
            idMapping.Add(item.Id, index);
            return true;
        }

        public bool IsRemoved(ReferenceItem item)
        {
            return removedItems.Contains(item);
        }

        /// <summary>
        /// Records the item as removed, drops its map entry and moves the later entries down by
        /// one.
        /// </summary>
        public void RemoveAt(int index)
        {
            removedItems.Add(items[index]);
            idMapping.Remove(items[index].Id);
            items.RemoveAt(index);
            ReindexFrom(index);
        }

        /// <summary>
        /// Rewrites map entries from index to the end; callers use it only where positions before
        /// index have not moved.
        /// </summary>
        private void ReindexFrom(int index)
        {
            for (int i = index; i < items.Count; i++)
            {
                idMapping[items[i].Id] = i;
            }
        }

        public ReferenceItem this[int index]
        {
            get
            {
                return items[index];
            }
           
            // Assigning an item equal to the current one changes nothing. Otherwise the old item
            // goes to the removed list, the new one gets the registered defaults and leaves the
            // removed list, and the map swaps the old id for the new one at this position.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                if (!this[index].Equals(value))
                {
                    removedItems.Add(items[index]);

                    foreach (int param in this.parameters)
                    {
                        var attr = new PositionAttribute(this.parametersDefaultValues[param]);
                        attr.DiscountsIdentifiers = new List<int>(attr.DiscountsIdentifiers);
                        value.AddParam(param, attr);
                    }
                    removedItems.Remove(value);

                    idMapping.Remove(items[index].Id);

                    items[index] = value;
                    idMapping[value.Id] = index;
                }
            }
        }

        /// <summary>
        /// Takes every item in either list out of its place, then puts leftItems in front and
        /// rightItems at the end in their given order; the rest keep their relative order between
        /// them. Example: A, B, C, D with left [D] and right [A] gives D, B, C, A. Numbers are not
        /// changed.
        /// </summary>
        public void ManualSort(List<ReferenceItem> leftItems, List<ReferenceItem> rightItems)
        {
            items.RemoveAll(item => leftItems.Contains(item) || rightItems.Contains(item));
            items.InsertRange(0, leftItems);
            items.AddRange(rightItems);
            ReindexFrom(0);
        }

        /// <summary>
        /// Sorting moves items, so the whole map is rebuilt; Number keeps its old value.
        /// </summary>
        public void Sort(Comparison<ReferenceItem> comparison)
        {
            items.Sort(comparison);
            ReindexFrom(0);
        }

        public void Sort(IComparer<ReferenceItem> comparer)
        {
            items.Sort(comparer);
            ReindexFrom(0);
        }

        public ReferenceItem GetById(int id)
        {
            int index;
            if (this.idMapping.TryGetValue(id, out index))
            {
                return this.items[index];
            }
            return null;
        }

        public int IndexOfId(int id)
        {
            int index;
            if (this.idMapping.TryGetValue(id, out index))
            {
                return index;
            }
            return -1;
        }
       
        /// <summary>
        /// Snapshot of item ids in list order, since GetHashCode returns Id.
        /// </summary>
        private readonly List<int> _defaultItemsHashCodes = new List<int>();

        public void UpdateItemsDefaultState()
        {
            _defaultItemsHashCodes.Clear();
            items.ForEach(x => _defaultItemsHashCodes.Add(x.GetHashCode()));
        }

        /// <summary>
        /// Reports a change when the count differs, or when any position holds a different id than
        /// at the last UpdateItemsDefaultState; changes inside an item, such as Number or
        /// attributes, are not seen. Example: a snapshot of 1, 2, 3 against current ids 2, 1, 3
        /// returns true.
        /// </summary>
        public bool IsItemsModified()
        {
            if (_defaultItemsHashCodes.Count != items.Count)
            {
                return true;
            }

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].GetHashCode() != _defaultItemsHashCodes[i])
                {
                    return true;
                }
            }

            return false;
        }

    }
}
