/*
 * A first-in, first-out queue of events guarded by one lock: PushEvent appends, PopEvent takes
 * from the front, and Count reads the size under the same lock.
 */
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects
{
    public class UIEventManager<T>
    {
        private T defaultEvent;
        private object UpdateEventLocker = new object();
        private List<T> UpdateEvents = new List<T>();

        public UIEventManager(T defaultEvt)
        {
            defaultEvent = defaultEvt;
        }

        public void PushEvent(T evt)
        {
            lock (UpdateEventLocker)
            {
                UpdateEvents.Add(evt);
            }
        }

        /// <summary>
        /// When the queue is empty this returns the value given to the constructor, so a pushed
        /// event equal to that value cannot be told apart from an empty queue.
        /// </summary>
        public T PopEvent()
        {
            T evt = defaultEvent;
            lock (UpdateEventLocker)
            {
                if (UpdateEvents.Count > 0)
                {
                    evt = UpdateEvents[0];
                    UpdateEvents.RemoveAt(0);
                }
            }
            return evt;
        }

        /// <summary>
        /// The value is a snapshot; the count can change as soon as the lock is released.
        /// </summary>
        public int Count
        {
            get
            {
                int cnt;
                lock (UpdateEventLocker)
                {
                    cnt = UpdateEvents.Count;
                }
                return cnt;
            }
        }
    }
}
