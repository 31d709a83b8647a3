using System;
using System.Collections.Generic;
using MediaPlanner.DataAccess;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Media network.
    /// </summary>
    public class Network : BusinessEntity
    {
        #region Private fields

        private string name;
		
        #endregion

        #region Public constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <remarks>Sets id to -1.</remarks>
        public Network()
        {

        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="id">Network id.</param>
        public Network(int id)
            : base(id)
        {
            
        }

        #endregion

        #region Public accessors

        /// <summary>
        /// Gets or sets network name, i.e. channel name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the schedules belonging to the network.
        /// </summary>
        /// <param name="dbAccessor">Database accessor.</param>
        /// <returns>Schedules list.</returns>
        public List<Schedule> GetSchedulesList(MediaPlanDBAccessor dbAccessor)
        {
            return dbAccessor.GetSchedulesByNetwork(this);
        }

        /// <summary>
        /// Gets current tariff scale.
        /// </summary>
        /// <param name="scales">List of tariff scales.</param>
        /// <returns>Current tariff scale of the network. If not available, null.</returns>
        public TariffScale GetCurrentTariffScale(IEnumerable<TariffScale> scales)
        {
            return GetTariffScaleOnDate(DateTime.Now, scales);
        }

        /// <summary>
        /// Determines tariff scale on date.
        /// </summary>
        /// <param name="date">Determining date.</param>
        /// <param name="scales">Tariff scales.</param>
        /// <returns>Determined tariff scale if exists, null otherwise.</returns>
        public TariffScale GetTariffScaleOnDate(DateTime date, IEnumerable<TariffScale> scales)
        {
            // Picks the scale of this network whose BeginDate is the latest one not after date.
            // Example: scales beginning on 1 Jan and 1 Mar, date 15 Mar, gives the 1 Mar scale (14
            // days) over 1 Jan (73 days).
            var min_span = TimeSpan.MaxValue;
            TariffScale result = null;
            foreach (var scale in scales)
            {
                // Equals here is this network's own Equals applied to the scale's network, so
                // scales of other networks are skipped.
                if (!Equals(scale.Network)) continue;
                var span = date - scale.BeginDate;
                // A negative span means the scale starts after date and is ignored; with equal
                // spans the first scale in the sequence wins because of >=.
                if (span < TimeSpan.Zero || span >= min_span) continue;
                min_span = span;
                result = scale;
            }
            // Null when no scale of this network has begun by date, including when scales is
            // empty.
            return result;
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return name;
        }

        #endregion
    }
}
