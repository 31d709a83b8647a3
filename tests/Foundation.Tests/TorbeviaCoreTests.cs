using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using CommonHandlers.EmailSender;
using Contracts;
using System.IO;
using System.Linq;
using Moq;
using Settings;
using SettingsProvider;
using TORBEVIA.Core;
using TORBEVIA.Core.PropertyLayout;
using TORBEVIA.Core.Settings;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using Xunit;

namespace Foundation.Tests
{
    /// <summary>
    /// The station's debug log and settings, as the program composes them, with the SMTP parameters pointing at a
    /// local SMTP listener. The tests that make a DebugLog share this collection, so no two logs start at once.
    /// </summary>
    public sealed class StationFixture : IDisposable
    {
        public readonly DebugLog Log = new DebugLog();
        public readonly SettingsManager Settings;
        public readonly SmtpListener Smtp = new SmtpListener();

        public StationFixture()
        {
            Solrovan.Sys.DebugLog.Implementation = new D2XPlayer.SysDebugLog();
            Settings = new SettingsManager(Log, new[] { new XMLSettingsProvider(Log) });
            Settings.Run();
            Settings.HardcodedSettingsInstance.D2Root = Path.GetTempPath();
            var smtp = Settings.D2RootNode.GetOrAddContainerByXPath("D2Settings/SMTP_SERVER_PARAMS");
            smtp.AddValue("SmtpServerAddress", Smtp.Host);
            smtp.AddValue("SmtpServerPort", Smtp.Port);
            smtp.AddValue("EnableSSL", false);
            smtp.AddValue("MailFrom", "station@localhost");
            smtp.AddValue("MailCriticalNotification", "engineer@localhost");
        }

        public void Dispose()
        {
            Settings.Dispose();
            Log.Dispose();
        }
    }

    [CollectionDefinition("DebugLog", DisableParallelization = true)]
    public class DebugLogCollection : ICollectionFixture<StationFixture>
    {
    }

    [Licence("FOUNDATION_TEST_TOKEN")]
    public class LicensedPart
    {
    }

    public class FreePart
    {
    }

    [Collection("DebugLog")]
    public class DebugLogTests
    {
        private readonly StationFixture _station;

        public DebugLogTests(StationFixture station)
        {
            _station = station;
        }
        private static string ReadLogs(string dir)
        {
            return string.Join("\n", Directory.GetFiles(dir, "*.txt", SearchOption.AllDirectories).Select(f =>
            {
                using (var reader = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return reader.ReadToEnd();
            }));
        }

        [Fact]
        public void DebugLog_WritesRecordsToItsFolder_AdditionalLogsAlsoToMain()
        {
            var marker = Guid.NewGuid().ToString("N");
            string dir;
            using (var log = new DebugLog())
            {
                dir = log.DefaultDirectoryPath;
                log.GetStream("FoundationTest").Write(LogLevelEnum.Warning, "record {0} {1}", "TestTheme", marker, 42);
                log.GetStream("ExtraStream", new DebugLogDescription { Id = "Extra" + marker, Description = "extra" })
                    .Write(LogLevelEnum.Info, "extra " + marker, "Extra");
            }

            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBG_LOG"), dir);
            var mainLogs = string.Join("\n", Directory.GetFiles(dir, "*.txt").Select(f => File.ReadAllText(f)));
            Assert.Contains("Warning @ FoundationTest @ TestTheme @ record " + marker + " 42", mainLogs);
            Assert.Contains("extra " + marker, mainLogs);
            Assert.Contains("extra " + marker, ReadLogs(Path.Combine(dir, "EXTRASTREAM")));
        }

        [Fact]
        public void LazyStream_WritesFirstRecord_ThenOneWithTheCountAtRepeatStep()
        {
            var marker = Guid.NewGuid().ToString("N");
            string dir;
            using (var log = new DebugLog())
            {
                dir = log.DefaultDirectoryPath;
                using (var lazy = log.GetLazyStream("Lazy", 3, 60000))
                {
                    for (int i = 0; i < 3; i++)
                        lazy.Write(LogLevelEnum.Info, "repeated " + marker, "Lazy");
                }
            }

            var lines = ReadLogs(dir).Split('\n').Where(l => l.Contains("repeated " + marker)).ToArray();
            Assert.Equal(2, lines.Length);
            Assert.Contains("Repeat Count 1;", lines[0]);
            Assert.Contains("Repeat Count 3;", lines[1]);
        }

        [Fact]
        public void LicenceManager_RefusesLicensedParts_WhenTheLicenceClientRefuses()
        {
            var catalog = new AggregateCatalog(new TypeCatalog(typeof(LicenceManager)),
                new AssemblyCatalog(typeof(D2Contracts.ILicenceManager).Assembly));
            using (var container = new CompositionContainer(catalog))
            {
                container.ComposeExportedValue(_station.Settings);
                var licences = container.GetExportedValue<LicenceManager>();

                string msg;
                Assert.False(licences.IsAllowedToCreate(typeof(LicensedPart), out msg));

                Assert.True(licences.IsAllowedToCreate(typeof(FreePart)));
                Assert.True(licences.Increment(new FreePart()));
                Assert.True(licences.Decrement(new FreePart()));
                Assert.False(licences.Decrement(new FreePart()));
            }
        }

        [Fact]
        public void DefaultEmailSender_MailsCriticalNotifications_WithTheD2SmtpSettings()
        {
            var marker = Guid.NewGuid().ToString("N");
            Assert.NotNull(_station.Settings.D2SettingsInstance);

            TORBEVIA.Core.EmailSender.DefaultEmailSender.EmailSender.QueueCriticalNotification("Licence module", "warning " + marker);

            string mail;
            Assert.True(_station.Smtp.Mails.TryTake(out mail, 20000));
            Assert.Contains("RCPT TO:<engineer@localhost>", mail);
            Assert.Contains("Subject: Licence module", mail);
            Assert.Contains("warning " + marker, mail);
        }
    }

