/*
 * Presents a large data set as a read-only, virtualized list of DataWrapper items whose data loads
 * on demand, one page at a time. The first read of Count, or a call to Sort, fetches the ordered
 * key list on a worker thread and then announces a Reset. Indexing hands out wrappers that raise
 * NeedData; OnNeedData loads the page holding the item, and possibly a neighbouring page, from the
 * items provider. The wrapper gets its data at once or when the page arrives. Pages live in a
 * CacheManager, and evicting a page cancels its pending load through the page's cancellation
 * source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Controls.Collections.WrapperCollection
{
    public class ASyncWrapperCollection<TKey, T> : IList<DataWrapper<TKey, T>>, ISortWrapCollection<TKey>, IList, INotifyCollectionChanged, INotifyPropertyChanged where T : IDataWrapperValue
    {
        protected IItemsProvider<TKey, T> ItemsProvider;
        protected int PageSize;
        /// <summary>
        /// Maps each list position to its key in the current sort order; it is null before the
        /// first load and after Sort clears it, and Count then reports 0.
        /// </summary>
        protected List<TKey> Index2Key;

        /// <summary>
        /// Keyed by page number; with the manager's default capacity at most five pages stay
        /// cached, and the least recently used page is evicted first.
        /// </summary>
        protected CacheManager<int, Page<T>> CacheData = new CacheManager<int, Page<T>>();        

        /// <summary>
        /// Cancels the key fetch of an earlier InitData when a new one starts, so only the newest
        /// fetch can publish its keys.
        /// </summary>
        private CancellationTokenSource ctsInit;

        protected string SortName;
        protected ListSortDirection SortOrder;


        public ASyncWrapperCollection(IItemsProvider<TKey, T> itemsProvider, int pageSize)
        {
            if (itemsProvider == null)
            {
                throw new ArgumentNullException("itemsProvider");
            }
            ItemsProvider = itemsProvider;
            if (pageSize <= 0)
            {
                throw new ArgumentException("pageSize <= 0");
            }
            PageSize = pageSize;
            // Evicting a page raises CacheData_RemoveItem, which cancels that page's load.
            CacheData.RemoveItem += CacheData_RemoveItem;
        }

        /// <summary>
        /// Holds one page of loaded values and, at their offsets within the page, the wrappers
        /// still waiting for them.
        /// </summary>
        protected class Page<TValue> where TValue : IDataWrapperValue
        {
            public TValue[] Items { get; protected set; }
            
            public CancellationTokenSource Cts;
            public bool IsLoading { get; set; }
          
            /// <summary>
            /// Slots for wrappers that asked for data before the page arrived; UpdateData fills
            /// each registered slot.
            /// </summary>
            public DataWrapper<TKey, TValue>[] Wrapper { get; protected set; }

            private int PageSize;

            public Page(int pageSize)
            {
                PageSize = pageSize;
                Cts = new CancellationTokenSource();               
                Wrapper = new DataWrapper<TKey, TValue>[pageSize];
            }

            public int Length
            {
                get
                {
                    if (Items == null)
                    { return 0; }
                    return Items.Length;
                }
            }

            /// <summary>
            /// Returns the default value while the page has no data yet, which callers treat as not
            /// loaded.
            /// </summary>
            public TValue this[int index]
            {
                get
                {
                    if (index < 0) { throw new ArgumentOutOfRangeException(); }
                    if (Items == null)
                    {
                        return default(TValue);
                    }
                    return Items[index];
                }
            }

            /// <summary>
            /// Stores the loaded values and pushes each one into the wrapper registered at the same
            /// offset, so items already on screen receive their data.
            /// </summary>
            public void UpdateData(TValue[] data)
            {
                Items = data;
                for (int i = 0; i < PageSize; i++)
                {
                    var wrapper = Wrapper[i];
                    if (wrapper != null) { wrapper.Data = data[i]; }
                }
            }
        }

        void CacheData_RemoveItem(int pageIndex, Page<T> page)
        {
            // Cancelling here makes an in-flight LoadPage for the evicted page discard its result.
            var cts = page.Cts;
            if (cts != null)
            {
                cts.Cancel();
            }
        }

        private void OnSorted()
        {
            if (Sorted != null) { Sorted(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Async void, so callers such as the Count getter start it without waiting. Each call
        /// cancels the previous fetch, and the token check after the await drops a result that
        /// finished after being superseded.
        /// </summary>
        protected async void InitData()
        {
            if (ctsInit != null)
            {
                ctsInit.Cancel();
            }
            ctsInit = new CancellationTokenSource();
            var ct = ctsInit.Token;            
            try
            {
                var list = await InitDataAsync(ct);                
                if ((ct.IsCancellationRequested) || (list == null)) { return; }
                Index2Key = list;                                
                // Count, Reset and Sorted are raised only once the new key list is in place, so
                // listeners re-read a consistent list.
                OnPropertyChanged("Count");
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                OnSorted();                
            }
            catch (TaskCanceledException)
            {

            }
        }

        protected Task<List<TKey>> InitDataAsync(CancellationToken ct)
        {
            return Task.Run(() =>
            {
                // The token is checked before and after the provider call, so a fetch cancelled
                // while GetKeys runs returns null and InitData ignores it.
                if (ct.IsCancellationRequested) { return null; }
                var keys = ItemsProvider.GetKeys(SortName, SortOrder);
                var list = new List<TKey>(keys);
                if (ct.IsCancellationRequested) { return null; }                
                return list;
            },ct); 
        }

        public DataWrapper<TKey, T> GetItem(int index)
        {
            // Out-of-range indexes give null, and so does every index while the keys are still
            // loading.
            if (index < 0 || index >= Count)
            {
                return null;
            }
            int pageIndex = index / PageSize;
            int pageOffset = index % PageSize;
            var key = Index2Key[index];
            Page<T> page;            
            if (CacheData.TryGet(pageIndex, out page))
            {
                var value = page.Wrapper[pageOffset];
                // A cached wrapper is reused only if it already has data; otherwise a new wrapper
                // is made, so repeated reads of an unloaded item return different objects.
                if ((value!=null) && (value.Data != null))
                {
                    return value;
                }
            }            
            return CreateNewItem(key, index);
        }

        protected DataWrapper<TKey, T> CreateNewItem(TKey key, int index)
        {
            // The wrapper records its list index, which IndexOf later returns without searching.
            var wrapper = new DataWrapper<TKey, T>(key, index);
            wrapper.NeedData += OnNeedData;
            return wrapper;
        }

        protected T GetData(int pageIndex, int pageOffset)
        {
            Page<T> page;
            if (CacheData.TryGet(pageIndex, out page))
            {
                return page[pageOffset];
            }
            return default(T);
        }

        protected void OnNeedData(DataWrapper<TKey, T> obj)
        {
            int index = IndexOf(obj);
            if (index < 0) { return; }
            int pageIndex = index / PageSize;
            int pageOffset = index % PageSize;
            LoadPage(pageIndex);
            // Preloads the neighbour nearer the item's offset. With PageSize 100 and Count 450,
            // index 260 (page 2, offset 60) also loads page 3, since 2 < 450 / 100 = 4. Index 220
            // (offset 20) loads page 1, and offset exactly 50 loads neither.
            if (pageOffset > (PageSize / 2) && (pageIndex < (Count / PageSize)))
            {
                LoadPage(pageIndex + 1); // preload next page
            }
            else
                if (pageOffset < (PageSize / 2) && (pageIndex > 0))
                {
                    LoadPage(pageIndex - 1); // preload previous page
                }
            // Data is available here only if the page had already loaded; a load started above
            // finishes later.
            var data = GetData(pageIndex, pageOffset);
            if (data != null)
            {
                obj.Data = data;
                return;
            }
            Page<T> page;
            if (!CacheData.TryGet(pageIndex, out page))
            {
                // The page can be evicted while neighbours load; the request is then ignored.
                return;
            }
            // The wrapper waits in its page slot until UpdateData fills it.
            page.Wrapper[pageOffset] = obj;
        }

        protected Page<T> CreatePage(int pageIndex)
        {
            var page = new Page<T>(PageSize);
            // Adding a page can evict the least recently used cached page, which cancels that
            // page's load.
            CacheData.Set(pageIndex, page);
            return page;
        }

        /// <summary>
        /// IsLoading keeps a page from being requested twice; it is reset only when a load returns
        /// no data, so a page loads at most once successfully while it stays cached.
        /// </summary>
        protected virtual async void LoadPage(int pageIndex)
        {            
            Page<T> page;
            if (!CacheData.TryGet(pageIndex, out page))
            {
                page = CreatePage(pageIndex);                
            }
            if (page.IsLoading)
            {
                return;
            }
            // Set before the await, so requests arriving while the load runs return at the
            // IsLoading check.
            page.IsLoading = true;
            var ct = page.Cts.Token;
            try
            {
                var data = await LoadDataAsync(pageIndex, ct);
                // On cancellation or missing data the flag is cleared so a later request can
                // retry; a cancelled page has been removed from the cache by then.
                if ((ct.IsCancellationRequested) || (data == null)) { page.IsLoading = false; return; }
                page.UpdateData(data);
            }
            catch (TaskCanceledException)
            { 
                
            }
        }

        protected Task<T[]> LoadDataAsync(int pageIndex, CancellationToken ct)
        {
            // Runs on a worker thread: pageIndex 2 with PageSize 100 asks the provider for keys
            // 200 to 299, or fewer on the last page.
            return Task.Run(() =>
            {
                if (ct.IsCancellationRequested)
                {
                    return null;
                }
                // Reads the field once into a local, so a Sort that nulls Index2Key mid-run does
                // not affect this slice.
                var list = Index2Key;
                if (list == null)
                {
                    return null;
                }
                var keys = list.Skip(pageIndex * PageSize).Take(PageSize).ToArray();            
                var data = ItemsProvider.GetData(keys);
                return data;
            },ct);
        }

        private void _Clear()
        {
            // Clearing the cache raises RemoveItem for each page, which cancels their loads before
            // the key list is dropped.
            CacheData.Clear();
            Index2Key = null;
        }

        private int GetPageIndex(int index)
        {
            return index / PageSize;
        }

        private int GetPageOffset(int index)
        {
            return index % PageSize;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }

        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            if (CollectionChanged != null) { CollectionChanged(this, args); }
        }               
        public event EventHandler Sorted;

        #region ISortWrapCollection

        object ISortWrapCollection<TKey>.this[int index]
        {
            get
            {
                // Returns the same wrapper as the public indexer, typed as object.
                return this[index];
            }
        }

        public int FindIndexFromKey(TKey key)
        {
            if (Index2Key == null) { return -1; }
            // Linear search over the key list; it also gives -1 while no keys are loaded.
            return Index2Key.IndexOf(key);
        }       

        public TKey FindKeyFromIndex(int index)
        {
            if (Index2Key == null) { return default(TKey); }
            // An index outside the key list throws from the List indexer.
            return Index2Key[index];
        }

        public void Sort(string name, ListSortDirection order)
        {
            // Count reads 0 from here until the re-sorted keys arrive; wrappers handed out earlier
            // keep their old indexes.
            _Clear();            
            SortName = name;
            SortOrder = order;
            InitData();
        }

        #endregion
        #region IList

        private bool initCount;

        public virtual int Count
        {
            get
            {
                // The first read starts the key fetch and returns 0 at once; later reads only
                // report the current key list, so a reload needs Sort.
                if (!initCount)
                {
                    initCount = true;
                    InitData();
                }
                if (Index2Key == null)
                { return 0; }
                return Index2Key.Count;
            }
        }
             
        #region Not available
        /// <summary>
        /// The getter returns GetItem's result and the setter always throws.
        /// </summary>
        public DataWrapper<TKey, T> this[int index]
        {
            get
            {                
                return GetItem(index);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public IEnumerator<DataWrapper<TKey, T>> GetEnumerator()
        {
            return new Enumerator<DataWrapper<TKey, T>>(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        void ICollection<DataWrapper<TKey, T>>.Add(DataWrapper<TKey, T> item)
        {
            throw new NotSupportedException();
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        bool IList.Contains(object value)
        {
            // A value that is not a DataWrapper of this type makes the cast throw
            // InvalidCastException.
            return Contains((DataWrapper<TKey, T>)value);
        }

        public bool Contains(DataWrapper<TKey, T> value)
        {
            if (value == null) { return false; }            
            // Index2Key is null before the first load and after Sort; nothing is contained then.
            var idx = Index2Key;
            // Matches by key, not by reference, so a new wrapper for the same key counts as
            // contained.
            return idx != null && idx.Contains(value.Key);
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        int IList.IndexOf(object value)
        {
            return IndexOf((DataWrapper<TKey, T>)value);
        }

        public int IndexOf(DataWrapper<TKey, T> item)
        {
            if (item == null) { return -1; }
            // Returns the wrapper's stored index without checking it against the current key
            // order.
            return item.Index;
        }

        void IList<DataWrapper<TKey, T>>.Insert(int index, DataWrapper<TKey, T> item)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList<DataWrapper<TKey, T>>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        bool ICollection<DataWrapper<TKey, T>>.Remove(DataWrapper<TKey, T> item)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(DataWrapper<TKey, T>[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Property

        public object SyncRoot
        {
            get { return sync; }
        }

        private object sync = new object();

        public bool IsSynchronized
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            // Reports read-only because every member that would change the list throws
            // NotSupportedException.
            get { return true; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }
        
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion
    }
}
