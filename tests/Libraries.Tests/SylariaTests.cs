using System;
using System.IO;
using System.Text;
using System.Threading;
using SYLARIA;
using Xunit;

namespace Libraries.Tests
{
    public class SylariaTests
    {
        [Fact]
        public void Crypt_DecryptsWhatItEncrypted()
        {
            string secret = Crypt.Encrypt("Эфир в 18:00", "password");

            Assert.NotEqual("Эфир в 18:00", secret);
            Assert.Equal("Эфир в 18:00", Crypt.Decrypt(secret, "password"));
        }

        [Fact]
        public void Crypt_EncryptsTheSameTextDifferentlyEveryTime_AndStillDecryptsTextWrittenWithTheZeroSalt()
        {
            string first = Crypt.Encrypt("Эфир в 18:00", "password");
            string second = Crypt.Encrypt("Эфир в 18:00", "password");

            Assert.NotEqual(first, second);
            Assert.Equal("Эфир в 18:00", Crypt.Decrypt(second, "password"));
            Assert.Equal("Эфир в 18:00", Crypt.Decrypt("tJkRA0KTGyUjwItK87cizUh9mFgQ73FLaeIR7Kkv72s=", "password"));
        }

        [Fact]
        public void Crypt_EncryptsTheSameFileDifferentlyEveryTime_AndDecryptsIt()
        {
            string plain = Path.GetTempFileName(), secret = Path.GetTempFileName(), back = Path.GetTempFileName();
            try
            {
                File.WriteAllText(plain, "Эфир в 18:00");
                Crypt.EncryptFile(plain, back, "password");
                Crypt.EncryptFile(plain, secret, "password");
                Assert.NotEqual(File.ReadAllBytes(back), File.ReadAllBytes(secret));

                Crypt.DecryptFile(secret, back, "password");
                Assert.Equal("Эфир в 18:00", File.ReadAllText(back));
            }
            finally
            {
                File.Delete(plain);
                File.Delete(secret);
                File.Delete(back);
            }
        }

        [Fact]
        public void Crypt_SignatureVerifiesOnlyTheSignedData()
        {
            string container = "LibrariesTests_" + Guid.NewGuid().ToString("N");
            try
            {
                string signature = Crypt.Sign("playlist", container);
                string publicKey = Crypt.GetPublicKeyXml(container);

                Assert.True(Crypt.Verify("playlist", signature, publicKey));
                Assert.False(Crypt.Verify("playlisT", signature, publicKey));
            }
            finally
            {
                Crypt.EraseKey(container);
            }
        }

        private static string LogFile(string name)
        {
            return Log.LogFolder + DateTime.Today.ToString("yyyyMMdd_") + name;
        }

        [Fact]
        public void Log_WritesItsFile()
        {
            string name = "tests_" + Guid.NewGuid().ToString("N") + ".log";
            Log.LogFileName = name;
            try
            {
                Log.Fatal("disk full");

                Assert.Contains("\tFatal: disk full", File.ReadAllText(LogFile(name)));
            }
            finally
            {
                File.Delete(LogFile(name));
            }
        }

        [Fact]
        public void Log_WritesOnlyMessagesUpToItsLevel()
        {
            string name = "tests_" + Guid.NewGuid().ToString("N") + ".log";
            Log.LogFileName = name;
            var level = Log.CurrentLogLevel;
            try
            {
                Log.CurrentLogLevel = Log.LogLevel.Warning;
                Log.Error("e1");
                Log.Warning("w1");
                Log.Info("i1");
                Log.Debug("d1");

                string text = File.ReadAllText(LogFile(name));
                Assert.Contains("Error: e1", text);
                Assert.Contains("Warning: w1", text);
                Assert.DoesNotContain("i1", text);
                Assert.DoesNotContain("d1", text);
            }
            finally
            {
                Log.CurrentLogLevel = level;
                File.Delete(LogFile(name));
            }
        }

