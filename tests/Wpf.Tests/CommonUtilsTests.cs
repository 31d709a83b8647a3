using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using CommonUtils.Collections;
using CommonUtils.Extensions.Xml;
using CommonUtils.IO.FileManagers;
using CommonUtils.IO.Streams;
using CommonUtils.IO.Zip;
using CommonUtils.Log.Helpers;
using CommonUtils.ModelProviders;
using CommonUtils.ModelProviders.Caches;
using CommonUtils.ModelProviders.Factories;
using D23API.Base;
using Xunit;

namespace Wpf.Tests
{
    public class CommonUtilsTests
    {
        private class Spot : BaseModel, ISoftDeletedModel
        {
            public Spot(int id) : base(id) { }

            private string _title;
            public string Title
            {
                get { return _title; }
                set { _title = value; OnPropertyChanged(); }
            }

            public int Deleted { get; set; }
        }

        private class SpotProvider : IModelProvider<Spot>
        {
            public IModelCache<Spot> Cache;
            public bool Create(Spot model) { Cache.Set(model); return true; }
            public Spot Read(int id, bool use_cache = true) { Spot s; Cache.Get(id, out s); return s; }
            public bool Update(Spot model) { return true; }
            public bool Delete(Spot model) { return true; }
            public IEnumerable<Spot> Read() { return Cache.Values; }
            public void SetCache(IModelCache<Spot> cache) { Cache = cache; }
        }

        private class Storage : BaseStorage
        {
            public int Built;
            protected override Dictionary<Type, Func<object>> ProviderFactories
            {
                get { return new Dictionary<Type, Func<object>> { { typeof(Spot), () => { Built++; return new SpotProvider(); } } }; }
            }
            protected override IModelCache<T> CreateCache<T>() { return new SimpleModelCache<T>(); }
        }

        [Fact]
        public void AnEditMarksAModelChangedButKeepsNewAndDeletionMarks()
        {
            var spot = new Spot(7);
            var states = new List<ModelStateEnum>();
            spot.ModelStateChanged += (s, state) => states.Add(state);

            spot.Title = "a";
            Assert.Equal(ModelStateEnum.Changed, spot.ModelState);

            spot.SetModelState(ModelStateEnum.New);
            spot.Title = "b";
            Assert.Equal(ModelStateEnum.New, spot.ModelState);

            spot.SetModelState(ModelStateEnum.ReadyToDelete, forced: true);
            spot.UpdateSoftDeleted();
            Assert.Equal(1, spot.Deleted);
            Assert.Equal(ModelStateEnum.Changed, spot.ModelState);
            Assert.Equal(ModelStateEnum.Changed, states.Last());
        }

        [Fact]
        public void StorageBuildsEachProviderOnceWithItsCache()
        {
            var storage = new Storage();
            var provider = storage.GetProviderOf<Spot>();
            provider.Create(new Spot(1));

            Assert.Same(provider, storage.GetProviderOf<Spot>());
            Assert.Equal(1, storage.Built);
            Assert.Equal(1, provider.Read(1).Id);
            Assert.Throws<ArgumentException>(() => provider.Create(new Spot(1)));

            storage.ClearCache();
            Assert.Null(provider.Read(1));
            Assert.Throws<NotImplementedException>(() => storage.GetProviderOf<OtherModel>());
        }

        [Fact]
        public void AStateSetAfterSavingIsKept()
        {
            var spot = new Spot(7);
            spot.Title = "a";
            spot.SetModelState(ModelStateEnum.Actual);
            Assert.Equal(ModelStateEnum.Actual, spot.ModelState);
        }

        private class OtherModel : BaseModel { }

        [Fact]
        public void ZipHelperPacksAndUnpacksAnEntryByName()
        {
            var data = Encoding.UTF8.GetBytes("playlist");
            var archive = ZipHelper.ZipDataLimitedSpeed(data, "list.txt");

            Assert.Equal(data, ZipHelper.UnzipData(archive, "list.txt"));
            Assert.Null(ZipHelper.UnzipData(archive, "other.txt"));
        }