    public class TorbeviaCoreTests
    {
        [Fact]
        public void PropertyLayoutHelper_BuildsTabsAndGroupsFromAttributes()
        {
            var layout = new PropertyLayoutHelperBase().TryBuildPropertyLayout(HardcodedSettings.CreateDefault());

            var tab = Assert.Single(layout.Tabs);
            Assert.Equal(HardcodedSettings.AllProp, tab.UID);
            var group = Assert.Single(tab.Groups);
            Assert.Equal(HardcodedSettings.GroupProp, group.UID);
            Assert.Equal(new[] { "AudioChannels", "D2Root", "D3Root", "DefualtUrl", "SqlProfiler", "WebBrowser" },
                group.Properties.Select(p => p.UID).OrderBy(u => u).ToArray());
        }

        [Fact]
        public void LayoutJsonEditor_CarriesValuesFromOneObjectToAnother()
        {
            var helper = new PropertyLayoutHelperBase();
            var source = HardcodedSettings.CreateDefault();
            source.D2Root = "/mnt/d2";
            source.AudioChannels = 6;
            var target = HardcodedSettings.CreateDefault();
            var editor = new LayoutJsonEditor();

            var json = editor.LayoutToJson(helper.TryBuildPropertyLayout(source), helper);
            editor.ApplyJsonToLayout(helper.TryBuildPropertyLayout(target), json, helper);

            Assert.Equal("/mnt/d2", target.D2Root);
            Assert.Equal(6u, target.AudioChannels);
        }

