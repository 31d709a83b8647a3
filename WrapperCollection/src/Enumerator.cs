/*
 * An index-based enumerator that fixes Count when it is created and reads Current through the
 * list's indexer, so it returns whatever the indexer gives, including null wrappers for pages not
 * yet loaded.
 */
using System.Collections;
using System.Collections.Generic;

namespace WrapperCollection
{
    struct Enumerator<T> : IEnumerator<T>
    {
        IList<T> coll;
        int position;

        int Count;

        public Enumerator(IList<T> coll)
        {
            position = -1;
            this.coll = coll;
            Count = coll.Count;
        }
        public bool MoveNext()
        {
            position++;
            return position < Count;
        }

        public void Reset() { position = -1; }

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public T Current
        {
            get { return coll[position]; }
        }

        public void Dispose()
        {
            coll = null;
        }
    }

}
