/*
 * Collects AirTimeInfoDif records into one serializable list. Items are only appended, through the
 * constructor or AddAirTimeDiffItems, and are read back through the enumerable and its count.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types
{    
    [DataContract(Namespace = "http://solrovan.ru")]
    public class MediaScheduleAirTimeDif : IMediaScheduleAirTimeDif
    {
        /// <summary>
        /// The list field itself is the data member, so serialization carries the items while the
        /// read-only properties stay out of the contract.
        /// </summary>
        [DataMember]
        protected List<AirTimeInfoDif> airTimeInfoDifs = new List<AirTimeInfoDif>();

        public MediaScheduleAirTimeDif()
        {
        }

        public MediaScheduleAirTimeDif(IEnumerable<AirTimeInfoDif> airTimeDiffs)
        {
            AddAirTimeDiffItems(airTimeDiffs);
        }
        
        public void AddAirTimeDiffItems(IEnumerable<AirTimeInfoDif> runtimeDiffs)
        {
            // AddRange throws ArgumentNullException on a null sequence, and it keeps duplicates.
            airTimeInfoDifs.AddRange(runtimeDiffs);
        }

        public IEnumerable<AirTimeInfoDif> AirTimeInfoDifs
        {
            get { return airTimeInfoDifs; }
        }

        public int AirTimeDifsCount
        {
            get { return airTimeInfoDifs.Count; }
        }
    }
}
