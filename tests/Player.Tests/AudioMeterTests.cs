using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TORBEVIA.AudioMeterManager;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Xunit;

namespace Player.Tests
{
    /// <summary> 113's audio meter manager (the program's IAudioMeterManager), its meter service and 161's module on it. </summary>
    [Collection("PlayerProgram")]
    public class AudioMeterTests
    {
        private readonly PlayerProgram _program;

        public AudioMeterTests(PlayerProgram program)
        {
            _program = program;
        }

        /// <summary> A meter node of a sine of amplitude 0.5 on two channels, five values a second of sound. </summary>
        private IAudioMeterNode SineMeter()
        {
            var node = _program.MediaSystem.CreateAudioMeterNode();
            node.Divider = new MediaTime(1, new Fractional(1, 5));
            node.SetMediaSource(new SinusMediaSource(_program.DebugLog, PlayerProgram.Rate, 2, 0.5f, 1000));
            return node;
        }

        [Fact]
        public void MeterManager_HandsTheLevelsOfARegisteredMeterOn_ToWhoeverAsksForItById()
        {
            var manager = _program.MeterManager;
            var listed = new List<MeterListDif>();
            EventHandler<MeterListDif> onList = (s, e) => listed.Add(e);
            manager.ListChanged += onList;
            var node = SineMeter();
            var second = SineMeter();
            try
            {
                manager.RegisterMeter(manager.CreateProvider(node, "Studio1", "Studio 1"));
                // A second meter under the same id (in other letter case) is refused.
                manager.RegisterMeter(manager.CreateProvider(second, "STUDIO1", "Studio 1 again"));

                var values = new List<IAudioMeterValue>();
                manager.GetMeter("studio1").MeterValueEvent += (s, e) => values.Add(e.MeterValue);
                for (int i = 0; i < 20; i++)
                    node.GetMediaSample().Dispose();

                Assert.NotEmpty(values);
                Assert.All(values, v => Assert.Equal(new[] { 0.5f, 0.5f }, v.Channels.Select(c => (float)Math.Round(c, 2))));
                Assert.Equal("Studio 1", manager.Meters.Single(m => m.Id == "Studio1").Name);
            }
            finally
            {
                manager.RemoveMeter("Studio1");
                manager.ListChanged -= onList;
                node.Dispose();
                second.Dispose();
            }
            Assert.Equal(new[] { false, true }, listed.Select(d => d.Removed));
            Assert.DoesNotContain(manager.Meters, m => m.Id == "Studio1");
        }

        [Fact]
        public void PeakmeterViewModel_ShowsThePlayersMeter_OnceTheMeterManagerListsIt()
        {
            // The shell's meter manager, which the player's meter reaches through the list (here registered in it).
            var shellManager = new AudioMeterManager(_program.DebugLog);
            var view = new Peakmeter.ViewModels.PeakmeaterViewModel(_program.DebugLog, shellManager);
            var node = SineMeter();
            try
            {
                shellManager.RegisterMeter(shellManager.CreateProvider(node, "PlayerImpl", "Player"));
                var deadline = DateTime.Now.AddSeconds(10);
                while ((view.Source[0].Value.MainLevel == 0 || view.Source[1].Value.MainLevel == 0) && DateTime.Now < deadline)
                {
                    node.GetMediaSample().Dispose();
                    Thread.Sleep(10);
                }
                Assert.NotEqual(0, view.Source[0].Value.MainLevel);
                Assert.Equal(view.Source[0].Value.MainLevel, view.Source[1].Value.MainLevel);
            }
            finally
            {
                node.Dispose();
            }
        }
    }
}
