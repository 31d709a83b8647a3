using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BELTEZO;
using D3API.Common.Generic;
using DBApi;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.CatalogManager;
using Xunit;

namespace Schedule.Tests
{
    public class ScheduleFilesTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ScheduleFilesTests_" + Guid.NewGuid().ToString("N"));

        public ScheduleFilesTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ProtectedFile_EditSessionSavesTheContent_AndTheReaderGetsItBackWithTheNextRevision()
        {
            var path = Path.Combine(_dir, "block.blk");
            var content = new byte[] { 1, 2, 3, 4, 5 };
            using (var file = new ProtectedFile(path))
            using (var session = file.BeginEdit(ProtectedFile.FCC_blok, OpenModes.CreateNew))
                session.Save(content, 0, content.Length);

            var info = ProtectedFile.ProtectedFileInfo.Empty;
            byte[] read;
            using (var file = new ProtectedFile(path))
                read = file.ReadContent(ref info);

            Assert.Equal(content, read);
            Assert.Equal(ProtectedFile.FCC_blok, info.Type);
        }

        [Fact]
        public void ProtectedFile_WrittenWithoutCrc_IsReadBackWithItsContentAndFlag()
        {
            var path = Path.Combine(_dir, "plain.blk");
            var content = new byte[] { 1, 2, 3, 4, 5 };
            var written = ProtectedFile.ProtectedFileInfo.Empty;
            written.Type = ProtectedFile.FCC_blok;
            written.UseCRC = false;
            using (var file = new ProtectedFile(path))
                file.WriteContentDebug(content, 0, content.Length, written);

            var info = ProtectedFile.ProtectedFileInfo.Empty;
            byte[] read;
            using (var file = new ProtectedFile(path))
                read = file.ReadContent(ref info);

            Assert.Equal(content, read);
            Assert.False(info.UseCRC);
        }

        [Fact]
        public void FileAvailableCheck_IsOkWhereTheScheduleFolderCanHoldItsCheckFile_AndAnErrorWhereTheFolderIsGone()
        {
            Assert.Equal(CheckState.Available, FileAvailableCheck.Check(_dir + Path.DirectorySeparatorChar));
            Assert.True(File.Exists(Path.Combine(_dir, "check_file")));

            Assert.Equal(CheckState.NotAvailable, FileAvailableCheck.Check(Path.Combine(_dir, "gone") + Path.DirectorySeparatorChar));
        }

        [Fact]
        public void ConcurrentQueueTask_OneTaskWorksOffTheQueueInOrder()
        {
            var queue = new ThreadSafeList<int>();
            var done = new List<int>();
            var gate = new ManualResetEventSlim();
            Action<int> process = i => { gate.Wait(); lock (done) done.Add(i); };

            var first = ConcurrentQueueTask.AddAndDoAsync(queue, 1, process, CancellationToken.None);
            var second = ConcurrentQueueTask.AddAndDoAsync(queue, 2, process, CancellationToken.None);
            var third = ConcurrentQueueTask.AddAndDoAsync(queue, 3, process, CancellationToken.None);
            gate.Set();

            Assert.NotNull(first);
            Assert.Null(second);
            Assert.Null(third);
            Assert.True(first.Wait(TimeSpan.FromSeconds(5)));
            Assert.Equal(new[] { 1, 2, 3 }, done);
        }

        [Fact]
        public void FilterbyFieldExt_AddsTheDateFieldConditionToThePredicate()
        {
            var items = new[]
            {
                new PH { id = 1, ModifyDate = new DateTime(2024, 3, 1) },
                new PH { id = 2, ModifyDate = new DateTime(2024, 3, 7) },
                new PH { id = 3, ModifyDate = new DateTime(2024, 3, 9) },
            };
            var ids = new[] { 1, 2 };
            System.Linq.Expressions.Expression<Func<PH, bool>> contains = ph => ids.Contains(ph.id);

            var filter = contains.FilterbyFieldExt("ModifyDate", new DateTime(2024, 3, 5).ToString(), ">=").Compile();

            Assert.Equal(new[] { 2 }, items.Where(filter).Select(ph => ph.id));
        }
    }
}
