using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Enumerates a copy of a collection taken under the collection's lock, so the collection may change meanwhile.
    /// </summary>
    public class ThreadSafeEnumerable<T> : IEnumerable<T>
    {
        private readonly IEnumerable<T> _source;
        private readonly object _lockObject;

        public ThreadSafeEnumerable(IEnumerable<T> source, object lockObject)
        {
            _source = source;
            _lockObject = lockObject;
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> copy;
            using (new DbgLock(_lockObject))
            {
                copy = _source.ToList();
            }
            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
