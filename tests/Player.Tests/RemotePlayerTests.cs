using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using D2XPlayer;
using Solrovan.Events;
using TORBEVIA.Schedule.Types;
using Xunit;

namespace Player.Tests
{
    /// <summary>
    /// A remote X-Player unit on the event bus (the event server stand-in): it answers GET_INFO with its mode and
    /// its queue, and takes the commands it is sent.
    /// </summary>
    internal class XPlayerUnit : IEventEndPoint
    {
        public readonly BlockingCollection<IEvent> Commands = new BlockingCollection<IEvent>();
        private readonly IEventManager _bus;
        public int Mode = 2;
        public readonly List<Tuple<string, uint, string, uint>> Queue = new List<Tuple<string, uint, string, uint>>();

        public XPlayerUnit(IEventManager bus, string name)
        {
            _bus = bus;
            EventEndPointName = name;
        }

        public string EventEndPointName { get; private set; }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public IEvent OnEvent(IEvent incoming)
        {
            if (incoming.Type == "GET_INFO")
            {
                var reply = _bus.CreateFentetorEvent();
                reply.Type = "GET_INFO_REP";
                reply.Sender = EventEndPointName;
                reply.Receiver = incoming.Sender;
                var pars = reply.CreateNode("PARAMS", "PARAMS");
                pars.SetValue("MODE", Mode);
                pars.SetValue("PLAYING", Queue.Any(e => e.Item4 != 0));
                var progress = reply.CreateNode("PROGRESS", "PROGRESS");
                progress.SetValue("ELEMS", Queue.Count);
                for (int i = 0; i < Queue.Count; i++)
                {
                    var elem = progress.CreateNode("ELEM_" + i, "ELEM_" + i);
                    elem.SetValue("NAME", Queue[i].Item1);
                    elem.SetValue("ID", Queue[i].Item2);
                    elem.SetValue("BLK_FILE_NAME", Queue[i].Item3);
                    elem.SetValue("SIZE_S10", 300u);
                    elem.SetValue("POS_S10", Queue[i].Item4);
                }
                _bus.FireEvent(reply);
            }
            else if (incoming.Type != "ASK_NOTIFY" && incoming.Type != "GET_NOTIFY")
                Commands.Add(incoming);
            return null;
        }
    }

    /// <summary> 124's remote player as 113's XPlayerServiceHostControl makes it: its imports from the program's container. </summary>
    [Collection("PlayerProgram")]
    public class RemotePlayerTests
    {
        private readonly PlayerProgram _program;

        public RemotePlayerTests(PlayerProgram program)
        {
            _program = program;
        }

        [Fact]
        public void XIPlayer_MirrorsTheUnitsStateAndQueueIntoTheSchedule_AndSendsItTheCommands()
        {
            var bus = _program.Container.GetExportedValue<IEventManager>();
            var unit = new XPlayerUnit(bus, "XUNIT_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            var file = System.IO.Path.Combine(_program.ScheduleFolder, DateTime.Today.ToString("yyyy-MM-dd"), "0000ABCD.BLK");
            unit.Queue.Add(Tuple.Create("Morning show", 7u, file, 25u));
            var connection = bus.Connect(unit, "unit");
            connection.Subscribe("GET_INFO", null, null);
            var deadline = DateTime.Now.AddSeconds(15);
            while (!connection.Connected && DateTime.Now < deadline)
                Thread.Sleep(20);
            Assert.True(connection.Connected);

            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            var reports = new BlockingCollection<RuntimeCalculatable>();
            using (var watch = schedule.OpenScheduleInterval(DateTime.Today, DateTime.Today.AddDays(1)))
            {
                watch.CalculatedItemsChanged += (s, e) => reports.Add(e);
                var player = new XIPlayer();
                AttributedModelServices.SatisfyImportsOnce(_program.Container, player);
                try
                {
                    player.Run(unit.EventEndPointName, "Default");

                    PlayerItemInfo item = null;
                    RuntimeCalculatable report;
                    while (item == null && reports.TryTake(out report, 15000))
                        item = ((Calculatable)report.CalculatableItem).PlayerInfo.PlayerItems.FirstOrDefault();
                    Assert.NotNull(item);
                    Assert.Equal(7u, item.ScheduleItemId);
                    Assert.True(item.Playing);
                    Assert.Equal(EPlayerItemStatus.Playing, item.ItemStatus);
                    Assert.Equal(2.5, item.PlaybackPos.Seconds, 3);
                    Assert.Equal(PlayerMode.Auto, player.GetStatus().Mode);
                    Assert.True(player.GetStatus().Playing);

                    player.Play();
                    IEvent command;
                    Assert.True(unit.Commands.TryTake(out command, 15000));
                    Assert.Equal("START_NEXT", command.Type);
                    player.SetMode(PlayerMode.Live);
                    Assert.True(unit.Commands.TryTake(out command, 15000));
                    Assert.Equal("SET_MODE", command.Type);
                    Assert.Equal(1, Convert.ToInt32(command.GetValue("MODE")));
                }
                finally
                {
                    player.Dispose();
                    connection.Disconnect();
                }
            }
        }
    }
}
