/*
 * Presents a sorted list of DataWrapper items for data binding, where keys load first and values
 * load one page at a time. All keys are read from an IItemsProvider on a background task into
 * Index2Key, which maps list positions to keys. Pages of PageSize values are loaded only when a
 * wrapper is bound, and they are held in a CacheManager whose evictions cancel each Page's pending
 * load through its Cts. Continuations on GuiScheduler apply the background results, so the
 * collection must be built on a thread with a synchronization context, normally the UI thread. The
 * first read of Count starts loading keys, and Sort starts it again with a new order, raising
 * Reset when the keys arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Solrovan;

namespace WrapperCollection
{
    /// <summary>
    /// Callers can only read this list: every IList member that would add, insert, remove, set or
    /// copy throws NotSupportedException, and the contents change only through Sort.
    /// </summary>
    public class ASyncWrapperCollection<TKey, T> :
         INotifyCollectionChanged
        , INotifyPropertyChanged
        , IList<DataWrapper<TKey, T>>
        , IList
    {
        #region NotifyCollectionChanged

        /// <summary>
        /// An item at index i lives on page i / PageSize at offset i % PageSize; for example, with
        /// PageSize 20, index 45 is on page 2 at offset 5.
        /// </summary>
        protected int PageSize;

        public readonly IItemsProvider<TKey, T> ItemsProvider;
        /// <summary>
        /// Keyed by page index; with the constructor that takes a capacity, it holds at least two
        /// pages.
        /// </summary>
        protected CacheManager<int, Page<TKey, T>> CacheData;
        /// <summary>
        /// This is null before the keys load and after Sort clears it, and Count then reports 0.
        /// </summary>
        protected List<TKey> Index2Key;


        protected TaskScheduler GuiScheduler;
        /// <summary>
        /// Cancelled when a newer key load starts, so only the keys for the latest sort are
        /// applied.
        /// </summary>
        private CancellationTokenSource ctsInit;

        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// With a capacity of 1, the neighbour page that OnNeedData loads alongside the requested
        /// page would evict the requested page.
        /// </summary>
        public ASyncWrapperCollection(IItemsProvider<TKey, T> itemsProvider, int pageSize, int cacheCapacity)
            : this(itemsProvider
            , new CacheManager<int, Page<TKey, T>>(cacheCapacity), pageSize)
        {
            if (cacheCapacity < 2)
            {
                throw new ArgumentException("Cache Capicity can not be less then 2");
            }
        }

        public ASyncWrapperCollection(IItemsProvider<TKey, T> itemsProvider, CacheManager<int, Page<TKey, T>> cacheManager, int pageSize)
        {
            if ((ItemsProvider = itemsProvider) == null)
            {
                throw new ArgumentNullException("IItemsProvider<TKey, T> can not be a null");
            }
            if ((CacheData = cacheManager) == null)
            {
                throw new ArgumentNullException("CacheManager<int, Page<T>> can not be a null");
            }
            // Every eviction or clear of the cache cancels that page's load through
            // CacheData_RemoveItem.
            CacheData.RemoveItem += new Action<int, Page<TKey, T>>(CacheData_RemoveItem);
            if ((PageSize = pageSize) <= 0)
            {
                throw new ArgumentException("pageSize can not be less or equal then 0");
            }
            // TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException
            // when the current thread has no synchronization context.
            GuiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }


        /// <summary>
        /// Cancelling the evicted page's token makes LoadPage's continuation skip UpdateData for it
        /// when its data arrives later.
        /// </summary>
        protected virtual void CacheData_RemoveItem(int pageIndex, Page<TKey, T> page)
        {
            CancellationTokenSource cts = page.Cts;
            if (cts != null)
            {
                cts.Cancel();
            }
        }


        public event EventHandler Sorted;

        private void OnSorted()
        {
            EventHandler handler = Sorted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Each call supersedes the one before it. The continuation runs on GuiScheduler, so
        /// Index2Key is replaced and notifications are raised on the UI thread, and the returned
        /// task finishes after that.
        /// </summary>
        protected Task InitData()
        {
            if (ctsInit != null)
            {
                ctsInit.Cancel();
            }
            ctsInit = new CancellationTokenSource();
            CancellationToken ct = ctsInit.Token;
            Task task = null;
            try
            {
                task = InitDataAsync(ct).ContinueWith(
                    t =>
                    {
                        List<TKey> idx = t.Result;

                        // This drops the keys of a load that was superseded, for example by a
                        // second Sort made before the first sort's keys arrived.
                        if (!ct.IsCancellationRequested && idx != null)
                        {
                            Index2Key = idx;

                            // Index2Key is already replaced when this check fails; only the
                            // notifications are skipped.
                            if (!CheckThread())
                            {
                                return;
                            }

                            OnPropertyChanged("Count");
                            // Reset is raised because the whole key list was replaced. Bound
                            // controls then read Count and the items again.
                            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                            OnSorted();
                        }
                    },

                    GuiScheduler);  //Set the result to the GUI thread
            }
            catch (TaskCanceledException)
            {
                // Ignore
            }

            return task;
        }


        /// <summary>
        /// Index2Key must be loaded and index must be in range, or this throws.
        /// </summary>
        public TKey FindKeyFromIndex(int index)
        {
            return Index2Key[index];
        }

        /// <summary>
        /// This is a linear search that returns -1 when the key is absent.
        /// </summary>
        public int FindIndexFromKey(TKey key)
        {
            return Index2Key.IndexOf(key);
        }


        /// <summary>
        /// Cancellation is checked both before and after the provider call, and a cancelled load
        /// returns null. Copying the keys into a List runs the provider's enumeration on this
        /// background thread.
        /// </summary>
        protected Task<List<TKey>> InitDataAsync(CancellationToken ct)
        {
            return Task<List<TKey>>.Factory.StartNew(() =>
            {
                if (ct.IsCancellationRequested)
                {
                    return null;
                }

                IEnumerable<TKey> collection = ItemsProvider.GetKeys(SortName, SortOrder);
                List<TKey> list = new List<TKey>(collection);

                if (ct.IsCancellationRequested)
                {
                    return null;
                }

                return list;
            }, ct);
        }


        /// <summary>
        /// Returns null when the index is out of range, or when the page is not cached yet, in
        /// which case the page starts loading. Otherwise it returns the wrapper in the page slot,
        /// creating it on first access, so repeated reads give the same instance while the page
        /// stays cached. For example, with PageSize 10, index 23 reads page 2 at offset 3.
        /// </summary>
        protected DataWrapper<TKey, T> GetItem(int index)
        {
            DataWrapper<TKey, T> tmp = null;

            if (index < 0 || index >= Count)
            {
                return tmp;
            }

            int pageIndex = index / PageSize;
            int pageOffset = index % PageSize;

            TKey key = Index2Key[index];

            Page<TKey, T> page;
            if (!CacheData.TryGet(pageIndex, out page))
            {
                LoadPage(pageIndex);

                return tmp;
            }

            tmp = page.Wrapper[pageOffset];

            if (tmp == null)
            {
                tmp = page.Wrapper[pageOffset] = CreateNewItem(key, index);
            }

            return tmp;
        }



        /// <summary>
        /// Create new item for one key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        protected DataWrapper<TKey, T> CreateNewItem(TKey key, int index)
        {
            DataWrapper<TKey, T> tkWrapper = new DataWrapper<TKey, T>(key, index);
            // When a binding subscribes to the wrapper's PropertyChanged, the wrapper raises
            // NeedData, which reaches OnNeedData.
            tkWrapper.NeedData += new Action<DataWrapper<TKey, T>>(OnNeedData);

            return tkWrapper;
        }

        /// <summary>
        /// Get one item from page
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageOffset"></param>
        /// <returns></returns>
        protected T GetData(int pageIndex, int pageOffset)
        {
            Page<TKey, T> page;
            // Returns default when the page is not cached or its values have not arrived yet.
            if (CacheData.TryGet(pageIndex, out page))
            {
                return page[pageOffset];
            }
            return default(T);
        }

        /// <summary>
        /// This function will start loading data in a lot of conditions
        /// </summary>
        /// <param name="obj"></param>
        protected virtual void OnNeedData(DataWrapper<TKey, T> obj)
        {
            // The index comes from the wrapper's stored Index.
            int index = IndexOf(obj);
            if (index < 0)
            {
                return;
            }
            // The page is loaded together with the neighbour toward which the offset leans. With
            // PageSize 10, index 27 gives page 2 at offset 7, which is above 5, so page 3 also
            // loads if 2 < Count / 10. Index 21 gives offset 1, so page 1 loads. Offset 5 loads no
            // neighbour.
            int pageIndex = index / PageSize;
            int pageOffset = index % PageSize;

            LoadPage(pageIndex);

            if (pageOffset > PageSize / 2 && pageIndex < Count / PageSize)
            {
                LoadPage((pageIndex + 1));
            }
            else if (pageOffset < PageSize / 2 && pageIndex > 0)
            {
                LoadPage((pageIndex - 1));
            }
            T data = GetData(pageIndex, pageOffset);

            // When the value is already cached it is assigned at once; otherwise the wrapper waits
            // in the page slot.
            if (data != null)
            {
                obj.Data = data;
                return;
            }

            Page<TKey, T> page;
            if (!CacheData.TryGet(pageIndex, out page))
            {
                // Evicting pages while neighbours load can drop this page before this point, in
                // which case the request is ignored.
                return;
            }

            // Parked here, the wrapper receives its value from Page.UpdateData when the load
            // completes.
            page.Wrapper[pageOffset] = obj;
        }



        protected Page<TKey, T> CreatePage(int pageIndex)
        {
            Page<TKey, T> page = new Page<TKey, T>(PageSize, pageIndex);
            // Adding the page can evict the least recently used unlocked page, which cancels that
            // page's load.
            CacheData.Set(pageIndex, page);

            return page;
        }


        /// <summary>
        /// Call LoadPageSync after config required data
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        protected virtual void LoadPage(int pageIndex)
        {
            Page<TKey, T> page;
            if (!CacheData.TryGet(pageIndex, out page))
            {
                page = CreatePage(pageIndex);
            }

            if (page.IsLoading)
            {
                return;
            }
            page.IsLoading = true;

            // This token is cancelled when the cache evicts the page.
            CancellationToken ct = page.Cts.Token;

            LoadDataAsync(pageIndex, ct).ContinueWith(t =>
                {
                    try
                    {
                        // If the provider threw or the task was cancelled, t.Result rethrows
                        // wrapped in an AggregateException.
                        T[] data = t.Result;
                        if (!ct.IsCancellationRequested && data != null)
                        {
                            page.UpdateData(data);
                        }
                        else
                        {
                            // A load that brought no data, e.g. while Sort waits for keys, may run again.
                            page.IsLoading = false;
                        }
                    }
                    catch (AggregateException)
                    {
                        // Because i will not ask for the result if the page has been removed
                        // A load that failed in the provider may run again, like one that brought no data.
                        page.IsLoading = false;
                    }
                }, GuiScheduler);
        }


        protected Task<T[]> LoadDataAsync(int pageIndex, CancellationToken ct)
        {
            return Task<T[]>.Factory.StartNew(() =>
            {
                if (ct.IsCancellationRequested)
                {
                    return null;
                }

                // Index2Key is read once, so a Sort that sets the field to null during the load
                // does not affect this calculation. No keys means no data.
                List<TKey> idx = Index2Key;
                if (idx == null)
                {
                    return null;
                }


                // With PageSize 10, page 3 takes keys 30 to 39; the last page may be shorter.
                TKey[] keys = idx.Skip(pageIndex * PageSize).Take(PageSize).ToArray();
                T[] arr = ItemsProvider.GetData(keys);
                return arr;
            }, ct);
        }

        #endregion

        #region Sort
        /// <summary>
        /// Clearing the cache raises RemoveItem for each page, which cancels every pending page
        /// load before the key list is dropped.
        /// </summary>
        private void _Clear()
        {
            CacheData.Clear();

            Index2Key = null;
        }

        /// <summary>
        /// This name and SortOrder are passed to ItemsProvider.GetKeys by the background key load.
        /// </summary>
        protected string SortName;

        protected ListSortDirection SortOrder;

        /// <summary>
        /// The cache is cleared before the new sort fields are set, and InitData reads them
        /// afterward on a background thread. Count reports 0 until the returned task has applied
        /// the new keys and raised Reset.
        /// </summary>
        public Task Sort(string name, ListSortDirection order)
        {
            _Clear();
            SortName = name;
            SortOrder = order;

            Task task = InitData();

            return task;
        }


        private int GetPageIndex(int index)
        {
            return index / PageSize;
        }
        private int GetPageOffset(int index)
        {
            return index % PageSize;
        }

        #endregion

        #region  Overrides

        /// <summary>
        /// The first read of Count starts the key load. Count returns 0 until the keys arrive, then
        /// the Reset notification makes bound controls read it again.
        /// </summary>
        private bool initCount = false;
        public virtual int Count
        {
            get
            {
                if (!initCount)
                {
                    initCount = true;
                    InitData();
                }

                if (Index2Key == null)
                {
                    return 0;
                }
                return Index2Key.Count;
            }
        }


        public DataWrapper<TKey, T> this[int index]
        {
            get
            {
                // This may be null when the index is out of range or its page has not loaded yet.
                return GetItem(index);
            }
            set
            {
                throw new NotSupportedException();
            }
        }


        public IEnumerator<DataWrapper<TKey, T>> GetEnumerator()
        {
            // Enumeration goes by index over the Count taken at the start, so unloaded items come
            // back null and start page loads.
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
            // Another type passed in throws InvalidCastException.
            return Contains((DataWrapper<TKey, T>)value);
        }


        /// <summary>
        /// Membership is decided by key, not by reference, through a linear search of Index2Key.
        /// </summary>
        public bool Contains(DataWrapper<TKey, T> value)
        {
            if (value == null)
            {
                return false;
            }
            List<TKey> idx = Index2Key;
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


        /// <summary>
        /// Returns the Index stored when the wrapper was created, without searching Index2Key.
        /// </summary>
        public int IndexOf(DataWrapper<TKey, T> item)
        {
            if (item == null)
            {
                return -1;
            }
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

        Object sync = new Object();
        public object SyncRoot
        {
            get { return sync; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
            {
                return;
            }
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged.Invoke(this, args);
            }
        }




        /// <summary>
        /// Returns true only when the current thread's Dispatcher grants access. Otherwise,
        /// including when getting the Dispatcher throws, it reports through FentetorException and
        /// returns false.
        /// </summary>
        private bool CheckThread()
        {
            bool checkThreadAccess = false;
            try
            {
                Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
                if (!(checkThreadAccess = dispatcher.CheckAccess()))
                {
                    FentetorException.AssertAndLog("WrapperCollection: Can not have access to UI thread");
                }
            }
            catch (Exception ex)
            {
                FentetorException.ExceptionToString(ex);
                FentetorException.AssertAndLog("WrapperCollection: Can not have Dispatcher in current thread");
                return checkThreadAccess;
            }
            return checkThreadAccess;
        }
        #endregion
    }
}