        [Fact]
        public void Timer_OneShotFiresOnceAndStops()
        {
            var timer = new SYLARIA.Time.Timer { Interval = 20, Periodic = false };
            int count = 0;
            bool runningInHandler = true;
            var fired = new ManualResetEventSlim();
            timer.Elapsed += (s, e) => { runningInHandler = timer.IsRunning; Interlocked.Increment(ref count); fired.Set(); };

            timer.Start();

            Assert.True(fired.Wait(5000));
            Thread.Sleep(100);
            Assert.Equal(1, count);
            Assert.False(runningInHandler);
        }

        private class Node
        {
            public string Name { get; set; }
            public int Level { get; set; }
            public Node Self { get; set; }
        }

        [Fact]
        public void ObjectToStringDump_ListsFieldsAndStopsAtCycles()
        {
            var node = new Node { Name = "root", Level = 3 };
            node.Self = node;

            string dump = SYLARIA.Debug.ObjectToStringDump(node);

            Assert.Contains("Name: root", dump);
            Assert.Contains("Level: 3", dump);
            Assert.Contains("Self: {Node} (see above)", dump);
        }

        private class Row
        {
            public string Name { get; set; }
            public string this[int index] { get { return Name; } }
        }

        [Fact]
        public void ObjectToStringDump_PassesOverAnIndexer()
        {
            string dump = SYLARIA.Debug.ObjectToStringDump(new Row { Name = "first" });

            Assert.Contains("Name: first", dump);
        }

        private class Login
        {
            public string Name { get; set; }
            public string Password { set { } }
        }

        [Fact]
        public void ObjectToStringDump_PassesOverAWriteOnlyProperty()
        {
            string dump = SYLARIA.Debug.ObjectToStringDump(new Login { Name = "first" });

            Assert.Contains("Name: first", dump);
        }

        [Fact]
        public void RingBuffer_ReadsWholeLinesAcrossTheWrap()
        {
            var ring = new RingBuffer(8);
            ring.Write(Encoding.ASCII.GetBytes("abcdef"));
            Assert.Equal(string.Empty, ring.ReadLine());
            var skip = new byte[6];
            ring.Read(ref skip);

            ring.Write(Encoding.ASCII.GetBytes("xy\r\nz"));

            Assert.Equal("xy", ring.ReadLine());
            Assert.Equal(1, ring.UnreadBytesCount);
        }

        [Fact]
        public void RingBuffer_OverflowDropsTheOldestBytes()
        {
            var ring = new RingBuffer(4);
            bool overflow = false;
            ring.BufferOverflow += (s, e) => overflow = true;
            ring.Write(Encoding.ASCII.GetBytes("abc"));

            ring.Write(Encoding.ASCII.GetBytes("de"));

            Assert.True(overflow);
            var read = new byte[4];
            Assert.Equal(4, ring.Read(ref read));
            Assert.Equal("bcde", Encoding.ASCII.GetString(read));
        }

        [Fact]
        public void WorkThread_RunsEveryProcessHandler_InTheDefaultAsyncMode()
        {
            var thread = new WorkThread { BackgroundThread = true };
            var first = new ManualResetEventSlim();
            var second = new ManualResetEventSlim();
            thread.Process += (s, e) => first.Set();
            thread.Process += (s, e) => second.Set();

            thread.Start();
            try
            {
                Assert.True(first.Wait(5000));
                Assert.True(second.Wait(5000));
            }
            finally
            {
                thread.Stop(false);
            }
        }

        [Fact]
        public void Holiday_KnowsEasterAndTheDaysThatFollowIt()
        {
            Assert.Equal(new DateTime(2024, 3, 31), SYLARIA.Time.Holiday.GetEasterForYear(2024));
            Assert.Equal(new DateTime(2025, 4, 20), SYLARIA.Time.Holiday.GetEasterForYear(2025));
            Assert.Equal("Pfingstmontag", SYLARIA.Time.Holiday.GetHolidayName(new DateTime(2025, 6, 9)));
            Assert.False(SYLARIA.Time.Holiday.IsNorthernGermanWorkday(new DateTime(2025, 4, 18)));
            Assert.True(SYLARIA.Time.Holiday.IsNorthernGermanWorkday(new DateTime(2025, 4, 22)));
        }
    }
}
