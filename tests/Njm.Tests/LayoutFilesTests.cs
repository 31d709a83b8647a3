using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DBApi;
using Moq;
using NJM;
using NJM.Model;
using BriraVik.NewDesign.Layout.ConfigProvider;
using NjmEditorModule.ImportExport.Logic;
using TORBEVIA.Schedule.Types;
using BELTEZO;
using TORBEVIA.Core;
using TORBEVIA.Core.Helpers;
using Xunit;

namespace Njm.Tests
{
    public class LayoutFilesTests
    {
        [Fact]
        public void Converter_turns_layout_rows_into_the_model_and_its_page_order_back()
        {
            var row = new SJM_LAYOUTS { id = 3, Name = "Morning", Ready = 1 };
            row.SJM_GROUP_TO_LAYOUT.Add(new SJM_GROUP_TO_LAYOUT { group_id = 5, layout_id = 3 });
            var intro = new SJM_PAGES { id = 11, Name = "Intro", layout_id = 3, Width = 8, Height = 4 };
            intro.SJM_BUTTONS.Add(new SJM_BUTTONS { id = 21, Name = "Drum", x = 1, y = 2, ex = 3, ey = 5, Mode = 1 | 2 });
            intro.SJM_BUTTONS.Add(new SJM_BUTTONS { id = 22, Name = "Bell", Mode = 4 });
            intro.SJM_BUTTONS.Add(new SJM_BUTTONS { id = 23, Name = "Horn" });
            row.SJM_PAGES.Add(intro);
            row.SJM_PAGES.Add(new SJM_PAGES { id = 12, Name = "Jingles", layout_id = 3 });
            // The stored page order puts the second page first.
            var order = new CommonJmLayout();
            order.Pages.Add(new CommonJmPage { Id = "12" });
            order.Pages.Add(new CommonJmPage { Id = "11" });
            row.NcRoot = order.ToNcRoot();

            ILayout layout = row.ToLayout(new Mock<IDBApi>().Object);

            Assert.Equal("Morning", layout.Title);
            Assert.True(layout.ReadyForAir);
            Assert.Equal(new[] { "5" }, layout.LayoutGroups);
            Assert.Equal(new[] { "Jingles", "Intro" }, layout.Pages.Select(p => p.Title));
            var buttons = layout.Pages[1].Buttons.ToList();
            // Mode bits: over and loop; drop; none.
            Assert.Equal(ButtonTypes.Over, buttons[0].ButtonType);
            Assert.True(buttons[0].LoopAll);
            Assert.Equal(2.0, buttons[0].Width);
            Assert.Equal(3.0, buttons[0].Height);
            Assert.Equal(ButtonTypes.Drop, buttons[1].ButtonType);
            Assert.False(buttons[1].LoopAll);
            Assert.Equal(ButtonTypes.Normal, buttons[2].ButtonType);
            Assert.Equal(row.NcRoot, layout.ToNcRoot());
        }

        [Fact]
        public void Converter_reads_a_left_balance_of_a_page_and_of_its_button()
        {
            // Tenths of a decibel in the stored 32 bits: -24 dB on the page, -12 dB on its button.
            var row = new SJM_LAYOUTS { id = 4, Name = "Evening" };
            var page = new SJM_PAGES { id = 13, Name = "Voices", layout_id = 4, NcRoot = NcRoot("BalanceDbSec", unchecked((uint)-240)) };
            page.SJM_BUTTONS.Add(new SJM_BUTTONS { id = 24, Name = "Left", NcRoot = NcRoot("BalanceDbSec", unchecked((uint)-120)) });
            row.SJM_PAGES.Add(page);

            IPage read = row.ToLayout(new Mock<IDBApi>().Object).Pages.Single();

            Assert.Equal(-240, read.BalanceDbSec);
            Assert.Equal(-120, read.Buttons.Single().BalanceDbSec);
        }

