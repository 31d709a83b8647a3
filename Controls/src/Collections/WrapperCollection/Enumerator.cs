/*
 * A forward-only enumerator over an IList that reads the count once at construction and then
 * indexes the list directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Controls.ViewModels;

namespace Controls.Collections.WrapperCollection
{
    internal struct Enumerator<T> : IEnumerator<T>, IDisposable
    {
        private IList<T> coll;
        private int position;
        private int Count;

        public Enumerator(IList<T> coll)
        {
            position = -1;
            this.coll = coll;
            // MoveNext stops at the size the list had when enumeration began, so items appended
            // afterwards are not visited.
            Count = coll.Count;
        }

        public bool MoveNext()
        {
            position++;
            return (position < Count);
        }

        public void Reset()
        {
            position = -1;
        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        public T Current
        {
            get
            {
                // Valid only after MoveNext has returned true; before that the position is -1.
                return coll[position];
            }
        }

        public void Dispose()
        {
            coll = null;
        }
    }

}
