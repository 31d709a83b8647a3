/*
 * Wraps an ObservableCollection<T> behind a private lock and republishes its CollectionChanged
 * notifications. Each change is made under the lock, and the inner collection raises its event
 * synchronously, so subscribers run on the changing thread while that lock is held. Enumeration
 * copies the items under the lock into a list and returns a ThreadSafeEnumerator, which re-enters
 * the same lock and holds it until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace D3API.Common.Generic
{
    public class ThreadSafeObservableCollection<T> : ICollection<T>, INotifyCollectionChanged
    {
        private readonly ObservableCollection<T> Collection = new ObservableCollection<T>();

        private readonly object sync = new object();

        public ThreadSafeObservableCollection()
        {
            // Routes every change event from the inner collection to this wrapper's subscribers.
            Collection.CollectionChanged += this.OnNotifyCollectionChangedEventHandler;
        }

        private event NotifyCollectionChangedEventHandler _NotifyCollectionChangedEventHandler;
        private void OnNotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_NotifyCollectionChangedEventHandler != null)
            {
                // The sender passed on is the inner ObservableCollection, not this wrapper.
                _NotifyCollectionChangedEventHandler(sender, e);
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                _NotifyCollectionChangedEventHandler += value;
            }
            remove
            {
                _NotifyCollectionChangedEventHandler -= value;
            }
        }

        public void Add(T item)
        {
            lock (sync)
            {
                Collection.Add(item);
            }
        }

        public void Clear()
        {
            lock (sync)
            {
                // ObservableCollection reports Clear as a single Reset notification rather than
                // one removal per item.
                Collection.Clear();
            }
        }

        public bool Contains(T item)
        {
            lock (sync)
            {
                return Collection.Contains(item);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (sync)
            {
                Collection.CopyTo(array, arrayIndex);
            }
        }

        public int Count
        {
            get
            {
                lock (sync)
                {
                    return Collection.Count;
                }
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            lock (sync)
            {
                return Collection.Remove(item);
            }
        }

        /// <summary>
        /// Walks from the last index down, so each RemoveAt only shifts items that were already
        /// checked. Every removal raises its own Remove notification. For [a,b,c] with a predicate
        /// matching b and c, c is removed at index 2, then b at index 1, and 3 - 1 = 2 is returned.
        /// </summary>
        public int RemoveAll(Predicate<T> predicate)
        {
            lock (sync)
            {
                int old_size, size, removed;
                old_size = this.Collection.Count;
                for (int index = old_size - 1; index >= 0; index--)
                {
                    if (predicate(this.Collection[index]))
                    {
                        this.Collection.RemoveAt(index);
                    }
                }
                size = this.Collection.Count;
                removed = old_size - size;
                return removed;
            }
        }

        private IEnumerator<T> _GetEnumerator()
        {
            List<T> collection = new List<T>();
            lock (sync)
            {
                // Copying under the lock gives a snapshot, so later changes do not affect this
                // enumeration.
                foreach(T t in this.Collection)
                {
                    collection.Add(t);
                }
                
            }
            return new ThreadSafeEnumerator<T>(collection.GetEnumerator(), sync);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this._GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._GetEnumerator();
        }
    }
}
