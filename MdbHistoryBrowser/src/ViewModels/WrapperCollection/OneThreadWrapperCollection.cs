/*
 * Loads pages of items on a single background task while callers ask for pages from the UI side.
 * LoadPage skips pages already in the cache, pushes a new page onto a locked stack and signals an
 * auto-reset event. The worker then empties the stack newest-first, fetches each page's keys from
 * the items provider and posts the result to the GUI scheduler. The stack, the event and the
 * cancellation source are shared by both sides. Dispose cancels the worker, wakes it so it can
 * leave its wait, waits for it to finish and then releases the token source, task and event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using Solrovan.Sys;
using D3API.Common.Helpers;
using WrapperCollection;

namespace MdbHistoryBrowser.ViewModels.WrapperCollection
{
    internal class OneThreadWrapperCollection<TKey, T> : ASyncWrapperCollection<TKey, T>, IDisposable
    {
        /// <summary>
        /// Auto-reset, so one Set wakes the worker once. The worker empties the whole stack before
        /// it waits again, so several pushes between two wakes are all served.
        /// </summary>
        private AutoResetEvent _resetEvent = new AutoResetEvent(false);
        /// <summary>
        /// A LIFO stack, so the page requested last is loaded first. Both threads reach it only
        /// while holding a lock on the stack itself.
        /// </summary>
        private Stack<Page<TKey, T>> _pageStack = new Stack<Page<TKey, T>>();
        private const string _finalizeMsg = "OneThreadWrapperCollection was not disposed!";

        private Task _pageLoadThread;
        private CancellationTokenSource _cancelTokenSource;
        private bool _isDisposed;

        public OneThreadWrapperCollection(IItemsProvider<TKey, T> provider, int pageSize, int cacheCapicity)
            : base(provider, pageSize, cacheCapicity)
        {
            // A cache capacity below 2 is rejected before the worker task is started.
            if (cacheCapicity < 2) throw new ArgumentException("Cache Capicity can not be less then 2");
            _cancelTokenSource = new CancellationTokenSource();
            // The only worker. It runs until Dispose cancels this token source.
            _pageLoadThread = Task.Factory.StartNew(LoadPageAction, _cancelTokenSource.Token);
        }

        protected override void LoadPage(int pageIndex)
        {
            if (_isDisposed) return;

            Page<TKey, T> data;
            // A page already in the cache returns without being queued.
            if (CacheData.TryGet(pageIndex, out data)) return;

            Page<TKey, T> page = CreatePage(pageIndex);

            lock (_pageStack)
            {
                _pageStack.Push(page);
            }

            try
            {
                // If the event has already been disposed, the exception is logged and the
                // collection disposes itself unless it is already marked disposed.
                _resetEvent.Set();
            }
            catch (ObjectDisposedException ex)
            {
                string eMsg = ExceptionToStringExpander.GetExpandedException(ex);
                string msg = string.Format("{0} LoadPage ResetEvent.Set() Exception: {1}", "MdbHistoryBrowser", eMsg);
                DebugLog.DoDbgLog("MdbHistoryBrowser", "LoadPage", msg, EVT_LOG_TYPE.DL_ERROR);

                if (!_isDisposed)
                    Dispose();
            }
        }

        private void LoadPageAction()
        {
            while (!_cancelTokenSource.IsCancellationRequested)
            {
                _resetEvent.WaitOne();

                // This inner loop breaks when the stack is empty and returns to WaitOne for the
                // next signal.
                while (!_cancelTokenSource.IsCancellationRequested)
                {
                    Page<TKey, T> currentPage;
                    lock (_pageStack)
                    {
                        if (!_pageStack.Any()) break;
                        currentPage = _pageStack.Pop();
                    }

                    // A page whose own token has been cancelled is dropped without loading.
                    if (currentPage == null || currentPage.Cts.IsCancellationRequested) continue;

                    var pageIndex = currentPage.PageIndex;
                    try
                    {
                        // Page keys are a slice of Index2Key. For example, pageIndex 3 with
                        // PageSize 50 skips 150 keys and takes keys 150 to 199.
                        var keys = Index2Key.Skip(pageIndex * PageSize).Take(PageSize).ToArray();

                        currentPage.IsLoading = true;
                        var data = ItemsProvider.GetData(keys);
                        // With null data the page gets no UpdateData call.
                        if (data == null) continue;

                        var action = new Task(() => currentPage.UpdateData(data));
                        // UpdateData runs as a task on GuiScheduler, not on this worker thread.
                        action.Start(GuiScheduler);
                    }
                    catch (Exception ex)
                    {
                        // Any failure for one page is logged, and the loop goes on with the next
                        // page.
                        string eMsg = ExceptionToStringExpander.GetExpandedException(ex);
                        string msg = string.Format("{0} LoadPageAction Exception: {1}", "MdbHistoryBrowser", eMsg);
                        DebugLog.DoDbgLog("MdbHistoryBrowser", "LoadPageAction", msg, EVT_LOG_TYPE.DL_ERROR);
                    }
                }
            }
        }

        public void Dispose()
        {
            if (_isDisposed) return;

            _isDisposed = true;
            // Cancel comes before Set, so the woken worker sees the cancellation in its loop tests
            // and exits.
            _cancelTokenSource.Cancel();

            _resetEvent.Set();
            try
            {
                // This blocks until the worker finishes the page it is currently loading.
                _pageLoadThread.Wait();
            }
            catch(AggregateException ex)
            {
                string eMsg = ExceptionToStringExpander.GetExpandedException(ex);
                string msg = string.Format("{0} PageLoadThread Wait Exception: {1}", "MdbHistoryBrowser", eMsg);
                DebugLog.DoDbgLog("MdbHistoryBrowser", "Dispose", msg, EVT_LOG_TYPE.DL_ERROR);
            }

            _cancelTokenSource.Dispose();
            _pageLoadThread.Dispose();
            _resetEvent.Dispose();

            GC.SuppressFinalize(this);
        }

        ~OneThreadWrapperCollection()
        {
            // Reached only when Dispose was never called, because Dispose suppresses finalization.
            // The message is logged after disposing.
            if (!_isDisposed) Dispose();
            DebugLog.DoDbgLog("MdbHistoryBrowser", "Finalize", _finalizeMsg, EVT_LOG_TYPE.DL_TEXT);
        }
    }
} 
