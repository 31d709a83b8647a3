/*
 * Collects matrix state notifications from any thread and replays them as events on whichever
 * thread calls CheckQueueState. AddStateToQueue appends under queueLocker and keeps at most one
 * entry per state. CheckQueueState drains a snapshot through GetStatesFromQueue and raises the
 * event for each state in queue order. Handlers run after the lock is released, so states added
 * while they run wait for the next CheckQueueState call.
 */
using System.Collections.Generic;
using D3API;
using D3API.Common.Generic;

namespace RouterManualControl
{

    public class MatrixStateQueue
    {
        public event MatrixQueueStateEvent OnMatrixStateConnectedEvent;
        public event MatrixQueueStateEvent OnMatrixStateDisconnectedEvent;
        public event MatrixQueueStateEvent OnMatrixStateConfigLoadedEvent;
        public event MatrixQueueStateEvent OnMatrixStateItemsLoadedEvent;
        public event MatrixQueueStateEvent OnMatrixNotifyItemEvent;
        public event MatrixQueueStateEvent OnMatrixPflItemsLoadedEvent;
        public event MatrixQueueStateEvent OnMatrixLayoutItemsLoadedEvent;
        public event MatrixQueueStateEvent OnMatrixStateFullUpdatedEvent;
        public event MatrixQueueStateEvent OnMatrixStatePartialUpdatedEvent;
        public event MatrixQueueStateEvent OnMatrixIndicatorSettingsEvent;
        public event MatrixQueueStateEvent OnMatrixStatePartialPeriodLoadedEvent;
        public event MatrixQueueStateEvent OnMatrixStateTimeoutEvent;
        public event MatrixQueueStateEvent OnMatrixStateErrorEvent;

        /// <summary>
        /// Guards stateQueue; every read or change of the list happens while this monitor is held.
        /// </summary>
        private object queueLocker = new object();
        private List<MatrixQueueState> stateQueue = new List<MatrixQueueState>();

        public MatrixStateQueue()
        {
            
        }

        public void AddStateToQueue(MatrixQueueState state)
        {
            lock (queueLocker)
            {
                // Removing any earlier equal entry before appending keeps each state once and
                // moves a repeated one to the end: with [Connected, ItemsLoaded], adding Connected
                // gives [ItemsLoaded, Connected], so Connected is raised once, after ItemsLoaded.
                this.stateQueue.RemoveAll(item => item == state);
                this.stateQueue.Add(state);
            }
        }

        private List<MatrixQueueState> GetStatesFromQueue()
		{
             // Waits at most 5 milliseconds for the lock; if another thread holds it, null is
             // returned and the states stay queued for a later call rather than blocking the
             // caller.
             if (!System.Threading.Monitor.TryEnter(queueLocker, 5))
            {
                return null;
            }
			
			try
			{
				// An empty queue also yields null, so a busy lock and nothing pending look the
				// same to the caller.
				if(this.stateQueue.Count == 0)
                {
                    return null;
                }
	
				// Copying into a new list and clearing the original gives the caller a snapshot it
				// can iterate without the lock while producers keep adding.
				List<MatrixQueueState> output = new List<MatrixQueueState>();
				
				output.AddRange(this.stateQueue);
				this.stateQueue.Clear();
				
				return output;
			}
            finally
            {
                // Released in finally so the monitor is freed on every return path, including the
                // early empty-queue return.
                System.Threading.Monitor.Exit(queueLocker);
            }
		}

        /// <summary>
        /// Each call delivers the states queued since the previous successful drain and does
        /// nothing when the lock is busy or the queue is empty.
        /// </summary>
        public void CheckQueueState()
        {
            List<MatrixQueueState> states = GetStatesFromQueue();

            if (states == null)
            {
                return;
            }

            foreach (MatrixQueueState state in states)
            {
                // Each state maps to exactly one event, and an event with no subscribers is
                // skipped. A value not listed here raises nothing but has still been removed from
                // the queue.
                switch (state)
                {
                    case MatrixQueueState.Connected:
                        if (OnMatrixStateConnectedEvent != null)
                            OnMatrixStateConnectedEvent();
                        break;
                    case MatrixQueueState.Disconnected:
                        if (OnMatrixStateDisconnectedEvent != null)
                            OnMatrixStateDisconnectedEvent();
                        break;
                    case MatrixQueueState.ConfigLoaded:
                        if (OnMatrixStateConfigLoadedEvent != null)
                            OnMatrixStateConfigLoadedEvent();
                        break;
                    case MatrixQueueState.ItemsLoaded:
                        if (OnMatrixStateItemsLoadedEvent != null)
                            OnMatrixStateItemsLoadedEvent();
                        break;
                    case MatrixQueueState.NotifyItem:
                        if (OnMatrixNotifyItemEvent != null)
                            OnMatrixNotifyItemEvent();
                        break;
                    case MatrixQueueState.PflItemsLoaded:
                        if (OnMatrixPflItemsLoadedEvent != null)
                            OnMatrixPflItemsLoadedEvent();
                        break;
                    case MatrixQueueState.LayoutItemsLoaded:
                        if (OnMatrixLayoutItemsLoadedEvent != null)
                            OnMatrixLayoutItemsLoadedEvent();
                        break;
                    case MatrixQueueState.FullUpdated:
                        if (OnMatrixStateFullUpdatedEvent != null)
                            OnMatrixStateFullUpdatedEvent();
                        break;
                    case MatrixQueueState.PartialUpdated:
                        if (OnMatrixStatePartialUpdatedEvent != null)
                            OnMatrixStatePartialUpdatedEvent();
                        break;
                    case MatrixQueueState.PartialPeriodLoaded:
                        if (OnMatrixStatePartialPeriodLoadedEvent != null)
                            OnMatrixStatePartialPeriodLoadedEvent();
                        break;
                    case MatrixQueueState.IndicatorSettings:
                        if (OnMatrixIndicatorSettingsEvent != null)
                            OnMatrixIndicatorSettingsEvent();
                        break;
                    case MatrixQueueState.Timeout:
                        if (OnMatrixStateTimeoutEvent != null)
                            OnMatrixStateTimeoutEvent();
                        break;
                    case MatrixQueueState.Error:
                        if (OnMatrixStateErrorEvent != null)
                            OnMatrixStateErrorEvent();
                        break;
                }
            }
        }
    }
}
