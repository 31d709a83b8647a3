using System;
using System.IO;
using System.Linq;
using System.Threading;
using Infrastructure.Events;
using MediaSystemDemo.ViewModels;
using Microsoft.Practices.Prism.Events;
using TORBEVIA.Media;
using Xunit;

namespace Media.Tests
{
    /// <summary> The tabs of 151's media system demo, on the program's media system. </summary>
    [Collection("MediaProgram")]
    public class DemoTests
    {
        private readonly MediaProgram _program;

        public DemoTests(MediaProgram program)
        {
            _program = program;
        }

        /// <summary> Waits until the condition holds, at most twenty seconds. </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!condition() && DateTime.UtcNow < deadline)
                Thread.Sleep(20);
            return condition();
        }

        private static void AssertWav(string path, short tag, short channels, int rate, short bits, int dataBytes)
        {
            using (var r = new BinaryReader(File.OpenRead(path)))
            {
                Assert.Equal("RIFF", new string(r.ReadChars(4)));
                Assert.Equal(r.BaseStream.Length - 8, r.ReadInt32());
                Assert.Equal("WAVEfmt ", new string(r.ReadChars(8)));
                var fmtSize = r.ReadInt32();
                Assert.Equal(tag, r.ReadInt16());
                Assert.Equal(channels, r.ReadInt16());
                Assert.Equal(rate, r.ReadInt32());
                r.ReadBytes(6);
                Assert.Equal(bits, r.ReadInt16());
                r.ReadBytes(fmtSize - 16);
                Assert.Equal("data", new string(r.ReadChars(4)));
                if (dataBytes >= 0)
                    Assert.Equal(dataBytes, r.ReadInt32());
            }
        }

        [Fact]
        public void FormatConversion_EncodesAFileToTheDefaultFormat_ThroughTheWavWriter()
        {
            var source = _program.WriteSineWav("conv-in.wav", 16000, 1, 0.3, 0.5, 1000);
            var target = _program.TempFile("conv-out.wav");
            var events = new EventAggregator();
            var vm = new FormatConversionViewModel(_program.DebugLog, _program.MediaSystem, events);
            Assert.Equal("FloatToInt16Encoder", vm.SelectedEncoder.Id);
            using (var done = new ManualResetEventSlim())
            {
                events.GetEvent<BusyIndicatorEvent>().Subscribe(busy => { if (!busy) done.Set(); });
                vm.SourcePath = source;
                vm.DestPath = target;
                vm.EncodeCommand.Execute();
                Assert.True(done.Wait(10000));
            }
            Assert.Equal(100, vm.Progress);
            // The encoder keeps the rate and channels and writes 16-bit samples: 0.3 s at 16 kHz mono.
            AssertWav(target, 1, 1, 16000, 16, 4800 * 2);
        }

        [Fact]
        public void WaveRecording_WritesWhatTheInputGivesIntoAWavFile()
        {
            var vm = new WaveRecordingViewModel(_program.MediaSystem);
            Assert.Equal("SilentCapture", vm.SelectedCapture.Id);
            vm.FilePath = _program.TempFile("rec.wav");
            vm.RecordCommand.Execute();
            // The stand-in input gives silence, 44.1 kHz stereo float, a fiftieth of a second at a time.
            Assert.True(WaitFor(() => File.Exists(vm.FilePath) && new FileInfo(vm.FilePath).Length >= 58 + 0.3 * 44100 * 8));
            vm.StopCommand.Execute();

            AssertWav(vm.FilePath, 3, 2, 44100, 32, -1);
            var data = File.ReadAllBytes(vm.FilePath).Skip(58).ToArray();
            Assert.True(data.Length / 8.0 / 44100 >= 0.3);
            Assert.All(data, b => Assert.Equal(0, b));
        }

        [Fact]
        public void PlayBack_PlaysTheFileOnTheSelectedOutput_AndStopRewindsIt()
        {
            var vm = new PlayBackViewModel(_program.DebugLog, _program.MediaSystem);
            Assert.Equal("ClockRender", vm.SelectedRender.Id);
            vm.FilePath = _program.WriteSineWav("demo-play.wav", 16000, 2, 2.0, 0.5, 1000);
            vm.PlayCommand.Execute();
            // The file lasts two seconds: it is still playing when its position has moved on.
            Assert.True(WaitFor(() => vm.Position.Seconds >= 0.1));
            Assert.True(vm.PauseCommand.CanExecute());

            vm.StopCommand.Execute();
            Assert.Equal(0, vm.Position.Seconds);
            Assert.True(vm.PlayCommand.CanExecute());
            vm.Dispose();
        }

        [Fact]
        public void PlayBack_AtTheEndOfTheFile_HasStopAndPauseAskedAgain()
        {
            var vm = new PlayBackViewModel(_program.DebugLog, _program.MediaSystem);
            vm.FilePath = _program.WriteSineWav("demo-end.wav", 16000, 2, 0.5, 0.5, 1000);
            vm.PlayCommand.Execute();
            int stopAsked = 0, pauseAsked = 0;
            vm.StopCommand.CanExecuteChanged += (s, e) => Interlocked.Increment(ref stopAsked);
            vm.PauseCommand.CanExecuteChanged += (s, e) => Interlocked.Increment(ref pauseAsked);

            // The render is gone at the end, so the buttons bound to Stop and Pause must turn off.
            Assert.True(WaitFor(() => Volatile.Read(ref stopAsked) > 0 && Volatile.Read(ref pauseAsked) > 0));
            Assert.False(vm.StopCommand.CanExecute());
            Assert.False(vm.PauseCommand.CanExecute());
            vm.Dispose();
        }
    }
}
