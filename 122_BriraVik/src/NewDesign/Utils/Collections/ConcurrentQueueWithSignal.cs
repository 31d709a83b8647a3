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
            // The emptiness check and the enqueue are not atomic, so concurrent producers may both
            // signal or neither may.
            bool flag = this.IsEmpty;
            base.Enqueue(item);
            if (flag)
            {
                this._signal();
            }
        }

        #endregion
    }
}
