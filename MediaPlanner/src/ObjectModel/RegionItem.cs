using System;
using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A named region preset of a network.
    /// </summary>
    [Serializable]
    public class RegionItem : ICloneable
    {
        public RegionItem(int networkId, string name)
        {
            NetworkId = networkId;
            Name = name;
        }

        public int NetworkId { get; set; }

        public string Name { get; set; }

        /// <summary>The schedules of the preset (null until one is added).</summary>
        public List<Schedule> ScheduleItems { get; set; }

        public object Clone()
        {
            var clone = (RegionItem)MemberwiseClone();
            clone.ScheduleItems = ScheduleItems != null ? new List<Schedule>(ScheduleItems) : null;
            return clone;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
