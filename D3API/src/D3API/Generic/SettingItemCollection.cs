/*
 * Keeps ISettingItem objects in a list guarded by locking that list. It saves and loads them
 * either as lines of text or as container values named ITEM_0, ITEM_1 and so on. Items with
 * FromVid set are left out of both saved forms, and each loaded item gets FromVid false. Items
 * entering through add, insert, Replace or the indexer raise Update after the lock is released.
 * Items leaving through Remove, RemoveAt, Clear, Replace or the indexer are disposed if they
 * implement IDisposable. Enumeration reads the live list one index at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using Solrovan;

namespace D3API.Generic
{
    public class SettingItemCollection<T> : IList<T>, IDisposable where T : class, ISettingItem
    {
        /// <summary>
        /// Raised once per item that is added, inserted or replaced into the collection, and by
        /// UpdateItem; removals do not raise it.
        /// </summary>
        public event UpdateItemMethod Update;

        protected virtual void OnUpdate(T item)
        {
            if (Update != null) Update(item);
        }

        /// <summary>
        /// Disposing the collection runs Clear, which disposes its disposable items and empties it.
        /// </summary>
        public void Dispose()
        {
            Clear();
        }

        private List<T> Collection = new List<T>();
        /// <summary>
        /// Returns a snapshot array copied under the lock, empty when the collection is empty, so
        /// callers can iterate it while others change the collection.
        /// </summary>
        public T[] Fixed
        {
            get
            {
                T[] retValue;
                lock (Collection)
                {
                    retValue = new T[Collection.Count];
                    if (Collection.Count > 0)
                        Collection.CopyTo(retValue);
                }
                return retValue;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // This lock is on the collection object, separate from the list lock that the other
            // members take; the items themselves come from Fixed.
            lock (this)
            {
                foreach (T item in this.Fixed)
                {
                    ISettingItem settingItem = item as ISettingItem;
                    if (!settingItem.FromVid)
                        sb.AppendLine(settingItem.ToString());
                }
            }

            return sb.ToString();
        }

        public void AppendParse(string value)
        {
            if (string.IsNullOrEmpty(value))
                return;

            // Only CRLF separates entries, and blank lines are dropped, so "a\r\n\r\nb" gives two
            // items.
            string[] lines = value.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                // T must have a public parameterless constructor for Activator to build it; each
                // new item then fills itself from its line, and adding it raises Update.
                ISettingItem item = Activator.CreateInstance(typeof(T)) as ISettingItem;
                item.Parse(line);
                item.FromVid = false;
                this.Add((T)item);
            }
        }

        public void SaveToContainer(IValueContainer container)
        {
            // Only an editable container can be cleared, so any other container, or null, is left
            // untouched.
            if (container == null || !(container is IValueContainerEditable))
                return;

            //First delete all values
            (container as IValueContainerEditable).DeleteAllValues();

            // The counter advances only for written items, so the keys stay consecutive. With A, B
            // (FromVid) and C, A is saved as ITEM_0 and C as ITEM_1.
            int iCount = 0;
            foreach (T item in this.Fixed)
            {
                ISettingItem settingItem = item as ISettingItem;
                if (!settingItem.FromVid)
                {
                    string key = string.Format("ITEM_{0}", iCount++);
                    container.SetValue(key, settingItem.ToString());
                }
            }
        }

        public void AppendFromContainer(IValueContainer container)
        {
            if (container == null)
                return;

            int iCount = 0;
            foreach (IValue value in container.Values)
            {
                // A value is loaded only when its name starts with ITEM_ followed by the count of
                // values loaded so far, so the values must come in order. ITEM_0 followed by
                // ITEM_1 both load, but if ITEM_1 comes first it is skipped because the count is
                // still 0.
                if (value.Name.StartsWith(string.Format("ITEM_{0}", iCount)))
                {
                    ISettingItem item = Activator.CreateInstance(typeof(T)) as ISettingItem;
                    item.Parse((string)value.Value);
                    item.FromVid = false;
                    Add((T)item);

                    iCount++;
                }
            }

        }

        #region Enumerators Code
        /// <summary>
        /// Steps through the owning collection by index and takes its lock for each step, so it
        /// sees the live list rather than a copy. An insertion or removal before the current
        /// position between two MoveNext calls shifts which item comes next.
        /// </summary>
        private class IndexEnumerator : System.Collections.Generic.IEnumerator<T>, System.Collections.IEnumerator
        {
            private SettingItemCollection<T> Collection = null;
            private int Index = -1;
            private T _Current = (T)null;

            public IndexEnumerator(SettingItemCollection<T> coll)
            {
                this.Collection = coll;
            }

            public T Current
            {
                get
                {
                    return _Current;
                }
            }

            public void Dispose()
            {
                Collection = null;
                _Current = (T)null;
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return _Current;
                }
            }

            public bool MoveNext()
            {
                // At the end, Index goes back to -1, so a further MoveNext starts again from the
                // first item.
                int IndexNext = Collection.SafeGetNextIndex(this.Index, out _Current);
                if (IndexNext >= 0)
                    this.Index = IndexNext;
                else
                    this.Index = -1;

                return IndexNext >= 0;
            }

            public void Reset()
            {
                _Current = (T)null;
                this.Index = -1;
            }
        }

        #endregion

        #region Operator Implementations
        /// <summary>
        /// Null items are ignored and raise no Update.
        /// </summary>
        public void Add(T item)
        {
            if (item == null)
                return;

            lock (Collection)
            {
                Collection.Add(item);
            }
            OnUpdate(item);
        }

        public void AddRange(IEnumerable<T> collection)
        {
            if (collection == null)
                return;

            // Nulls in the range are not filtered out here. The range is enumerated twice: once to
            // add it and once to raise Update for each item.
            lock (Collection)
            {
                Collection.AddRange(collection);
            }

            foreach (T item in collection)
                OnUpdate(item);
        }

        public void Insert(int index, T item)
        {
            if (item == null)
                return;

            lock (Collection)
            {
                Collection.Insert(index, item);
            }
            OnUpdate(item);
        }

        public void InsertRange(int index, IEnumerable<T> collection)
        {
            if (collection == null)
                return;

            lock (Collection)
            {
                Collection.InsertRange(index, collection);
            }

            foreach (T item in collection)
                OnUpdate(item);
        }

        public void UpdateItem(T item)
        {
            OnUpdate(item);
        }

        /// <summary>
        /// Puts item_new at item_old's index, found with the list's equality. When item_old is
        /// absent, nothing changes, nothing is disposed and false is returned. Otherwise item_old
        /// is disposed if it is disposable, and Update is raised for item_new outside the lock.
        /// </summary>
        public bool Replace(T item_old, T item_new)
        {
            lock (Collection)
            {
                int idx = Collection.IndexOf(item_old);
                if (idx == -1)
                    return false;

                Collection[idx] = item_new;
            }

            if (item_old is IDisposable)
                ((IDisposable)item_old).Dispose();

            OnUpdate(item_new);

            return true;
        }
        #endregion

        #region IList<T>
        public int IndexOf(T item)
        {
            int retVal;
            lock (Collection)
            {
                retVal = Collection.IndexOf(item);
            }

            return retVal;
        }

        /// <summary>
        /// The item is read and removed in one locked step, then disposed outside the lock; no
        /// Update is raised.
        /// </summary>
        public void RemoveAt(int index)
        {
            T item;
            lock (Collection)
            {
                item = Collection[index];
                Collection.RemoveAt(index);
            }

            if (item is IDisposable)
                (item as IDisposable).Dispose();
        }
        public T this[int index]
        {
            get
            {
                T retVal;
                lock (Collection)
                {
                    retVal = Collection[index];
                }

                return retVal;
            }
            set
            {
                T old;
                lock (Collection)
                {
                    old = Collection[index];
                    Collection[index] = value;
                }

                // The replaced item is disposed after Update is raised for the new one.
                OnUpdate(value);
                //Dispose old if exist
                if (old is IDisposable)
                    (old as IDisposable).Dispose();
            }
        }
        #endregion

        #region ICollection<T>

        public void Clear()
        {
            lock (Collection)
            {
                // Each disposable item is disposed while the lock is held, before the list is
                // emptied; no Update is raised.
                for (int index = 0; index < Collection.Count; index++)
                {
                    if (Collection[index] is IDisposable)
                    {
                        (Collection[index] as IDisposable).Dispose();
                    }
                }
                Collection.Clear();
            }
        }
        public bool Contains(T item)
        {
            bool retVal;
            lock (Collection)
            {
                retVal = Collection.Contains(item);
            }

            return retVal;
        }
        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (Collection)
            {
                Collection.CopyTo(array, arrayIndex);
            }
        }
        public int Count
        {
            get
            {
                int iCount;
                lock (Collection)
                {
                    iCount = Collection.Count;
                }

                return iCount;
            }
        }
        public bool IsReadOnly
        {
            get { return false; }
        }
        public bool Remove(T item)
        {
            bool retVal;
            lock (Collection)
            {
                retVal = Collection.Remove(item);
            }

            // The passed item is disposed whatever Remove returned, even when it was not in the
            // collection.
            if (item is IDisposable)
                (item as IDisposable).Dispose();

            return retVal;
        }
        #endregion

        #region IEnumerator Implementations
        /// <summary>
        /// Returns null instead of throwing for an index outside the list.
        /// </summary>
        internal T SafeGet(int index)
        {
            lock (Collection)
            {
                if (index < 0 || index >= Collection.Count)
                    return (T)null;

                return Collection[index];
            }
        }

        /// <summary>
        /// Moves one past prev under the lock. For prev -1 and a list of two items, successive
        /// calls yield index 0, then 1, then -1 with a null value.
        /// </summary>
        internal int SafeGetNextIndex(int prev, out T value)
        {
            lock (Collection)
            {
                int index = prev + 1;
                value = (T)null;
                if (index < 0 || index >= Collection.Count)
                    return -1;

                value = Collection[index];
                return index;
            }
        }


        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return new IndexEnumerator(this);
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new IndexEnumerator(this);
        }

        #endregion
    }
}