        [Fact]
        public void IniParser_ReadsTypedValuesIntoNestedContainers()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllText(path, "{MDB}\n%S,CONNECT_STR=Server=db;Database=media\n{FORMAT}\n%I,Rate=48000\n{!FORMAT}\n%X,Mask=ff\n");
            try
            {
                var root = new ValueContainer("root");
                TORBEVIA.Core.Helpers.IniParser.ReadIni(path, root, "D2");

                var d2 = root.GetContainer("D2");
                Assert.Equal("Server=db;Database=media", d2.GetContainerByXPath("MDB").GetValue("CONNECT_STR"));
                Assert.Equal(48000L, d2.GetContainerByXPath("MDB/FORMAT").GetValue("Rate"));
                Assert.Equal(255L, d2.GetContainerByXPath("MDB").GetValue("Mask"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void IniParser_ReadsDecimalsWithADot_OnACommaCulture()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllText(path, "{MIX}\n%D,Gain=1.5\n");
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            try
            {
                var root = new ValueContainer("root");
                TORBEVIA.Core.Helpers.IniParser.ReadIni(path, root, "D2");

                Assert.Equal(1.5, root.GetContainer("D2").GetContainerByXPath("MIX").GetValue("Gain"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(path);
            }
        }

        [IgnoreDataContract]
        public class NotSaved
        {
        }

        [Fact]
        public void ValueContainer_ReadsBackAValueOfAnIgnoredType_AndKeepsTheOthers()
        {
            var root = new ValueContainer("root");
            root.AddValue("Skipped", new NotSaved());
            root.AddValue("Rate", 48000);
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(ValueContainer));
            var xml = new System.Text.StringBuilder();
            using (var writer = System.Xml.XmlWriter.Create(xml))
                serializer.WriteObject(writer, root);

            using (var reader = System.Xml.XmlReader.Create(new StringReader(xml.ToString())))
            {
                var back = (ValueContainer)serializer.ReadObject(reader);
                Assert.Equal(48000, back.GetValue<int>("Rate"));
            }
        }

        [Fact]
        public void ValueContainer_GivesAStoredUintBackAsUint()
        {
            var root = new ValueContainer("root");
            root.AddValue("Channels", 6u);

            Assert.Equal(6u, root.GetValue<uint>("Channels"));
        }

        [Fact]
        public void HexConverter_RoundTripsBytes_OddLengthGetsLeadingZero()
        {
            var bytes = new byte[] { 0x00, 0x0a, 0xbc, 0xff };

            Assert.Equal("000abcff", TORBEVIA.Core.Helpers.HexConverter.ByteArrayToHexString(bytes));
            Assert.Equal(bytes, TORBEVIA.Core.Helpers.HexConverter.HexStringToByteArray("000ABCFF"));
            Assert.Equal(new byte[] { 0x0a, 0xbc }, TORBEVIA.Core.Helpers.HexConverter.HexStringToByteArray("abc"));
        }

        [Fact]
        public void MediaTime_AddsPositionsOfDifferentRates()
        {
            var video = new MediaTime(51, 1, 25);
            var audio = new MediaTime(48000, 1, 48000);

            Assert.Equal(2.04, video.Seconds, 6);
            Assert.Equal(3.04, (video + audio).Seconds, 6);
            Assert.Equal(2040, video.Milliseconds);
            Assert.True(audio < video);
            var rate = new Fractional(2, 50);
            Assert.True(rate.Reduce());
            Assert.Equal(new Fractional(1, 25), rate);
        }

        [Fact]
        public void Fractional_MapsARangeEndingAtZero_FromItsNegativeStart()
        {
            long pos;
            ulong length;

            Assert.True(new Fractional(1, 25).MapPositionRangeToOtherRate(0, -50, Fractional.OneMillisecondDur, out pos, out length));
            Assert.Equal(-2000, pos);
            Assert.Equal(2000UL, length);
        }

        [Fact]
        public void MediaTime_SetFromATimecode_FormatsTheSameTimecodeBack()
        {
            var time = new MediaTime(0, 1, 25);
            time.Set(new TimeCodeParts { hors = 0, mins = 0, secs = 1, frms = 10 });

            Assert.Equal(35, time.SamplePosition);
            Assert.Equal("00:00:01:10", time.FormatTimecodeString());
        }

        [Fact]
        public void MultipleFilesStream_GivesTheLengthOfAllFiles_AfterTheyAreRead()
        {
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            try
            {
                File.WriteAllText(first, "abc");
                File.WriteAllText(second, "defgh");
                using (var stream = new MultipleFilesStream(new[] { first, second }.ToList()))
                {
                    Assert.Equal(8, stream.Read(new byte[16], 0, 16));
                    Assert.Equal(8, stream.Length);
                }
            }
            finally
            {
                File.Delete(first);
                File.Delete(second);
            }
        }

        [Fact]
        public void IniParser_FailsOnAKeyLineWithoutATypeOrABadHexValue_InsteadOfGivingNoSettings()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                var root = new ValueContainer("root");
                File.WriteAllText(path, "{FORMAT}\nRate=48000\n");
                Assert.Throws<ArgumentOutOfRangeException>(() => TORBEVIA.Core.Helpers.IniParser.ReadIni(path, root, "D2"));
                File.WriteAllText(path, "{FORMAT}\n%X,Mask=zz\n");
                Assert.Throws<FormatException>(() => TORBEVIA.Core.Helpers.IniParser.ReadIni(path, root, "D2"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    /// <summary>
    /// Outside the DebugLog collection: the station fixture's settings provider watches the same file and opens it
    /// when it changes, which collides with a second manager's write.
    /// </summary>
    public class SettingsManagerTests
    {
        [Fact]
        public void SettingsManager_SavesValueTree_AndReadsItBack()
        {
            var d2Root = "/srv/" + Guid.NewGuid().ToString("N");
            using (var log = new DebugLog())
            {
                using (var manager = new SettingsManager(log, new[] { new XMLSettingsProvider(log) }))
                {
                    manager.Run();
                    manager.HardcodedSettingsInstance.D2Root = d2Root;
                    manager.GetContainer("Studio/Mixer", "Mixer").SetValue("Channels", 8);
                    manager.Save();
                }

                using (var manager = new SettingsManager(log, new[] { new XMLSettingsProvider(log) }))
                {
                    manager.Run();
                    Assert.Equal(d2Root, manager.HardcodedSettingsInstance.D2Root);
                    Assert.Equal(8, manager.GetContainer("Studio/Mixer", "Mixer").GetValue<int>("Channels"));
                }
            }
        }

        [Fact]
        public void DbSettings_AfterTheProvidersChange_StillReportsTableChanges()
        {
            var db = new Mock<IDBSettings>();
            db.Setup(d => d.LoadStorages()).Returns(new DbStorage[0]);
            var mdb = new Mock<IMdbProvider>();
            mdb.Setup(m => m.GetDbService<IDBSettings>()).Returns(db.Object);
            using (var log = new DebugLog())
            using (var manager = new SettingsManagerBase(log, new ISettingsProvider[0]))
            using (var provider = new DbSettingsProvider(new Lazy<IMdbProvider>(() => mdb.Object), log))
            {
                provider.Run(manager);
                var updates = 0;
                provider.SettingsUpdate += (s, e) => updates++;

                mdb.Raise(m => m.ProvidersUpdate += null, EventArgs.Empty);
                db.Raise(d => d.OnTableChanged += null, EventArgs.Empty);
                Assert.Equal(1, updates);
            }
        }
    }
}
