using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Contracts;
using DBApi;
using EventSystem;
using Moq;
using NJM.Model;
using Solrovan;
using Solrovan.Events;
using TORBEVIA.Core;
using Xunit;

namespace Njm.Tests
{
    /// <summary>
    /// The event server stand-in on 127.0.0.1 and a free port, written into SYSTEM/event_srv.xml of the test folder,
    /// and the event manager (139) that the NJM manager's event caller goes through.
    /// </summary>
    public sealed class EventBus : IDisposable
    {
        private readonly EventServer.EventServer _server;
        private readonly D3EventManager _manager;

        public EventBus()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "event_srv.xml");
            XDocument doc = XDocument.Load(file);
            XElement tcp = doc.Root.Element("TCP");
            tcp.SetAttributeValue("PORT", port);
            doc.Save(file);
            _server = new EventServer.EventServer(doc.Root.Attribute("NAME").Value, IPAddress.Parse(tcp.Attribute("IP").Value), port);
            _server.Start();
            _manager = new D3EventManager();
            D23Environment.EventManagerImpl = _manager;
            EventManager.Implementation = _manager;
        }

        public static void WaitFor(Func<bool> condition, string what)
        {
            DateTime deadline = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "Timed out: " + what);
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            _manager.Dispose();
            _server.Dispose();
        }
    }

    public class NjmManagerTests : IClassFixture<EventBus>
    {
        /// <summary>016's console fake player in a folder of its own, with the test's event setting.</summary>
        private static Process StartFakePlayer(out string dir)
        {
            dir = Path.Combine(Path.GetTempPath(), "njm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Modules"));
            Directory.CreateDirectory(Path.Combine(dir, "SYSTEM"));
            string base_dir = AppDomain.CurrentDomain.BaseDirectory;
            var files = new HashSet<string> { "TestEventManager.exe", "TestEventManager.exe.config", "EventSystem.dll", "SettingsProvider.dll" };
            var pending = new Stack<string>(new[] { "TestEventManager.exe", "EventSystem.dll", "SettingsProvider.dll" });
            while (pending.Count > 0)
                foreach (AssemblyName reference in Assembly.LoadFile(Path.Combine(base_dir, pending.Pop())).GetReferencedAssemblies())
                    if (File.Exists(Path.Combine(base_dir, reference.Name + ".dll")) && files.Add(reference.Name + ".dll"))
                        pending.Push(reference.Name + ".dll");
            foreach (string file in files)
                File.Copy(Path.Combine(base_dir, file), Path.Combine(dir, file));
            File.Copy(Path.Combine(base_dir, "SYSTEM", "event_srv.xml"), Path.Combine(dir, "SYSTEM", "event_srv.xml"));
            return Process.Start(new ProcessStartInfo("mono", "TestEventManager.exe")
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
        }

        /// <summary>The manager as the shell composes it: 098's export, the debug log, a media base provider.</summary>
        private static IManager ComposeManager(CompositionContainer container)
        {
            container.ComposeExportedValue(new Mock<IMdbProvider>().Object);
            return container.GetExportedValue<IManager>();
        }

        [Fact]
        public void Manager_player_clicks_a_button_on_the_fake_player_and_gets_its_state_back()
        {
            string dir;
            var fake = StartFakePlayer(out dir);
            var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(EntityTypeConverter).Assembly), new TypeCatalog(typeof(DebugLog)));
            try
            {
                using (var container = new CompositionContainer(catalog))
                {
                    var manager = ComposeManager(container);
                    // Once on the bus, a player asks the fake for its state; the answer clears the connection text.
                    // Until the fake is on the bus too, the request finds no receiver: a new player asks again.
                    IPlayer player = null;
                    EventBus.WaitFor(() =>
                    {
                        player = manager.GetPlayer(manager.AvailablePlayers.Single());
                        Thread.Sleep(2000);
                        return player.StateDescription == null;
                    }, "the fake player's state");
                    player.ClickButton("7");
                    EventBus.WaitFor(() => player.PlayingButtons.Any(b => b.ButtonId == "7"), "the clicked button playing");
                    Assert.Equal(5234, player.PlayingButtons.First(b => b.ButtonId == "7").PlayPosition);

                    player.SetPage("Page2");
                    EventBus.WaitFor(() => player.CurrentPageId == "Page2", "the page set on the fake player");
                }
            }
            finally
            {
                fake.Kill();
                fake.WaitForExit();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Manager_gives_a_player_only_for_a_known_player_id()
        {
            using (var container = new CompositionContainer(new AggregateCatalog(new AssemblyCatalog(typeof(EntityTypeConverter).Assembly), new TypeCatalog(typeof(DebugLog)))))
            {
                var manager = ComposeManager(container);

                Assert.Null(manager.GetPlayer(new NJM.NamedUnique("OBJID_OTHER", "NjmPlayer")));
                Assert.Null(manager.GetPlayer(null));
                var player = manager.GetPlayer(new NJM.NamedUnique("OBJID_SJM", "any title"));
                Assert.Equal("NjmPlayer", player.Title);
                // Empty lists reach no database: no media base service is asked for.
                Assert.Empty(manager.ChangeLayouts(new ILayoutInfo[0]));
                Assert.Empty(manager.ChangeGroups(null));
            }
        }
    }
}
