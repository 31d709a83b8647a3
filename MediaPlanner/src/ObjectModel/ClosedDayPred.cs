/*
 * A predicate that matches a ClosedDay by its network id and its exact day value.
 */
using System;

namespace MediaPlanner.ObjectModel
{
    public class ClosedDayPred
    {
        #region Properties

        private int NetworkId;
        private DateTime Day;

        #endregion

        #region Constructor

        public ClosedDayPred(int networkId, DateTime day)
        {
            NetworkId = networkId;
            Day = day;
        }

        #endregion

        #region Methods 

        public bool ContainsDay(ClosedDay closedDay)
        {
            // DateTime equality compares ticks, so the same date with different times does not
            // match; a null closedDay throws.
            return (closedDay.NetworkId == NetworkId && closedDay.Day == Day);
        }

        #endregion
    }
}
