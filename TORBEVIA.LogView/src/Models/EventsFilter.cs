/*
 * Filters log items by event. On first use, Events builds a name-sorted, checkable copy of the
 * shared event registry. The filter then subscribes to the registry's change event and re-raises
 * each insertion with its sorted position. QueryExpression turns the ticked entries into an OR of
 * main and sub index tests, and EventsView renders the same selection as text. Dispose removes the
 * subscription; until then the registry's event holds a reference to this filter.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using TORBEVIA.ExpressionFilter;
using TORBEVIA.LogView.Properties;
using TORBEVIA.Core;
using System.ComponentModel.Composition;
using System.Linq;
using LinqKit;

namespace TORBEVIA.LogView.Models
{
    /// <summary>
    /// Positions in this filter's name-sorted lists, not registry indices; SubIndex -1 marks a main
    /// event.
    /// </summary>
    public struct EventFilterEventParam
    {
        public int MainIndex;
        public int SubIndex;

        public EventFilterEventParam(int mainIndex): this(mainIndex , -1)
        {
        }

        public EventFilterEventParam(int mainIndex, int subIndex)
        {
            this.MainIndex = mainIndex;
            this.SubIndex = subIndex;
        }

        public bool IsMainEvent()
        {
            return SubIndex == -1;
        }
    }

    public class EventsFilter : FilterBase<EventsFilterEnum?, LogItem>, IDisposable
    {
        /// <summary>
        /// Reused by EventsView and cleared after each use, without any lock.
        /// </summary>
        private System.Text.StringBuilder _sb = new System.Text.StringBuilder();
        private List<EventRecordCheckable> _events;
        /// <summary>
        /// Guards _events and the Children lists of its records.
        /// </summary>
        private object _syncObject = new object();

        public EventsFilter() : base(EventsFilterEnum.Equal, String.Empty, new EventsFilterEnum?[] { EventsFilterEnum.Not }) { }

        public EventRecordCheckable[] Events
        {
            get
            {
                // The first check runs without the lock. The second check under the lock lets only
                // one caller build the list and subscribe.
                if(_events != null)
                {
                    using (new DbgLock(_syncObject))
                    {
                        return _events.ToArray();
                    }
                }
                using (new DbgLock(_syncObject))
                {
                    if (_events != null)
                        return _events.ToArray();

                    EventRecord[] mainEvents = EventCollection.Instance.Events;
                    // The handler takes the same _syncObject, so a notice raised during the build
                    // waits until _events exists and is filled.
                    EventCollection.Instance.EventRecordChanged += EventRecordChangedHandler;
                    _events = new List<EventRecordCheckable>(mainEvents.Length);
                    foreach (EventRecord mainEvent in mainEvents)
                    {
                        EventRecord[] subEvents;
                        using (new DbgLock(mainEvent.Children))
                        {
                            subEvents = mainEvent.Children.ToArray();
                        }
                        // New records start unchecked; capacity is sized to the current number of
                        // sub-events.
                        EventRecordCheckable record = new EventRecordCheckable(mainEvent.Name, mainEvent.Index, subEvents.Length);
                        foreach (EventRecord subEvent in subEvents)
                        {
                            EventRecordCheckable obj = new EventRecordCheckable(subEvent.Name, subEvent.Index, 0);
                            record.Children.Add(obj);
                        }
                        // Sorting by name makes list positions differ from registry indices, so
                        // Index is kept for building the query.
                        record.Children.Sort(EventRecordCheckable.CompareEventRecordCheckable);
                        _events.Add(record);
                    }
                    _events.Sort(EventRecordCheckable.CompareEventRecordCheckable);
                    return _events.ToArray();
                }
            }
        }

        private void EventRecordChangedHandler(EventRecordParam evt)
        {
            EventFilterEventParam evtRaise;
            EventRecordCheckable parent;
            using (new DbgLock(_syncObject))
            {
                if (evt.IsMainEvent())
                {
                    // A new main event starts unchecked, and the position raised is where it lands
                    // after sorting.
                    parent = new EventRecordCheckable(evt.Name, evt.ID, 4);
                    _events.Add(parent);
                    _events.Sort(EventRecordCheckable.CompareEventRecordCheckable);
                    evtRaise = new EventFilterEventParam(_events.IndexOf(parent));
                }
                else
                {
                    // The parent is found by its registry index; if no copy has it, the notice is
                    // dropped and nothing is raised.
                    int parentIndex = _events.FindIndex(o => o.Index == evt.ID);
                    if (parentIndex == -1)
                        return;
                    parent = _events[parentIndex];
                    // The new sub-event takes a ticked parent's state, so a fully ticked category
                    // stays fully ticked; a parent that is null or false gives false.
                    EventRecordCheckable item = new EventRecordCheckable(evt.Name, evt.SubID, 0, parent.IsChecked.GetValueOrDefault(false));
                    parent.Children.Add(item);
                    parent.Children.Sort(EventRecordCheckable.CompareEventRecordCheckable);
                    evtRaise = new EventFilterEventParam(parentIndex, parent.Children.IndexOf(item));
                }
            }
            // Raised after the lock block, so subscribers do not run while _syncObject is held.
            OnEventRecordChanged(evtRaise);

        }

        public event Action<EventFilterEventParam> EventRecordChanged;

        private void OnEventRecordChanged(EventFilterEventParam filterParam)
        {
            if (EventRecordChanged != null)
                EventRecordChanged(filterParam);
        }

        #region Implementation


        public override Expression<Func<LogItem, bool>> QueryExpression
        {
            get
            {
                // GetValueOrDefault(true) keeps fully ticked (true) and partly ticked (null)
                // entries and drops unticked ones; with none left, the query is null.
                List<EventRecordCheckable> checkedEvents = Events.Where(o => o.IsChecked.GetValueOrDefault(true)).ToList();
                if (checkedEvents.Count == 0)
                    return null;
                // Seeded with false so that each match can be added with Or.
                Expression<Func<LogItem, bool>> rv = (o) => false;

                // Ordering by HasValue puts fully ticked entries before partly ticked ones.
                // Unticked entries were already removed, so the first branch only sees null. For
                // example, A ticked at index 2 and B partly ticked at 7 with child 5 give false ||
                // Main==2 || (Main==7 && Sub==5).
                foreach (var item in checkedEvents.OrderByDescending(o => o.IsChecked.HasValue))
                {
                    // Partly ticked category: match only its ticked children by main and sub index.
                    if (item.IsChecked == false || item.IsChecked == null)
                    {
                        foreach (var subItem in item.Children)
                        {
                            if (subItem.IsChecked == true)
                                rv = rv.Or((o) => o.MainEventID == item.Index && o.SubEventID == subItem.Index);
                        }
                    }
                    else
                        rv = rv.Or((o) => o.MainEventID == item.Index);
                }

                // LinqKit's Expand inlines the nested expressions that Or built, leaving a single
                // expression tree.
                return rv.Expand();
            }
        }

        public string EventsView
        {
            get
            {
                // Uses the same selection and order as QueryExpression, producing text such as
                // "Net.*; Disk.[Read; Write; ]; ".
                List<EventRecordCheckable> checkedEvents = Events.Where(o => o.IsChecked.GetValueOrDefault(true)).ToList();

                if (checkedEvents.Count == 0)
                    return Resources.SelectFilterMessage;

                foreach (var item in checkedEvents.OrderByDescending(o => o.IsChecked.HasValue))
                {
                    if (item.IsChecked == true)
                        _sb.AppendFormat("{0}.*; ", item.Name);
                    else
                    {
                        _sb.AppendFormat("{0}.[", item.Name);
                        foreach (var subItem in item.Children)
                        {
                            if (subItem.IsChecked == true)
                                _sb.AppendFormat("{0}; ", subItem.Name);
                        }
                        _sb.Append("]; ");
                    }
                }
                string rv = _sb.ToString();
                _sb.Clear();
                return rv;
            }
        }

        public override string ViewCondition
        {
            get
            {
                // Puts the Not resource before the Equal text when Not is set, and an empty string
                // otherwise.
                return String.Format("{0} {1}", Not ? Resources.Not : String.Empty, Resources.Equal);
            }
        }

        #endregion

        public void Dispose()
        {
            // Removes the handler added by the first read of Events.
            EventCollection.Instance.EventRecordChanged -= EventRecordChangedHandler;
        }
    }
}
