using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommonAttributes.PropertyEditor;
using Contracts.NodeListView.Attributes;
using Controls.Collections;
using Controls.Collections.WrapperCollection;
using Controls.TaskSchedulers;
using Controls.ViewModels;
using Controls.ViewModels.NodeListView;
using Infrastructure.Editors;
using Xunit;

namespace WpfControls.Tests
{
    public class Cart
    {
        [NodeColumn(ColumnName = "Slot")]
        public int Number { get; set; }

        [NodeColumn]
        public Tape Tape { get; set; }

        [NodeColumn(IsVisibleDefault = false)]
        public string Note { get; set; }

        [ExtractProperties(UsageContextEnum.NodeView)]
        public Source Origin { get; set; }

        [ExtractProperties(UsageContextEnum.PropertyEditor)]
        public Source Hidden { get; set; }

        public string NotAColumn { get; set; }
    }

    public class Source
    {
        [NodeColumn]
        public string Studio { get; set; }
    }

    public class Row : IDataWrapperValue
    {
        public Row(int key) { Params = new Dictionary<string, object> { { "Title", "row " + key } }; }
        public IDictionary<string, object> Params { get; }
    }

    public class RowProvider : IItemsProvider<int, Row>
    {
        public readonly List<int[]> Requests = new List<int[]>();

        public IEnumerable<int> GetKeys(string propName, ListSortDirection order)
        {
            var keys = Enumerable.Range(1, 25);
            return order == ListSortDirection.Descending ? keys.Reverse() : keys;
        }

        public Row[] GetData(int[] keys)
        {
            lock (Requests) Requests.Add(keys);
            return keys.Select(k => new Row(k)).ToArray();
        }
    }

    public class KeysOnCueProvider : IItemsProvider<int, Row>
    {
        public readonly ManualResetEventSlim KeysGate = new ManualResetEventSlim(true);

        public IEnumerable<int> GetKeys(string propName, ListSortDirection order)
        {
            KeysGate.Wait(5000);
            return Enumerable.Range(1, 25);
        }

        public Row[] GetData(int[] keys)
        {
            return keys.Select(k => new Row(k)).ToArray();
        }
    }

    public class RowCollection : ASyncWrapperCollection<int, Row>
    {
        public RowCollection(IItemsProvider<int, Row> provider) : base(provider, 10) { }

        public bool IsPageLoading(int pageIndex)
        {
            Page<Row> page;
            return CacheData.TryGet(pageIndex, out page) && page.IsLoading;
        }
    }

    [Collection("EditorContainer")]
    public class NodeListTests
    {
        private readonly EditorContainer _mef;

        public NodeListTests(EditorContainer mef)
        {
            _mef = mef;
        }

        [Fact]
        public void FillNodeItem_MakesCellsAndColumns_AndWrapsValuesInTheirEditors()
        {
            var columns = new List<IListViewColumnModel>();
            var first = new NodeItem();
            var cart = new Cart { Number = 4, Tape = new Tape { Title = "News" }, Origin = new Source { Studio = "A" }, Hidden = new Source { Studio = "B" } };

            BuilderNodeItem.FillNodeItem(_mef.Resolver, first, cart, columns);
            BuilderNodeItem.FillNodeItem(_mef.Resolver, new NodeItem(), new Cart { Number = 5, Note = "late" }, columns);

            Assert.Equal(new[] { "Slot", "Tape", "Note", "Studio" }, columns.Select(c => c.Name));
            Assert.False(columns.Single(c => c.Name == "Note").IsVisible);
            Assert.Equal(4, first["Slot"]);
            Assert.Equal("A", first["Studio"]);
            Assert.False(first.ContainsInnerProperty("Note"));
            var editor = Assert.IsType<BaseEditorTypeViewModel<Tape>>(first["Tape"]);
            Assert.Same(cart.Tape, editor.GetSource());
        }

        [Fact]
        public void NodeItem_AdoptsChildren_ConvertsCellValues_AndCountsExpandedRows()
        {
            var root = new NodeItem();
            var raised = 0;
            root.CollectionChanged += (s, e) => raised++;
            var child = new NodeItem();
            var grandChild = new NodeItem();
            root.Items.Add(child);
            child.Items.Add(grandChild);

            Assert.Same(root, child.Parent);
            Assert.Equal(1, raised);
            root.IsExpanded = true;
            Assert.Equal(1, NodeItem.GetCountExpandedChildItems(root));
            child.IsExpanded = true;
            Assert.Equal(2, NodeItem.GetCountExpandedChildItems(root));

            root["Length"] = 30;
            root["Length"] = "45";
            Assert.Equal(45, root["Length"]);
            Assert.False(root.SetValue(new ListViewColumnModel("Length"), 45));
        }
    }

    public class CollectionTests
    {
        private static bool WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(5);
            while (!condition() && DateTime.UtcNow < deadline) Thread.Sleep(25);
            return condition();
        }

