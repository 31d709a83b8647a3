using System.Collections.Generic;
using IntegrationAdapter;
using IntegrationService.DbSync;
using IntegrationService.DbSync.IntegrationDbSync;
using Xunit;

namespace Integration.Tests
{
    /// <summary>
    /// 143's media database sync: how it sorts the items seen on both sides into the updates of each side.
    /// </summary>
    public class DbSyncTests
    {
        [Fact]
        public void An_item_with_no_recorded_hash_gets_its_hash_recorded_once_for_each_side()
        {
            var item = new SyncItem { MdbItemInfo = new MediaItemInfo("1"), EdbItemInfo = new MediaItemInfo("E1") };
            var hashes_of_mdb = new List<bool>();
            var preparer = new ForUpdateDataPreparer((items, is_edb) => { }, (info, direction) => 7, (sync_item, is_mdb) => { },
                (sync_item, is_mdb) => hashes_of_mdb.Add(is_mdb), new DbSyncSettings { MoveSideAboutConflicts = ApplyChangesTypes.ToMdb });

            preparer.PrepareDataForUpdate(new List<SyncItem> { item });
            preparer.PrepareHashesToUpdate();

            Assert.Equal(new[] { item.EdbItemInfo }, preparer.EdbMiisToUpdate);
            Assert.Equal(new[] { item.MdbItemInfo }, preparer.MdbMiisToUpdate);
            Assert.Equal(new[] { true, false }, hashes_of_mdb);
        }
    }
}
