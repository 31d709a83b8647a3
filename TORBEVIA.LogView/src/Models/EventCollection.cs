/*
 * Process-wide registry that gives each event name a fixed index: main events sit in one list, and
 * each has its own list of sub-events. A lookup by an unknown name appends a new entry, so an
 * index that has been handed out stays valid. New entries are announced through EventRecordChanged
 * after the lock is released. Each list is locked separately with DbgLock, and Events returns a
 * snapshot array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core;

namespace TORBEVIA.LogView.Models
{
    public class EventCollection
    {
        /// <summary>
        /// Single shared instance; the protected constructor allows other instances only through
        /// subclasses.
        /// </summary>
        public static readonly EventCollection Instance = new EventCollection();

        private List<EventRecord> _mainEventsList = new List<EventRecord>();

        protected EventCollection()
        {
        }

        public EventRecord[] Events
        {
            get
            {
                using (new DbgLock(_mainEventsList))
                {
                    return _mainEventsList.ToArray();
                }
            }
        }

        public string GetNameOfMainEvent(int index)
        {
            string rv = null;

            using (new DbgLock(_mainEventsList))
            {
                // An index past the end yields null instead of throwing; a negative index still
                // throws from the list indexer.
                if (index < _mainEventsList.Count)
                    rv = _mainEventsList[index].Name;
            }

            return rv;
        }

        public int GetIndexOfMainEvent(string name)
        {
            int rv;

            using (new DbgLock(_mainEventsList))
            {
                rv = _mainEventsList.FindIndex(o => o.Name == name);
                if (rv != -1)
                    return rv;
                // The new entry's index is the count before the add; with 3 main events, a new
                // name gets index 3.
                rv = _mainEventsList.Count;
                _mainEventsList.Add(new EventRecord(name, rv, true));
            }
            // The notification is raised after the lock block, so handlers that read the
            // collection do not run while this method holds its lock.
            RaiseMainEventRecord(rv, name);
            return rv;
        }

        public int GetIndexOfSubEvent(int mainIndex, string name)
        {
            EventRecord mainEvent;
            using (new DbgLock(_mainEventsList))
            {
                // mainIndex must already exist; an unknown index throws from the list indexer.
                mainEvent = _mainEventsList[mainIndex];
            }
            int rv;
            bool isCreatedNew = false;
            using (new DbgLock(mainEvent.Children))
            {
                rv = mainEvent.Children.FindIndex(o => o.Name == name);
                if (rv == -1)
                {
                    rv = mainEvent.Children.Count;
                    mainEvent.Children.Add(new EventRecord(name, rv, false));
                    isCreatedNew = true;
                }
            }
            // Only a newly added sub-event is announced, and passing its index lets subscribers
            // tell it apart from a main event.
            if(isCreatedNew)
                RaiseMainEventRecord(mainIndex, name, rv);
            return rv;
        }

        public string GetNameOfSubEvent(int mainIndex, int subIndex)
        {
            EventRecord mainEvent, subEvent;
            using (new DbgLock(_mainEventsList))
            {
                mainEvent = _mainEventsList[mainIndex];
            }
            using (new DbgLock(mainEvent.Children))
            {
                subEvent = mainEvent.Children[subIndex];
            }

            return subEvent.Name;
        }

        public event Action<EventRecordParam> EventRecordChanged;

        private void RaiseMainEventRecord(int index, string name, int subIndex = -1)
        {
            if (EventRecordChanged != null)
                EventRecordChanged(new EventRecordParam(index, subIndex, name));
        }
    }
}