        [Fact]
        public void ObservableRangeCollection_SmallRangeAddsItemByItem_LargeRangeResetsOnce()
        {
            var list = new ObservableRangeCollection<int>();
            var actions = new List<NotifyCollectionChangedAction>();
            list.CollectionChanged += (s, e) => actions.Add(e.Action);

            list.AddRange(new[] { 1, 2, 3 });
            Assert.Equal(3, actions.Count(a => a == NotifyCollectionChangedAction.Add));

            actions.Clear();
            list.AddRange(Enumerable.Range(0, 300).ToList());
            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(actions));
            Assert.Equal(303, list.Count);
            Assert.Throws<ArgumentOutOfRangeException>(() => list.AddRange(new int[0]));
        }

        [Fact]
        public void AsyncWrapperCollection_LoadsKeys_ThenFillsRowsPageByPage()
        {
            var provider = new RowProvider();
            var rows = new ASyncWrapperCollection<int, Row>(provider, 10);
            var sorted = new ManualResetEventSlim();
            rows.Sorted += (s, e) => sorted.Set();

            // The first read of Count starts loading the keys in the background; a quick load may finish within it.
            Assert.InRange(rows.Count, 0, 25);
            Assert.True(sorted.Wait(5000));
            Assert.Equal(25, rows.Count);
            Assert.Null(rows.GetItem(25));

            var item = rows.GetItem(12);
            var filled = new ManualResetEventSlim();
            item.PropertyChanged += (s, e) => filled.Set();
            Assert.True(filled.Wait(5000) || item.Data != null);
            Assert.Equal("row 13", ((dynamic)item).Title);
            Assert.Equal(13, item.Key);

            sorted.Reset();
            rows.Sort("Title", ListSortDirection.Descending);
            Assert.True(sorted.Wait(5000));
            Assert.Equal(25, rows.FindKeyFromIndex(0));
            Assert.Equal(24, rows.FindIndexFromKey(1));
        }

        [Fact]
        public void AsyncWrapperCollection_RowAskingWhileSortLoadsKeys_GetsItsDataOnceTheKeysArrive()
        {
            var provider = new KeysOnCueProvider();
            var rows = new RowCollection(provider);
            var sorted = new ManualResetEventSlim();
            rows.Sorted += (s, e) => sorted.Set();
            Assert.InRange(rows.Count, 0, 25);
            Assert.True(sorted.Wait(5000));
            var shown = rows.GetItem(12);

            sorted.Reset();
            provider.KeysGate.Reset();
            rows.Sort("Title", ListSortDirection.Ascending);
            // The row on screen asks for its page while the new keys are still on their way.
            shown.PropertyChanged += (s, e) => { };
            Assert.True(WaitFor(() => !rows.IsPageLoading(1)));
            provider.KeysGate.Set();
            Assert.True(sorted.Wait(5000));

            var item = rows.GetItem(12);
            item.PropertyChanged += (s, e) => { };
            Assert.True(WaitFor(() => item.Data != null));
            Assert.Equal("row 13", ((dynamic)item).Title);
        }

        [Fact]
        public void DataWrapper_ReadsAFieldTheItemLacks_AsNull()
        {
            var item = new DataWrapper<int, Row>(1, 0) { Data = new Row(1) };

            Assert.Equal("row 1", ((dynamic)item).Title);
            Assert.Null(((dynamic)item).Duration);
        }

        [Fact]
        public void WrapperCacheManager_EvictsOldestUnlockedPages_AboveTheCapacity()
        {
            var cache = new CacheManager<int, string>(2);
            var removed = new List<int>();
            cache.RemoveItem += (k, v) => removed.Add(k);

            cache.Set(1, "a", true);
            for (int i = 2; i <= 3; i++)
            {
                cache.Set(i, "x");
                Thread.Sleep(5);
            }
            Assert.Equal(new[] { 2 }, removed);

            cache.Set(4, "y");
            Assert.Equal(new[] { 2, 3 }, removed.OrderBy(k => k));
            Assert.Equal(2, cache.Count);
            Assert.True(cache.IsCached(1));
            Assert.True(cache.IsCached(4));
        }

        [Fact]
        public void TimedCacheManager_CreatesOnce_AndClearDisposesThroughTheRemoveAction()
        {
            int created = 0;
            var removed = new List<string>();
            var cache = new Controls.Cache.CacheManager<string, System.IO.MemoryStream>(TimeSpan.FromMinutes(1),
                key => { created++; return new System.IO.MemoryStream(); }, (key, value) => removed.Add(key));

            var a = cache.Get("a");
            Assert.Same(a, cache.Get("a"));
            Assert.Equal(1, created);

            cache.Clear();
            Assert.Equal(new[] { "a" }, removed);
            Assert.False(a.CanRead);
            Assert.Equal(0, cache.Count);
        }

        [Fact]
        public void TimedCacheManager_KeysCanBeEnumeratedWhileItemsAreRemoved()
        {
            var cache = new Controls.Cache.CacheManager<string, System.IO.MemoryStream>(TimeSpan.FromMinutes(1),
                key => new System.IO.MemoryStream(), (key, value) => { });
            cache.Get("a");
            cache.Get("b");

            var keys = new List<string>();
            foreach (var key in cache)
            {
                keys.Add(key);
                cache.Clear();
            }
            Assert.Equal(new[] { "a", "b" }, keys.OrderBy(k => k));
        }

        [Fact]
        public void PriorityTaskScheduler_RunsTasksOnItsOwnBackgroundThreads()
        {
            var caller = Thread.CurrentThread.ManagedThreadId;
            var task = Task.Factory.StartNew(() => Thread.CurrentThread, CancellationToken.None, TaskCreationOptions.None, PriorityTaskScheduler.BelowNormal);

            var worker = task.Result;
            Assert.NotEqual(caller, worker.ManagedThreadId);
            Assert.True(worker.IsBackground);
            Assert.Equal(ThreadPriority.BelowNormal, worker.Priority);
        }
    }
}
