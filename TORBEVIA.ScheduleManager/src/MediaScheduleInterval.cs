/*
 * Represents a date range of one media schedule as a view over a shared IMediaBlockStore. Blocks
 * asks the store again on every read, and nothing is copied into the interval. The Send methods
 * let outside code raise the interval's change events for its subscribers. Edit operations created
 * by BeginEdit are kept in a synchronized collection until they are cancelled or raise their own
 * dispose event, and Find looks them up by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager
{
    public class MediaScheduleInterval : IMediaScheduleInterval, IMediaScheduleIntervalChange, IMediaScheduleIntervalStateChange, IMediaScheduleIntervalEditor
    {
        public event ScheduleIntervalDispose OnScheduleIntervalDispose;
        public event EventHandler<ScheduleChangedEventArgs> ScheduleBlockChanged;
        public event EventHandler<MediaScheduleAirTimeDif> ScheduleAirTimeChanged;
        public event EventHandler<RuntimeCalculatable> CalculatedItemsChanged;
        public event EventHandler<RuntimeCalculatable> ScheduleRuntimeCalculatableChanged;
        public event EventHandler<MediaScheduleState> ScheduleStateChanged;

        /// <summary>
        /// SynchronizedCollection locks around each add and remove, so operations can be added and
        /// removed from different threads.
        /// </summary>
        SynchronizedCollection<IEditOperation> editOperations = new SynchronizedCollection<IEditOperation>();

        public MediaScheduleInterval(IMediaSchedule schedule, DateTime from, DateTime to, IMediaBlockStore store)
        {
            // A fresh Guid string gives each interval built this way a distinct id. The other
            // constructor takes the id from the caller.
            intervalId = Guid.NewGuid().ToString();

            mediaSchedule = schedule;
            blockStore = store;

            SetInterval(from, to);
        }

        public MediaScheduleInterval(IMediaSchedule schedule, string intId, DateTime from, DateTime to, IMediaBlockStore store)
        {
            mediaSchedule = schedule;
            intervalId = intId;
            blockStore = store;

            SetInterval(from, to);
        }

        #region Interfaces Members
        string intervalId;
        public string Id
        {
            get
            {
                return intervalId;
            }
        }

        public string ScheduleId
        {
            get
            {
                return mediaSchedule.Id;
            }
        }

        DateTime intervalBegin;
        public DateTime BeginDate
        {
            get
            {
                return intervalBegin;
            }
        }

        DateTime intervalEnd;
        public DateTime EndDate
        {
            get
            {
                return intervalEnd;
            }
        }

        IMediaBlockStore blockStore;
        public IEnumerable<IMediaBlock> Blocks
        {
            get
            {
                // Every read queries the store for the current range, so a later SetInterval
                // changes what Blocks returns.
                return blockStore.Get(intervalBegin, intervalEnd);
            }
        }

        IMediaSchedule mediaSchedule;

        public void Dispose()
        {
            // Returns at once when already disposed, so the dispose event is raised at most once.
            if (isDisposed)
                return;

            // The flag is set only after the event, so handlers still see IsDisposed as false.
            if(OnScheduleIntervalDispose != null)
            OnScheduleIntervalDispose(this);

            isDisposed = true;
        }
        bool isDisposed;

        public bool IsDisposed
        {
            get
            {
                return isDisposed;
            }
        }

        public IMediaSchedule Schedule
        {
            get
            {
                return mediaSchedule;
            }
        }

        public bool Intersect(IMediaScheduleInterval interval)
        {
            // Both ends are inclusive. For example, intervals [1,5] and [5,9] intersect because
            // they share the point 5.
            if (BeginDate <= interval.EndDate && interval.BeginDate <= EndDate)
                return true;

            return false;
        }

        public bool Intersect(DateTime date)
        {
            // Unlike the interval overload, the end is exclusive. A date equal to EndDate returns
            // false, while a date equal to BeginDate returns true.
            if (date >= BeginDate && date < EndDate)
                return true;

            return false;
        }
        #endregion

        #region IMediaScheduleIntervalEditor implementation
        /// <summary>
        /// Stores both bounds as given, with no check that from is not after to.
        /// </summary>
        public void SetInterval(DateTime from, DateTime to)
        {
            intervalBegin = from;
            intervalEnd = to;
        }
        #endregion

        public override string ToString()
        {
            return String.Format("Interval Id:{0}, interval range:[{1},{2}], ScheduleId:{3} ",
                            intervalId, intervalBegin, intervalEnd, ScheduleId);
        }

        #region IMediaScheduleIntervalChange implementation
        public void SendBlockChangedEvent(ScheduleChangedEventArgs changeEvent)
        {
            if (ScheduleBlockChanged != null)
                ScheduleBlockChanged(this, changeEvent);
        }

        public void SendAirTimeChangedEvent(MediaScheduleAirTimeDif changeEvent)
        {
            if (ScheduleAirTimeChanged != null)
                ScheduleAirTimeChanged(this, changeEvent);
        }

        public void SendCalculatedItems(RuntimeCalculatable calculatableEvent)
        {
            if (CalculatedItemsChanged != null)
                CalculatedItemsChanged(this, calculatableEvent);
        }

        public void SendRealtimeChangedEvent(RuntimeCalculatable eventArgs)
        {
        }
        #endregion

        public void SendScheduleStateChangeEvent(MediaScheduleState stateEvent)
        {
            if (ScheduleStateChanged != null)
                ScheduleStateChanged(this, stateEvent);
        }


        #region IMediaEditOperation Members
        public IEditOperation BeginEdit(Editor.EditOperationInfo operationInfo)
        {
            // The store is passed with an as cast, so the operation receives null when the store
            // does not implement IMediaBlockStoreEditor.
            Editor.EditOperation editOperation = new Editor.EditOperation(this,
                                            this.blockStore as IMediaBlockStoreEditor,
                                            operationInfo);

            // The operation removes itself from editOperations through this handler when it is
            // disposed.
            editOperation.OnEditOperationDispose += OnEditOperationDispose;

            editOperations.Add(editOperation);

            return editOperation;
        }

        public IEditOperation BeginEdit(IEditOperationWcf operation)
        {
            // Same as the other BeginEdit, but the operation is built from an IEditOperationWcf.
            Editor.EditOperation editOperation = new Editor.EditOperation(this,
                                            this.blockStore as IMediaBlockStoreEditor,
                                            operation);

            editOperation.OnEditOperationDispose += OnEditOperationDispose;

            editOperations.Add(editOperation);

            return editOperation;
        }

        public void CancelEdit(IEditOperation editOperation)
        {
            // A null operation is ignored.
            if (editOperation == null)
                return;

            IEditOperationCommit operationCommit = editOperation as IEditOperationCommit;
            // Cancellation runs before removal from the list.
            operationCommit.CancelOperation();
            editOperations.Remove(editOperation);
            editOperation = null;
        }

        public void EndEdit(IEditOperation editOperation)
        {
            if (editOperation == null)
                return;

            IEditOperationCommit operationCommit = editOperation as IEditOperationCommit;
            // Committing does not remove the operation from editOperations. It stays there until
            // its dispose event fires.
            operationCommit.CommitOperation();
        }

        public IEditOperation Find(string editOperationId)
        {
            // Returns null when no tracked operation has the given id.
            return editOperations.FirstOrDefault(x => x.Id == editOperationId);
        }

        void OnEditOperationDispose(IEditOperation editOperation)
        {
            editOperations.Remove(editOperation);
        }
        #endregion
    }
}
