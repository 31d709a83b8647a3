using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ClosedXML.Excel;
using FZ77;
using FZ77.Extenders;
using Solrovan;
using Solrovan.Actions;
using Solrovan.AirSchedule;
using Solrovan.Sys;
using TaskProgressIndication.Model;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The FZ-77 archive (009), created behind the licence check: its menu action, and the archive that its
    /// dialog starts for a schedule and an interval.
    /// </summary>
    public class ArchiveTests
    {
        public ArchiveTests()
        {
            Assert.NotNull(TestStation.Started);
        }

        /// <summary>An element of a schedule that went on air at the time of day (the player fixes its start).</summary>
        static IMediaElem Aired(IMediaElem elem, TimeSpan at, string onair = null)
        {
            var aired = (SolrovanEngine.MediaElem)elem.Clone();
            aired.Cmd |= TypeCmd.PLCMD_FIX_TIME;
            aired.StartTime = (int)at.TotalMilliseconds;
            if (onair != null) aired.SetAttibuteValues(new Solrovan.Attribute("Onair"), new List<AttributeValue> { new AttributeValue(onair) });
            return aired;
        }

        static void Block(DateTime day, BlockType type, TimeSpan time, IMediaElem elem)
        {
            ISchedule sch = ScheduleManager.GetScheduleFolders(false).Single(f => f.Name == "Main").OpenSchedule(day);
            var block = (IScheduleBlockEditable)SolrovanEnvironment.ScheduleManagerImpl.CreateBlock(new FileEditInfo(), sch, EBlockBehaviour.BB_BROADAST, type, time, "Block " + time);
            block.BeginEdit(new FileEditInfo());
            block.InsertElement(elem, 0);
            block.EndEdit();
        }

        /// <summary>The plainest register template: a table row and the two disk counts, under the names the archive fills.</summary>
        static string Template(string dir)
        {
            string path = Path.Combine(dir, "Template.xlsx");
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.AddWorksheet("Register");
                sheet.Cell(1, 1).Value = "Disks";
                book.NamedRanges.Add("DisksCount", sheet.Range("B1"));
                book.NamedRanges.Add("TotalDisksCount", sheet.Range("C1"));
                book.NamedRanges.Add("Table", sheet.Range("A3:J3"));
                book.SaveAs(path);
            }
            return path;
        }

        /// <summary>The seconds of an MP3 file: MPEG layer III frames one after the other from its first byte (no RIFF header).</summary>
        static double Mp3Seconds(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            int[] mpeg1 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 }, mpeg2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
            double seconds = 0;
            for (int at = 0; at < b.Length; )
            {
                Assert.True(at + 4 <= b.Length && b[at] == 0xFF && (b[at + 1] & 0xE6) == 0xE2, "an MP3 frame at " + at + " of " + file);
                // Version 3 is MPEG 1, 2 MPEG 2, 0 MPEG 2.5 (half and quarter the rates).
                int version = (b[at + 1] >> 3) & 3, rate = new[] { 44100, 48000, 32000 }[(b[at + 2] >> 2) & 3] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
                at += (version == 3 ? 144 : 72) * (version == 3 ? mpeg1 : mpeg2)[b[at + 2] >> 4] * 1000 / rate + ((b[at + 2] >> 1) & 1);
                seconds += (version == 3 ? 1152.0 : 576.0) / rate;
            }
            return seconds;
        }

        [Fact]
        public void Archive_of_a_day_cuts_the_aired_item_and_the_live_segment_without_its_timed_block_writes_the_register_and_marks_the_item_submitted()
        {
            Assert.Equal("FZ77", BehindTheCheck.MainMenu<FZ77Extender>().GetActionsFor("Extenders").Single().Info.UID);
            string dir = PluginJobsTests.TempFolder();
            DateTime day = DateTime.Today.AddDays(-20);
            IMediaElem song = MdbEngine.CreateMediaElemFromFile(MediaBaseTests.WriteWav(Path.Combine(dir, "song.wav"), 8000, 16000));
            song.SetAttibuteValues(new Solrovan.Attribute("Creator"), new List<AttributeValue> { new AttributeValue("Composer A") });
            song = MdbEngine.MdbInsert(song);
            // The air log of the day: one recording from 10:00:00, a minute long.
            Directory.CreateDirectory(Path.Combine(dir, "logs", day.ToString("yyyy-MM-dd")));
            MediaBaseTests.WriteWav(Path.Combine(dir, "logs", day.ToString("yyyy-MM-dd"), "10-00-00.wav"), 8000, 480000);
            IMediaElem marker = MdbEngine.CreateNewMediaElem();
            marker.CurrentMarkup = new Markup(8000);
            marker.Name = "Morning show";
            Block(day, BlockType.BLK_TYPE_PROG, new TimeSpan(10, 0, 0), Aired(marker, new TimeSpan(10, 0, 0), "start"));
            Block(day, BlockType.BLK_TYPE_TIMED, new TimeSpan(10, 0, 20), Aired(song, new TimeSpan(10, 0, 20)));
            Block(day, BlockType.BLK_TYPE_PROG, new TimeSpan(10, 0, 40), Aired(marker, new TimeSpan(10, 0, 40), "stop"));
            var settings = new ReportSettings("Main") { AudioLogsFolderPath = Path.Combine(dir, "logs"), TemplatePath = Template(dir), OutputFolderPath = Path.Combine(dir, "out"),
                IntervalFrom = day, IntervalUntil = day.EndOfDay(), Bitrate = 128 };
            Directory.CreateDirectory(settings.OutputFolderPath);
            settings.Validate();
            var creator = new ReportCreator(FZ77.Schedule.GetSchedules().Single(s => s.Name == "Main"), settings);
            var finished = new ManualResetEvent(false);
            Exception error = null;
            creator.OnComplete += () => finished.Set();
            creator.OnError += e => { error = e; finished.Set(); };

            creator.DoProgressive(new TaskProgressItem());

            Assert.True(finished.WaitOne(30000), "the archive did not finish");
            Assert.Null(error);
            Assert.Empty(creator.ErrorList);
            string[] files = Directory.GetFiles(Path.Combine(creator.OutputFolderPath, "Disk_1")).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "01 - song.mp3", "02 - Morning show.mp3" }, files.Select(Path.GetFileName));
            // The encoder adds a few frames (its delay, the last frame's padding, a first frame for its tag).
            Assert.InRange(Mp3Seconds(files[0]), 2, 2.3);
            // From 10:00:00 to 10:00:40 less the timed block's 10:00:20 to 10:00:22.
            Assert.InRange(Mp3Seconds(files[1]), 38, 38.3);
            using (var register = new XLWorkbook(Path.Combine(creator.OutputFolderPath, "Report.xlsx")))
            {
                IXLWorksheet sheet = register.Worksheet(1);
                Assert.Equal(1, sheet.Cell("B1").GetValue<int>());
                Assert.Equal(2, sheet.Cell("C1").GetValue<int>());
                Assert.Contains(sheet.CellsUsed(), c => c.GetString() == "Composer A");
            }
            Assert.Equal("Yes", MdbEngine.FindElemByDbId(song.DbId).GetAttibuteValues(new Solrovan.Attribute("Submitted")).Single().Name);
        }

        [Fact]
        public void Register_puts_each_file_on_the_first_disk_with_room_and_refuses_a_file_larger_than_a_disk()
        {
            string dir = PluginJobsTests.TempFolder();
            var report = new Report(Path.Combine(dir, "Template.xlsx"), Path.Combine(dir, "out"), 100);
            Func<string, long, ConvertedElement> cut = (name, size) =>
            {
                IMediaElem elem = MdbEngine.CreateNewMediaElem();
                elem.Name = name;
                elem.CurrentMarkup = new Markup(8000);
                string file = Path.Combine(dir, name);
                File.WriteAllBytes(file, new byte[size]);
                return new ConvertedElement(new SimpleElement(elem)) { FileName = file, FileSize = size };
            };

            report.Add(cut("a", 60));
            report.Add(cut("b", 60));
            report.Add(cut("c", 30));

            Assert.Equal(new[] { "01 - a.mp3", "02 - c.mp3" }, Directory.GetFiles(Path.Combine(dir, "out", "Disk_1")).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(new[] { 90L, 60L }, report.Disks.Select(d => d.Size));
            Assert.Throws<Exception>(() => report.Add(cut("d", 101)));
        }
    }
}
