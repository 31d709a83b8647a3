/*
 * Caches values produced by a subclass's GetValue under their keys, keeping at most the given
 * number and evicting by insertion order; evicted and discarded values are passed to DestroyValue
 * so the subclass can release them.
 */
using System.Collections.Generic;

namespace storm.controls
{
    public abstract class CacheBase<A, B>
    {
        private readonly int capacity;
        private readonly Dictionary<A, B> data;
        private readonly Queue<A> keyQueue;

        protected abstract B GetValue(A key);

        protected abstract void DestroyValue(B value);

        public CacheBase(int capacity)
        {
            this.capacity = capacity;

            data = new Dictionary<A, B>(capacity);
            keyQueue = new Queue<A>(capacity);
        }

        public B this[A key]
        {
            get
            {
                B val;

                if (!data.TryGetValue(key, out val))
                {
                    val = GetValue(key);

                    // Eviction is first-in first-out: hits never reorder the queue, so with
                    // capacity 2, reading a, b, a, then c removes a.
                    if (keyQueue.Count == capacity)
                    {
                        A leaveKey = keyQueue.Dequeue();
                        B leaveValue = data[leaveKey];

                        data.Remove(leaveKey);
                        DestroyValue(leaveValue);
                    }

                    data[key] = val;
                    keyQueue.Enqueue(key);
                }

                return val;
            }
        }

        public void Discard()
        {
            foreach (B val in data.Values)
                DestroyValue(val);

            data.Clear();
            keyQueue.Clear();
        }
    }
}
