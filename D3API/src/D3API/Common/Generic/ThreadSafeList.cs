/*
 * Wraps a List<T> so that most members run under one private lock, which SyncObject exposes so
 * callers can make several calls act as one. Enumeration copies the items under that lock and
 * hands the copy to a ThreadSafeEnumerator, which takes the same lock again and keeps it until it
 * is disposed. While a foreach is running, other threads block on every locked member. Because the
 * monitor is re-entrant, the enumerating thread can still change the list, and those changes do
 * not affect the copy it is reading. Swap and Extract move the whole contents out in one locked
 * step.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace D3API.Common.Generic
{
    public class ThreadSafeList<T> : IList<T>
    {

        private List<T> list = new List<T>();

        private object sync = new object();

        /// <summary> The lock of every member, for callers that hold it over several calls. </summary>
        public object SyncObject { get { return sync; } }

        public ThreadSafeList()
        {
        }

        /// <summary>
        /// Copies the source without locking, since the list cannot be shared while it is still
        /// being constructed.
        /// </summary>
        public ThreadSafeList(IEnumerable<T> collection)
        {
            list.AddRange(collection);
        }

        /// <summary>
        /// Appends a copy of everything this list holds to another collection.
        /// </summary>
        public void AddRangeTo(List<T> other)
        {
            // Only this list's lock is taken, so no other thread may change other while this runs.
            lock (sync)
            {
                other.AddRange(list);
            }
        }

        public void Add(T item)
        {
            lock (sync)
            {
                list.Add(item);
            }
        }

        public void Insert(int index, T item)
        {
            lock (sync)
            {
                list.Insert(index, item);
            }
        }

        public T Find(Predicate<T> predicate)
        {
            lock (sync)
            {
                return list.Find(predicate);
            }
        }

        public List<T> FindAll(Predicate<T> predicate)
        {
            lock (sync)
            {
                return list.FindAll(predicate);
            }
        }

        #region extension methods Methods
        public T FirstOrDefault(Func<T, bool> predicate)
        {
            lock (sync)
            {
                return list.FirstOrDefault(predicate);
            }
        }
        #endregion

        public void InsertRange(int index, IEnumerable<T> collections)
        {
            lock (sync)
            {
                list.InsertRange(index, collections);
            }
        }

        public void AddRange(IEnumerable<T> collections)
        {
            lock (sync)
            {
                list.AddRange(collections);
            }
        }

        public bool Contains(T item)
        {
            lock (sync)
            {
                return list.Contains(item);
            }
        }

        public bool Remove(T item)
        {
            lock (sync)
            {
                return list.Remove(item);
            }
        }

        public void RemoveAt(int index)
        {
            lock (sync)
            {
                list.RemoveAt(index);
            }
        }

        public int RemoveAll(Predicate<T> predicate)
        {
            lock (sync)
            {
                return list.RemoveAll(predicate);
            }
        }

        public bool Exists(Predicate<T> predicate)
        {
            lock (sync)
            {
                return list.Exists(predicate);
            }
        }

        /// <summary>
        /// The action runs while the lock is held, so it must not wait on another thread that uses
        /// this list.
        /// </summary>
        public void ForEach(Action<T> predicate)
        {
            lock (sync)
            {
                list.ForEach(predicate);
            }
        }

        public void Clear()
        {
            lock (sync)
            {
                list.Clear();
            }
        }

        /// <summary>
        /// Returns the backing list itself, not a copy, so it shows later changes; the lock covers
        /// only the return.
        /// </summary>
        public IEnumerable<T> Collections()
        {
            lock (sync)
            {
                return list;
            }
        }

        public T this[int key]
        {
            get
            {
                lock (sync)
                {
                    return list[key];
                }
            }
            set
            {
                lock (sync)
                {
                    list[key] = value;
                }
            }
        }

        public int Count
        {
            get
            {
                lock (sync)
                {
                    return list.Count;
                }
            }
        }

        public void Sort(IComparer<T> comparer)
        {
            lock (sync)
            {
                list.Sort(comparer);
            }
        }

        public void Sort(Comparison<T> comparison)
        {
            lock (sync)
            {
                list.Sort(comparison);
            }
        }

        public int IndexOf(T item)
        {
            lock (sync)
            {
                return list.IndexOf(item);
            }
        }

        public T[] ToArray()
        {
            lock (sync)
            {
                return list.ToArray();
            }
        }


        /// <summary>
        /// Takes a snapshot under the lock and copies it into the target outside the lock, so any
        /// bounds error from the target array is thrown without the lock held.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            T[] otherArray;
            lock (sync)
            {
                otherArray = list.ToArray();
            }
            otherArray.CopyTo(array, arrayIndex);
		}
		
        /// <summary>
        /// Exchanges the contents of the two lists in their original order while holding only this
        /// list's lock. For this list [1,2] and other [3], afterwards this list is [3] and other is
        /// [1,2].
        /// </summary>
        public void Swap(List<T> other)
        {

            lock (sync)
            {
                T[] arr = other.ToArray();
                other.Clear();
                other.InsertRange(0, list);
                list.Clear();
                list.InsertRange(0, arr);
            }
        }

        /// <summary>
        /// Swapping with a new empty list returns everything this list held and leaves it empty;
        /// for [a,b] the result is [a,b] and Count becomes 0.
        /// </summary>
        public List<T> Extract()
        {
            List<T> other = new List<T>();
            Swap(other);
            return other;
        }
		
		public bool IsReadOnly
        {
            get { return false; }
        }

		//IEnumerable<T>		
        private IEnumerator<T> _GetEnumerator()
        {
            // The copy is taken under the lock, and then the enumerator below locks sync again
            // when it is constructed.
            List<T> collection = new List<T>();
            lock (sync)
            {
                collection.AddRange(this.list);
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
