/*
 * A record of a day closed for a network. It holds an identifier, a network id and the date, and
 * all three can be set freely.
 */
using System;

namespace MediaPlanner.ObjectModel
{
    public class ClosedDay
    {
        #region Properties

        // Идентификатор.
        private int id;

        // Идентификатор сетки.
        private int networkId;

        // День.
        private DateTime day;

        #endregion

        #region Constructors 

        public ClosedDay()
        {

        }

        /// <summary>
        /// The scheduleId argument is stored as NetworkId; Id stays 0 until it is set.
        /// </summary>
        public ClosedDay(int scheduleId, DateTime day)
        {
            networkId = scheduleId;
            // The day keeps its time part. ClosedDayPred compares Day with ==, so 10:00 on a date
            // does not match midnight of the same date.
            this.day = day;
        }

        #endregion

        #region Get/Set

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public int NetworkId
        {
            get
            {
                return networkId;
            }
            set
            {
                networkId = value;
            }
        }

        public DateTime Day
        {
            get
            {
                return day;
            }
            set
            {
                day = value;
            }
        }

        #endregion

    }
}
