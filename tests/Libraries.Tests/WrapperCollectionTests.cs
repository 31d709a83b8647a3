using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using WrapperCollection;
using Xunit;

namespace Libraries.Tests
{
    public class WrapperCollectionTests
    {
        /// <summary>The GUI thread of a grid: runs what is posted to it, one item after another.</summary>
        private sealed class GuiThreadContext : SynchronizationContext, IDisposable
        {
            private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

            public GuiThreadContext()
            {
                var thread = new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var action in _queue.GetConsumingEnumerable()) action();
                }) { IsBackground = true };
                thread.Start();
            }

            public override void Post(SendOrPostCallback d, object state) { _queue.Add(() => d(state)); }

            public T Invoke<T>(Func<T> func)
            {
                T result = default(T);
                using (var done = new ManualResetEventSlim())
                {
                    _queue.Add(() => { result = func(); done.Set(); });
                    Assert.True(done.Wait(5000));
                }
                return result;
            }

            public void Dispose() { _queue.CompleteAdding(); }
        }

        private sealed class Provider : IItemsProvider<int, string>
        {
            public readonly List<int[]> Requests = new List<int[]>();
            public readonly ManualResetEventSlim KeysGate = new ManualResetEventSlim(true);

            public IEnumerable<int> GetKeys(string propName, ListSortDirection order)
            {
                KeysGate.Wait(5000);
                var keys = Enumerable.Range(1, 25);
                return order == ListSortDirection.Descending ? keys.Reverse() : keys;
            }

            public string[] GetData(int[] keys)
            {
                lock (Requests) Requests.Add(keys);
                return keys.Select(k => "item" + k).ToArray();
            }
        }

        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++) Thread.Sleep(25);
            return condition();
        }

        [Fact]
        public void PagesItemsInFromTheProvider()
        {
            var provider = new Provider();
            using (var gui = new GuiThreadContext())
            {
                var list = gui.Invoke(() => new ASyncWrapperCollection<int, string>(provider, 10, 3));
                var reset = new ManualResetEventSlim();
                list.CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Reset) reset.Set(); };

                Assert.Equal(0, gui.Invoke(() => list.Count));
                Assert.True(reset.Wait(5000));
                Assert.Equal(25, gui.Invoke(() => list.Count));

                // Row 12 is on page 1: the first read starts loading that page.
                Assert.Null(gui.Invoke(() => list[12]));
                var row = gui.Invoke(() => list[12]);
                Assert.Equal(13, row.Key);

                // A bound row asks for its data; near the start of its page the page before is loaded too.
                gui.Invoke(() => { row.PropertyChanged += (s, e) => { }; return 0; });
                Assert.True(WaitFor(() => row.Data == "item13"));
                Assert.False(row.IsLoading);
                Assert.True(WaitFor(() => { lock (provider.Requests) return provider.Requests.Count == 2; }));
                Assert.Equal(new[] { 1, 11 }, provider.Requests.Select(r => r[0]).OrderBy(k => k));
                Assert.All(provider.Requests, r => Assert.Equal(10, r.Length));
            }
        }

        [Fact]
        public void Sort_ReloadsTheKeysInTheNewOrder()
        {
            using (var gui = new GuiThreadContext())
            {
                var list = gui.Invoke(() => new ASyncWrapperCollection<int, string>(new Provider(), 10, 3));

                Assert.True(gui.Invoke(() => list.Sort("Name", ListSortDirection.Descending)).Wait(5000));

                Assert.Equal(25, list.FindKeyFromIndex(0));
                Assert.Equal(24, list.FindIndexFromKey(1));
            }
        }

        [Fact]
        public void RowAskingWhileSortLoadsKeys_GetsItsDataOnceTheKeysArrive()
        {
            var provider = new Provider();
            var cache = new CacheManager<int, Page<int, string>>(3);
            using (var gui = new GuiThreadContext())
            {
                var list = gui.Invoke(() => new ASyncWrapperCollection<int, string>(provider, cache, 10));
                Assert.True(gui.Invoke(() => list.Sort("Name", ListSortDirection.Ascending)).Wait(5000));
                gui.Invoke(() => list[12]);
                var shown = gui.Invoke(() => list[12]);

                provider.KeysGate.Reset();
                var sorting = gui.Invoke(() => list.Sort("Name", ListSortDirection.Ascending));
                // The row on screen asks for its page while the new keys are still on their way.
                gui.Invoke(() => { shown.PropertyChanged += (s, e) => { }; return 0; });
                Page<int, string> page = null;
                Assert.True(WaitFor(() => gui.Invoke(() => cache.TryGet(1, out page) && !page.IsLoading)));
                provider.KeysGate.Set();
                Assert.True(sorting.Wait(5000));

                var row = gui.Invoke(() => list[12]);
                gui.Invoke(() => { row.PropertyChanged += (s, e) => { }; return 0; });
                Assert.True(WaitFor(() => gui.Invoke(() => row.Data) == "item13"));
            }
        }

        [Fact]
        public void Cache_EvictsTheLeastRecentlyUsedUnlockedPages()
        {
            var cache = new CacheManager<int, string>(3);
            var removed = new List<int>();
            cache.RemoveItem += (k, v) => removed.Add(k);

            // The cache orders its pages by the time of their last use: each use here comes later on the clock.
            Action later = () => { var now = DateTime.Now; Assert.True(WaitFor(() => DateTime.Now > now)); };
            cache.Set(1, "locked", true);
            later();
            cache.Set(2, "two");
            later();
            cache.Set(3, "three");
            later();
            string value;
            Assert.True(cache.TryGet(2, out value));
            later();
            cache.Set(4, "four");

            Assert.Equal(new[] { 3 }, removed);
            Assert.Equal(new[] { 1, 2, 4 }, cache.OrderBy(k => k).ToArray());
        }

        private sealed class FailingOnceProvider : IItemsProvider<int, string>
        {
            private int _calls;

            public IEnumerable<int> GetKeys(string propName, ListSortDirection order)
            {
                return Enumerable.Range(1, 25);
            }

            public string[] GetData(int[] keys)
            {
                if (Interlocked.Increment(ref _calls) == 1) throw new InvalidOperationException("database is away");
                return keys.Select(k => "item" + k).ToArray();
            }
        }

        [Fact]
        public void PageWhoseLoadFailed_IsLoadedAgainWhenARowAsksForIt()
        {
            var cache = new CacheManager<int, Page<int, string>>(3);
            using (var gui = new GuiThreadContext())
            {
                var list = gui.Invoke(() => new ASyncWrapperCollection<int, string>(new FailingOnceProvider(), cache, 10));
                Assert.True(gui.Invoke(() => list.Sort("Name", ListSortDirection.Ascending)).Wait(5000));

                // The first load of page 1 throws in the provider.
                Assert.Null(gui.Invoke(() => list[12]));
                Page<int, string> page = null;
                Assert.True(WaitFor(() => gui.Invoke(() => cache.TryGet(1, out page) && !page.IsLoading)));

                var row = gui.Invoke(() => list[12]);
                gui.Invoke(() => { row.PropertyChanged += (s, e) => { }; return 0; });
                Assert.True(WaitFor(() => gui.Invoke(() => row.Data) == "item13"));
            }
        }
    }
}
