/*
 * Wraps an IBroadcast for filtering, adding a list of interval items and its own model state. Id
 * and Name are read from the wrapped broadcast. Color reads and writes pass through to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using D23API.Base;
using D23API.Broadcasts.Models;

namespace MediaPlanner.ObjectModel
{
    public class BroadcastFilter : IBroadcast, INotifyPropertyChanged
    {
        public BroadcastFilter(IBroadcast b)
        {
            broadcast = b;
            Description = new List<BroadcastIntervalItem>();
        }

        public int Id
        {
            // The wrapped broadcast must also implement IBaseModel, or this cast throws.
            get { return ((IBaseModel)broadcast).Id; }
        }

        public string Name
        {
            get { return broadcast.Name; }
            // Always throws; the name can only change on the wrapped broadcast.
            set { throw new Exception("Can`t set broadcast name"); }
        }

        public IBroadcast Broadcast
        {
            get { return broadcast; }
        }

        public int? Color
        {
            get { return broadcast.Color; }
            set { broadcast.Color = value; }
        }

        public List<BroadcastIntervalItem> Description { get; set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IBaseModel Members

        public ModelStateEnum ModelState { get; private set; }

        /// <summary>
        /// Stores the state on this wrapper only and ignores the forced argument.
        /// </summary>
        public void SetModelState(ModelStateEnum state, bool forced = false)
        {
            ModelState = state;
        }

        #endregion

        private readonly IBroadcast broadcast;
    }
}
