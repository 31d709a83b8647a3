using System;
using System.IO;
using System.Linq;
using System.Threading;
using ImagePane.Plugin;
using ImagePane.Plugin.Model;
using ImportFromSoundEmpire;
using Solrovan;
using Solrovan.Actions;
using Solrovan.ExtProperty;
using Solrovan.Plugins.Extenders;
using Solrovan.Plugins.PElemHyperlinks;
using Solrovan.Sys;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The media base plug-ins (036, 065, 071, 072), created behind the licence check and handed what
    /// the native media base screens handed them.
    /// </summary>
    public class MediaBaseTests
    {
        public MediaBaseTests()
        {
            Assert.NotNull(TestStation.Started);
        }

        [Fact]
        public void Hyperlinks_field_shows_the_links_of_a_media_item_and_its_context_menu_opens_only_those_there_are()
        {
            IMediaElem elem = MdbEngine.CreateNewMediaElem();
            elem.SetValue("Home", "http://station.example/home");
            elem.SetValue("Aired", "2024-06-03");
            elem.SetValue("Shop", "shop.example");
            IValueContainer types = elem.CreateNode("CustomTypes", "");
            types.SetValue("Home", 256);
            types.SetValue("Aired", 254);
            types.SetValue("Shop", 256);
            var field = BehindTheCheck.Extender<PElemHyperlinkField>("MediaElemFields", "MediaBase");
            IExtPropertyInfo info = field.Properties.Single();

            Assert.Equal("http://station.example/home; shop.example", field.GetProperty(elem, info).ToString());

            var menu = BehindTheCheck.Extender<PElemHyperlinkCtxMenu>("Mdb.ItemContextMenu", "MediaBase");
            IAction[] open = menu.GetActionsFor(elem).ToArray();
            Assert.Equal(new[] { true, true, false }, open.Take(3).Select(a => a.CanDo(elem, null)));
            Assert.Equal("shop.example", menu.GetUICommandForAction(open[1]).GetDisplayNameForActionTarget(elem, null));
        }

        [Fact]
        public void Image_pane_puts_an_added_picture_into_the_media_base_when_the_item_is_saved()
        {
            IMediaElem item = MdbEngine.MdbInsert(MdbEngine.CreateMediaElemFromFile(WriteWav(Path.Combine(PluginJobsTests.TempFolder(), "song.wav"), 44100, 4410)));
            string picture = Path.Combine(PluginJobsTests.TempFolder(), "cover.png");
            File.WriteAllBytes(picture, new byte[16]);
            var fields = BehindTheCheck.Extender<ImagePaneSavePlugin>("MediaElemFields", "MediaBase");
            var pictures = (ImagePanePropertyInfo)fields.GetProperty(item, fields.Properties.First());
            Assert.Empty(pictures.Items);
            // As the page's view model hands the edited list back to the item.
            pictures.Items.Add(new MediaItemWithState(new MediaItemLocal(picture), MediaItemState.Inserted));
            fields.SetProperty(item, pictures, pictures);

            fields.SaveExternal(item);

            MediaItemWithState saved = pictures.Items.Single();
            Assert.Equal(MediaItemState.NotChanged, saved.State);
            Assert.Equal("cover", MdbEngine.MdbGetById(saved.DbItem.DbIdentity).Name);
        }

        [Fact]
        public void Synadyn_import_reads_audio_files_and_their_descriptions_into_the_media_base()
        {
            string dir = PluginJobsTests.TempFolder();
            Directory.CreateDirectory(Path.Combine(dir, "Pop"));
            string wav = Path.Combine(dir, "Pop", "song.wav");
            WriteWav(wav, 44100, 441000);
            File.WriteAllText(wav + "_dig", "[Audio]\r\nTitle=Summer Song\r\nArtist=The Band\r\nmsStartOffset=500\r\nmsIntro=3000\r\n");
            var import = new ImportFromSynadyn.ImportFromSynadyn { PathFrom = dir, MdbType = MediaType.MT_MUSIC, CategoryName = "Music" };
            var finished = new ManualResetEvent(false);

            import.Start((value, max, done) => { if (done) finished.Set(); });

            Assert.True(finished.WaitOne(20000), "the import did not finish");
            IMediaElem song = MdbEngine.MdbGetById(LastId());
            Assert.Equal("Summer Song", song.Name);
            Assert.Equal("The Band", song.Artist.Single().Name);
            Assert.Equal("Music" + Path.DirectorySeparatorChar + "Pop", song.Category.Single().Name);
            Assert.Equal(44100 * 3 - 44100 / 2, song.CurrentMarkup.GetMark(Markup.LabelId.ID_INTRO_1));
        }

        /// <summary>The id of the element the media base took last.</summary>
        static uint LastId()
        {
            uint id = 1;
            while (MdbEngine.MdbGetById(id + 1) != null) id++;
            return id;
        }

        internal static string WriteWav(string path, int rate, int samples)
        {
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + samples * 2); w.Write("WAVE".ToCharArray());
                w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(samples * 2); w.Write(new byte[samples * 2]);
            }
            return path;
        }

        [Fact]
        public void SoundEmpire_import_of_a_data_source_that_cannot_be_opened_reports_a_failed_import()
        {
            bool? result = null;
            var finished = new ManualResetEvent(false);
            var import = new ThreadedImport("NoSuchSoundEmpireDsn", new ImportParams { SourceTypes = SESourceType.Music, MediaType = MediaType.MT_MUSIC },
                (step, max, done, ok) => { if (done) { result = ok; finished.Set(); } });

            import.Start();

            Assert.True(finished.WaitOne(20000), "the import did not finish");
            Assert.False(result);
        }

        [Fact]
        public void Deleted_items_menu_offers_the_history_only_for_a_media_base_item()
        {
            var menu = BehindTheCheck.Extender<DeletedMenuExtender>("Mdb.DeletedItemsContextMenu", "MediaBase");
            IAction history = menu.GetActionsFor(12).Single();

            Assert.Equal("DeletesItemsHistory", history.Info.UID);
            Assert.True(history.CanDo(12, null));
            Assert.False(history.CanDo(0, null));
            Assert.False(history.CanDo("not an item", null));
        }
    }
}
