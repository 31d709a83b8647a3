using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELTEZO;
using BriraVik.NewDesign.Buttons.Utils;
using DBApi;
using Moq;
using NJM;
using NJM.Model;
using TORBEVIA.Schedule.Types;
using Xunit;

namespace Njm.Tests
{
    [CollectionDefinition("NjmProgram")]
    public class NjmProgramCollection : ICollectionFixture<NjmProgram>
    {
    }

    /// <summary>The phonograms of a layout's buttons: their labels (098) and the beat info that the button keeps in them (122).</summary>
    [Collection("NjmProgram")]
    public class PhonogramTests
    {
        private readonly NjmProgram _program;

        public PhonogramTests(NjmProgram program)
        {
            _program = program;
        }

        /// <summary>A media base item of a WAV file, as the types factory makes it; with its audio format, as the media base keeps it.</summary>
        private IDataBaseItem Phonogram(int id, string name, bool with_format = true)
        {
            var item = _program.Factory.CreateDataBaseItemFromFile(_program.WriteWav(Path.Combine(_program.Root, "Files"), name));
            item.Identity = id;
            if (with_format)
            {
                var format = (MediaAudioFormat)_program.Factory.CreateMediaAudioFormat();
                format.FramesRate = 44100;
                item.MediaItem.MediaInfo.AudioFormat = format;
            }
            return item;
        }

        private static IButton ButtonOf(IDataBaseItem phonogram)
        {
            var row = new SJM_LAYOUTS { id = 3, Name = "Morning" };
            var page = new SJM_PAGES { id = 11, Name = "Intro", layout_id = 3 };
            var button = new SJM_BUTTONS { id = 21, Name = "Drum" };
            button.SJM_BTN_TO_PH.Add(new SJM_BTN_TO_PH { ph_id = phonogram.Identity, btn_id = 21, PH = new PH { id = phonogram.Identity, Name = "drum" } });
            page.SJM_BUTTONS.Add(button);
            row.SJM_PAGES.Add(page);
            var db = new Mock<IDBApi>();
            // The layout's prefetch misses the phonogram; it is read on its own.
            db.Setup(d => d.GetItem(phonogram.Identity)).Returns(phonogram);
            return row.ToLayout(db.Object).Pages.Single().Buttons.Single();
        }

        [Fact]
        public void Layout_rows_get_their_buttons_labels_from_the_phonograms_and_the_button_keeps_its_tempo_in_them()
        {
            var drum = ButtonOf(Phonogram(40, "drum.wav"));

            var labels = ChunkStorage.ConvertXmlToValueContainer(drum.PlayingItems.Single().LabelsInfo);
            var phono = labels.GetContainer("FONO_INFO");
            Assert.Equal(40u, phono.GetValue("dbID"));
            Assert.Equal("drum", phono.GetContainer("FONO_STRING_INFO").GetValue("Name"));
            drum.Bpm = 120;
            drum.AllowedBeats = AllowedBeatsEnum.Half;
            Assert.True(LabelsInfoHelper.SetPropertyToLabelsInfo(drum, LabelsInfoHelper.LabelsInfoPropertyEnum.Bpm));
            Assert.True(LabelsInfoHelper.SetPropertyToLabelsInfo(drum, "AllowedBeats"));

            drum.Bpm = 0;
            drum.AllowedBeats = AllowedBeatsEnum.None;
            drum.UpdateButtonFromLabelsInfo();

            Assert.Equal(120u, drum.Bpm);
            Assert.Equal(AllowedBeatsEnum.Half, drum.AllowedBeats);
        }

        [Fact]
        public void A_phonogram_with_no_audio_format_takes_no_tempo_and_its_labels_stay()
        {
            var drum = ButtonOf(Phonogram(41, "bell.wav", false));
            string labels = drum.PlayingItems.Single().LabelsInfo;

            drum.Bpm = 120;
            Assert.False(LabelsInfoHelper.SetPropertyToLabelsInfo(drum, "Bpm"));
            Assert.False(LabelsInfoHelper.SetPropertyToLabelsInfo(drum, "Tempo"));

            Assert.Equal(labels, drum.PlayingItems.Single().LabelsInfo);
            drum.UpdateButtonFromLabelsInfo();
            Assert.Equal(0u, drum.Bpm);
        }
    }
}
