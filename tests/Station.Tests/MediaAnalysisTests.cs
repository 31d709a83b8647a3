using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SchedulerMediaAnalyser.Plugin;
using Solrovan;
using Solrovan.DbImport;
using Solrovan.ExtProperty;
using Solrovan.Plugins;
using Solrovan.SolrovanMedia;
using Solrovan.Sys;
using Xunit;
using Resources = SchedulerMediaAnalyser.Plugin.Properties.Resources;

namespace Station.Tests
{
    /// <summary>
    /// The audio quality check (059) and the import text cleaner (055), extenders of points whose
    /// screens were the native program's: the tests hand them what those screens handed them.
    /// </summary>
    public class MediaAnalysisTests
    {
        /// <summary>A PCM WAV file (44.1 kHz, 16 bit, stereo) of the given silence.</summary>
        internal static string Wave(string path, int milliseconds)
        {
            int length = 44100 * 4 * milliseconds / 1000;
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + length);
                writer.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)2);
                writer.Write(44100);
                writer.Write(44100 * 4);
                writer.Write((short)4);
                writer.Write((short)16);
                writer.Write(System.Text.Encoding.ASCII.GetBytes("data"));
                writer.Write(length);
                writer.Write(new byte[length]);
            }
            return path;
        }

        /// <summary>A media base element of the engine with a second of silence as its file.</summary>
        static IMediaElem ElementWithAudio()
        {
            var elem = (SolrovanEngine.MediaElem)MdbEngine.MdbGetById(3);
            elem.FileName = Wave(Path.Combine(PluginJobsTests.TempFolder(), "elem.wav"), 1000);
            elem.ModifyFT = DateTime.Now.ToFileTime();
            return elem;
        }

        static void SetCheckResult(IMediaElem elem, long modify_ft, int result, string log)
        {
            IValueContainer check = ((IValueContainer)elem).CreateNode("DbReflection", "").CreateNode("AudioCheck", "");
            check.SetValue("ModifyFT", modify_ft);
            check.SetValue("Result", result);
            check.SetValue("Log", log);
        }

        [Fact]
        public void Audio_check_of_an_element_shows_on_its_properties_page_and_in_its_media_base_column()
        {
            PluginJobsTests.ScheduledTask("SchedulerMediaAnalyser.DoAnalyse");
            IMediaElem elem = ElementWithAudio();
            var page = BehindTheCheck.Extender<ElemAnalizerResultTab>("ElemProperties", "MediaElemProperties");
            var column = BehindTheCheck.Extender<AnalizerFields>("MediaElemFields", "MediaBase");
            IExtPropertyInfo passed = column.Properties.Single();
            Assert.Null(column.GetProperty(elem, passed));

            SchedulerMediaAnalyser.Plugin.SchedulerMediaAnalyser.Analyse(elem, SchedulerMediaAnalyser.Plugin.SchedulerMediaAnalyser.SetUpAnalysers(new ConfigurationArgs()));

            Assert.Equal("Ok", column.GetProperty(elem, passed));
            page.ObjectToGui(elem);
            Assert.StartsWith(Resources.AudioControlIsCompleted, ((Control)page).Controls["logText"].Text);
            Assert.Equal(Resources.AudioQualityPage, page.PageName);
        }

        [Fact]
        public void A_check_with_defects_shows_as_failed_and_a_file_changed_since_shows_as_not_checked()
        {
            var page = BehindTheCheck.Extender<ElemAnalizerResultTab>("ElemProperties", "MediaElemProperties");
            var column = BehindTheCheck.Extender<AnalizerFields>("MediaElemFields", "MediaBase");
            IExtPropertyInfo passed = column.Properties.Single();
            var elem = (SolrovanEngine.MediaElem)MdbEngine.MdbGetById(4);
            elem.ModifyFT = 1000;

            SetCheckResult(elem, 1000, 0, "\r\n[Defect] Click Position: 1 Duration: 0");
            Assert.Equal(Resources.Failed, column.GetProperty(elem, passed));
            page.ObjectToGui(elem);
            Assert.Equal(Resources.AudioControlWithError + "\r\n\r\n\r\n[Defect] Click Position: 1 Duration: 0", ((Control)page).Controls["logText"].Text);

            elem.ModifyFT = 2000;
            Assert.Null(column.GetProperty(elem, passed));
            page.ObjectToGui(elem);
            Assert.Equal(Resources.AudioHasModified, ((Control)page).Controls["logText"].Text);
        }

        [Fact]
        public void Audio_check_settings_keep_their_categories_and_select_them_and_their_subcategories()
        {
            var args = new ConfigurationArgs();
            args.CategoriesList.Add(new Categories(MediaType.MT_MUSIC, "Rock") { IsRecursive = true });
            args.CategoriesList.Add(new Categories(MediaType.MT_COMMERCIALS, "O'Brien"));
            var saved = new SolrovanEngine.ParamTree("ARGS");
            args.SaveTo(saved, null);

            var loaded = new ConfigurationArgs();
            loaded.LoadFrom(saved);

            Assert.Equal(new[] { "Rock", "O'Brien" }, loaded.CategoriesList.Select(c => c.Category));
            Assert.Equal("( (attr_vals.Type = 3 AND (attr_vals.Name ='Rock' OR attr_vals.Name LIKE 'Rock\\%')) OR (attr_vals.Type = 1 AND attr_vals.Name ='O''Brien') )",
                loaded.QueryCondition);
        }

        [Fact]
        public void Audio_check_category_removed_and_saved_again_over_its_settings_does_not_come_back()
        {
            var args = new ConfigurationArgs();
            args.CategoriesList.Add(new Categories(MediaType.MT_MUSIC, "Rock"));
            args.CategoriesList.Add(new Categories(MediaType.MT_MUSIC, "Jazz"));
            var saved = new SolrovanEngine.ParamTree("ARGS");
            args.SaveTo(saved, null);
            args.CategoriesList.RemoveAt(1);
            args.SaveTo(saved, null);

            var loaded = new ConfigurationArgs();
            loaded.LoadFrom(saved);

            Assert.Equal(new[] { "Rock" }, loaded.CategoriesList.Select(c => c.Category));
        }

        [Fact]
        public void Import_text_cleaner_strips_the_header_lines_of_the_agency_of_the_source()
        {
            var cleaner = BehindTheCheck.Extender<DbImportPreprocessor>("DbImportFilePreprocessors", "DbImport");
            var item = new DbImportItem { Body = "\r\n  DPA 0815 header\nFirst line of the news\nSecond line" };

            Assert.Equal("First line of the news\nSecond line", cleaner.Process(item, "DPA-Wire").Body);
            Assert.Equal("Second line", cleaner.Process(item, "AFP").Body);
            Assert.Same(item, cleaner.Process(item, "Local desk"));
            Assert.Equal("\r\n  DPA 0815 header\nFirst line of the news\nSecond line", item.Body);
        }
    }
}
