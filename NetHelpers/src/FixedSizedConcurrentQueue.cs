/*
 * A ConcurrentQueue that drops its oldest items whenever Count exceeds Size.
 */
using System.Collections.Concurrent;

namespace NetHelpers
{
    public class FixedSizedConcurrentQueue<T> : ConcurrentQueue<T>
    {
        private readonly object _syncObject = new object();
        public int Size
        {
            get; private set;
        }
        public FixedSizedConcurrentQueue(int size)
        {
            this.Size = size;
        }
        /// <summary>
        /// Hides the base Enqueue, so trimming happens only through this type; e.g. with Size 3, a
        /// fourth item removes the first.
        /// </summary>
        public new void Enqueue(T obj)
        {
            base.Enqueue(obj);
            lock (_syncObject)
            {
                while (base.Count > Size)
                {
                    // ReSharper disable once UnusedVariable
                    T r;
                    base.TryDequeue(out r);
                }
            }
        }
    }
}
