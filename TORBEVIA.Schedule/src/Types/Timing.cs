/*
 * Keeps an ordered list of air-time records, serialized through the private field. Callers append
 * with AddAirTime, read the newest record with LastAirTimeItem and look one up by exact start
 * time. Update takes over another Timing's records, while Clone copies every record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace = "http://broadcast.example")]
    public class Timing : ITiming, ICloneable
    {
        [DataMember]
        private List<AirTimeItem> airTimeItems = new List<AirTimeItem>();

        public Timing() {
        }

        public IEnumerable<AirTimeItem> AirTimeItems {
            get { return airTimeItems; }
        }

        /// <summary>
        /// The list keeps insertion order, so this is the record added most recently, not the one
        /// with the latest time. It returns null when the list is empty instead of letting Last
        /// throw.
        /// </summary>
        public AirTimeItem LastAirTimeItem {
            get {
                if (airTimeItems.Count == 0) {
                    return null;
                }
                return airTimeItems.Last();
            }
        }

        public void AddAirTime(AirTimeItem airTime) {
            airTimeItems.Add(airTime);
        }

        public AirTimeItem FindAirTime(DateTime dateAirTime) {
            // The time must match exactly. It returns the first match in list order, or null when
            // none matches.
            return airTimeItems.Find(x => x.AirTime == dateAirTime);
        }

        public void Update(Timing timing) {
            // This builds a new list that holds the same AirTimeItem references, so both Timing
            // objects then share the records. Clone, by contrast, copies each record.
            airTimeItems = new List<AirTimeItem>(timing.AirTimeItems);
        }

        public object Clone() {
            var timing = new Timing();
            timing.airTimeItems = new List<AirTimeItem>(airTimeItems.Count);
            foreach (AirTimeItem item in airTimeItems) {
                timing.airTimeItems.Add((AirTimeItem) item.Clone());
            }
            return timing;
        }
    }
}