        [Fact]
        public void LimitedSpeedFileManagerWritesAndReadsThroughTheLimitedStream()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var zipPath = path + ".zip";
            var manager = new LimitedSpeedFileManager();
            var data = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            try
            {
                manager.Write(path, data);
                Assert.Equal(data, manager.ReadBytes(path));
                Assert.Equal(data.Take(100).ToArray(), manager.ReadBytes(path, 0, 100));

                manager.WriteZip(zipPath, "data.bin", data);
                Assert.Equal(data, ZipHelper.UnzipData(File.ReadAllBytes(zipPath), "data.bin"));
            }
            finally
            {
                manager.DeleteFile(path);
                manager.DeleteFile(zipPath);
            }
        }

        [Fact]
        public void LimitedSpeedFileManagerReplacesALongerFileAndReadsARange()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var manager = new LimitedSpeedFileManager();
            try
            {
                manager.Write(path, new byte[] { 1, 2, 3, 4, 5 });
                manager.Write(path, new byte[] { 7, 8, 9 });
                Assert.Equal(new byte[] { 7, 8, 9 }, manager.ReadBytes(path));
                Assert.Equal(new byte[] { 8, 9 }, manager.ReadBytes(path, 1, 5));
            }
            finally
            {
                manager.DeleteFile(path);
            }
        }

        [Fact]
        public void LimitedSpeedStreamWritesAWholeWindowBudgetAtOnce()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                var write = Task.Run(() =>
                {
                    using (var fs = new LimitedSpeedFileStream(path, FileMode.Create))
                    {
                        fs.Write(new byte[200000], 0, 200000);
                    }
                });
                Assert.True(write.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(200000, new FileInfo(path).Length);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void XmlParseExtensionsFallBackToTheDefault()
        {
            Assert.Equal(1000L, new XElement("n", "1,000").ToLong(-1));
            Assert.Equal(-1L, new XElement("n", "x").ToLong(-1));
            Assert.Equal(1000, new XElement("n", "1,000").ToInt(-1));
            Assert.Equal(-1, new XElement("n", "1,5").ToInt(-1));
            Assert.Equal(-1, ((XElement)null).ToInt(-1));
        }

        [Fact]
        public void QueueSignalsOnlyWhenAnItemLandsInAnEmptyQueue()
        {
            int signals = 0;
            var queue = new ConcurrentQueueWithSignal<int>(() => signals++);
            queue.Enqueue(1);
            queue.Enqueue(2);
            int item;
            queue.TryDequeue(out item);
            queue.TryDequeue(out item);
            queue.Enqueue(3);

            Assert.Equal(2, signals);
            Assert.Throws<ArgumentNullException>(() => new ConcurrentQueueWithSignal<int>(null));
        }

        [Fact]
        public void TrulyObservableCollectionResetsOnAnItemChangeUntilItIsRemoved()
        {
            var spot = new Spot(1);
            var collection = new TrulyObservableCollection<Spot> { spot };
            var actions = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (s, e) => actions.Add(e.Action);

            spot.Title = "x";
            Assert.NotEmpty(actions);
            Assert.All(actions, a => Assert.Equal(NotifyCollectionChangedAction.Reset, a));

            collection.Remove(spot);
            var count = actions.Count;
            spot.Title = "y";

            Assert.Equal(count, actions.Count);
            Assert.Equal(NotifyCollectionChangedAction.Remove, actions.Last());
        }

        [Fact]
        public void ExceptionExpanderListsTheWholeInnerChain()
        {
            var text = new InvalidOperationException("outer", new IOException("inner")).Expand();

            Assert.Contains("Message: outer", text);
            Assert.Contains("Type: System.IO.IOException", text);
            Assert.True(text.IndexOf("outer", StringComparison.Ordinal) < text.IndexOf("inner", StringComparison.Ordinal));
            Assert.Throws<ArgumentNullException>(() => ((Exception)null).Expand());
        }
    }
}
