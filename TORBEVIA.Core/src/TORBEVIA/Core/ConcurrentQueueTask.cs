using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using D3API.Common.Generic;

namespace TORBEVIA.Core
{
    /// <summary>
    /// A queue that one background task works off at a time, in the order the items were added.
    /// </summary>
    public static class ConcurrentQueueTask
    {
        private static readonly HashSet<object> Working = new HashSet<object>();

        /// <summary>
        /// Adds the item and, where no task works on this queue yet, starts one that hands every queued item to
        /// process until the queue is empty or the token is cancelled. Returns that new task, or null when a task
        /// already works on the queue (it takes the item too).
        /// </summary>
        public static Task AddAndDoAsync<T>(ThreadSafeList<T> queue, T item, Action<T> process, CancellationToken token)
        {
            lock (Working)
            {
                queue.Add(item);
                if (!Working.Add(queue))
                    return null;
            }
            return Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        T next;
                        lock (Working)
                        {
                            if (token.IsCancellationRequested || queue.Count == 0)
                            {
                                Working.Remove(queue);
                                return;
                            }
                            next = queue[0];
                            queue.RemoveAt(0);
                        }
                        process(next);
                    }
                }
                catch
                {
                    lock (Working)
                        Working.Remove(queue);
                    throw;
                }
            });
        }
    }
}
