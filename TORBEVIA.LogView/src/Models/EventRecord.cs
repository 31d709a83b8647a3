/*
 * Plain data for event names. EventRecord holds a name, its index and a list of child records.
 * EventRecordParam carries a change notice, where SubID -1 marks a main event.
 */
using System;
using System.Collections.Generic;

namespace TORBEVIA.LogView.Models
{
    public struct EventRecordParam
    {
        public int ID;
        public int SubID;
        public string Name;

        public EventRecordParam(int id, int subId, string name)
        {
            this.ID = id;
            this.SubID = subId;
            this.Name = name;
        }

        public EventRecordParam(int id, string name)
            : this(id, -1, name)
        {

        }

        public bool IsMainEvent()
        {
            return SubID == -1;
        }
    }

    public class EventRecord
    {
        public readonly string Name;
        public readonly int Index;
        public readonly List<EventRecord> Children;

        public EventRecord(string name, int index, bool hasChild)
        {
            this.Name = name;
            this.Index = index;
            // hasChild only chooses the initial capacity. Both paths give a non-null list, so
            // callers can lock and copy Children on sub-events as well.
            if (hasChild)
                Children = new List<EventRecord>();
            else
                Children = new List<EventRecord>(0);
        }
    }
}