        private static string NcRoot(string name, object value)
        {
            var root = new ValueContainer("root");
            root.AddValue(name, value);
            return HexConverter.ByteArrayToHexString(ChunkStorage.ConvertValueContainerToBinary(root));
        }

        private static string TempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "njm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static Mock<IManager> ManagerOf(ILayout layout)
        {
            var manager = new Mock<IManager>();
            manager.Setup(m => m.LoadLayout(layout.Id)).Returns(layout);
            manager.Setup(m => m.GetGroups()).Returns(new[] { new GroupInfo { Id = "5", Title = "News" } });
            return manager;
        }

        [Fact]
        public void Editor_exports_a_layout_to_an_archive_that_reads_back()
        {
            var layout = new CommonJmLayout { Id = "3", Title = "Morning", LayoutGroups = new List<string> { "5" } };
            var page = new CommonJmPage { Id = "11", Title = "Intro", Buttons = new List<IButton> { new CommonJmButton { Id = "21", Title = "Drum" } } };
            layout.Pages.Add(page);
            var db = new Mock<IDBApi>();
            db.Setup(d => d.GetParameter("DATABASE_UID")).Returns("db-1");
            var exporter = new ExportManager(ManagerOf(layout).Object, db.Object, null);
            string dir = TempFolder();
            try
            {
                string file = Path.Combine(dir, "layouts.zip");
                exporter.ExportLayouts(file, new[] { "3" }, (missing, context) => RestoreAction.Keep, null);

                // The archive is all that is left beside it: the staging folder is gone.
                Assert.Equal(new[] { file }, Directory.GetFileSystemEntries(dir));
                string unpacked = Path.Combine(dir, "unpacked");
                ZipFile.ExtractToDirectory(file, unpacked);
                var back = exporter.ReadSerializedObject<CommonJmLayout>(Path.Combine(unpacked, "layout_3.xml"));
                Assert.Equal("Morning", back.Title);
                Assert.Equal("Drum", back.Pages.Single().Buttons.Single().Title);
                var groups = exporter.ReadSerializedObject<List<GroupInfo>>(Path.Combine(unpacked, "groups_3.xml"));
                Assert.Equal("News", groups.Single().Title);
                Assert.Equal("db-1", exporter.ReadSerializedObject<DatabaseInfo>(Path.Combine(unpacked, "info.xml")).Uid);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Layout_settings_keep_the_allowed_groups_that_still_exist()
        {
            var manager = new Mock<IManager>();
            manager.Setup(m => m.GetGroups()).Returns(new[] { new GroupInfo { Id = "1" }, new GroupInfo { Id = "3" } });
            var provider = new LocalSettingLayoutConfigProvider(manager.Object);

            provider.SaveAllowedLayoutGroupIds(new List<string> { "1", "2", "3" });

            Assert.Equal(new[] { "1", "3" }, provider.GetAllowedLayoutGroupIds());
            // The group that is gone was dropped from the settings as well.
            manager.Setup(m => m.GetGroups()).Returns(new[] { new GroupInfo { Id = "1" }, new GroupInfo { Id = "2" }, new GroupInfo { Id = "3" } });
            Assert.Equal(new[] { "1", "3" }, provider.GetAllowedLayoutGroupIds());
        }

        [Fact]
        public void Export_of_a_layout_with_an_unknown_group_writes_nothing()
        {
            var layout = new CommonJmLayout { Id = "4", Title = "Evening", LayoutGroups = new List<string> { "9" } };
            var exporter = new ExportManager(ManagerOf(layout).Object, new Mock<IDBApi>().Object, null);
            string dir = TempFolder();
            try
            {
                Assert.Throws<InvalidOperationException>(() =>
                    exporter.ExportLayouts(Path.Combine(dir, "layouts.zip"), new[] { "4" }, (missing, context) => RestoreAction.Keep, null));
                Assert.Empty(Directory.GetFileSystemEntries(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
