namespace BriraVik.NewDesign.Utils.Collections
{
    using System;
    using System.Collections.Concurrent;

    /// <summary>
    /// Queue that calls a signal when an item lands in an empty queue, so a consumer can be woken
    /// once per batch rather than per item.
    /// </summary>
    public class ConcurrentQueueWithSignal<T> : ConcurrentQueue<T>
    {
        #region Fields

        private readonly Action _signal;

        #endregion

        #region Constructors and Destructors

        public ConcurrentQueueWithSignal(Action signal)
        {
            if (signal == null)
            {
                throw new ArgumentNullException("signal");
            }
            this._signal = signal;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Hides the base Enqueue with new, so calls made through a ConcurrentQueue reference skip
        /// the signal.
        /// </summary>
        public new void Enqueue(T item)
        {
            // Emptiness is checked before and after the enqueue, so an item lands signalled even
            // when a consumer drained the queue in between.
            bool wasEmpty = this.IsEmpty;
            base.Enqueue(item);
            if (wasEmpty || this.Count == 1)
            {
                this._signal();
            }
        }

        #endregion
    }
}
