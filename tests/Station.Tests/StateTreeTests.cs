using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Plugins;
using StateTree.SaymonSpace;
using StateTree.StateTreeSpace;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The state tree (056) and its SAYMON publisher, a main menu extender behind the licence check
    /// that posts the tree to the SAYMON server stand-in. The WMI publisher needs Windows' WMI and is
    /// not run here.
    /// </summary>
    public class StateTreeTests
    {
        readonly StationHost.Station _station = TestStation.Started;

        [Fact]
        public void State_tree_creates_each_name_once_and_finds_nodes_by_their_path()
        {
            IStateTreeSpace studio = StateTreeManager.Root.CreateSpace("TreeStudio");
            IStateTreeObject mixer = studio.CreateObject("Mixer");
            IStateTreeValue fader = mixer.CreateProperty("Fader1", StateTreeVariableType.Int);
            fader.Value = 7;

            Assert.Same(studio, StateTreeManager.Root.CreateSpace("TreeStudio"));
            Assert.Same(mixer, StateTreeManager.Root.Find("TreeStudio/Mixer", StateTreeNodeType.NodeObject));
            Assert.Same(fader, mixer.Find("Fader1", StateTreeNodeType.NodeValue));
            Assert.Null(StateTreeManager.Root.Find("TreeStudio/Mixer", StateTreeNodeType.NodeMatrix));
            Assert.Null(studio.CreateSpace(""));
            studio.DeleteObject("Mixer");
            Assert.Null(StateTreeManager.Root.Find("TreeStudio/Mixer", StateTreeNodeType.NodeObject));
        }

        class CreatedNames : IStateTreeSubscriber
        {
            public readonly List<string> Names = new List<string>();
            public void OnCreate(IStateTreeNode treeNode) { Names.Add(treeNode.ID); }
            public void OnRename(string oldName, IStateTreeNode treeNode) { }
            public void OnDelete(IStateTreeNode treeNode) { }
            public void OnValueChanged(object oldValue, IStateTreeNode treeNode) { }
            public void OnObjectChanged(IStateTreeNode treeNode) { }
            public void Close() { }
        }

        [Fact]
        public void State_tree_space_paused_while_its_subscriber_detaches_notifies_again_after_the_resume()
        {
            IStateTreeSpace studio = StateTreeManager.Root.CreateSpace("PausedStudio");
            var subscriber = new CreatedNames();
            studio.Attach(subscriber);
            studio.PauseNotification();
            studio.Detach(subscriber);
            studio.ResumeNotification();
            studio.Attach(subscriber);

            studio.CreateObject("Mixer");

            Assert.False(studio.IsPaused());
            Assert.Equal(new[] { "Mixer" }, subscriber.Names);
        }

        [Fact]
        public void SAYMON_publisher_posts_the_matrices_of_the_state_tree_to_the_server_of_its_settings()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            using (var server = new SaymonServer.SaymonServer(url, "station-token"))
            {
                server.Start();
                // The publisher's settings (sample SYSTEM/settings.xml) name this server.
                IValueContainer settings = SolrovanEnvironment.ConfigurationImpl.GetSettingsNode(typeof(IPluginSite), _station.MainMenu.UniqueId)
                    .FindNode("StateTree.SaymonSpace.SaymonStateTreeExtender\\SaymonStateTreeExtenderSettings");
                settings.SetValue("SaymonProviderUri", url.TrimEnd('/'));
                var extender = BehindTheCheck.MainMenu<SaymonStateTreeExtender>();
                IAction publish = extender.GetActionsFor("Extenders").Single();
                Assert.True(SaymonStateTreeExtender.IsSaymonEnable);

                IStateTreeMatrix channels = StateTreeManager.Root.CreateSpace("Studio1").CreateMatrix("Channels");
                channels.AddColumn("Name", StateTreeVariableType.String);
                channels.AddColumn("Level", StateTreeVariableType.Int);
                channels.SetValue("1", new Dictionary<string, object> { { "Name", "Mic" }, { "Level", 5 } });

                try
                {
                    EventBus.WaitFor(() => server.Objects.Any(o => o.Name == "Channels" && o.Stat != null), "the publisher posts the matrix");
                    List<SaymonServer.SaymonObject> objects = server.Objects;
                    SaymonServer.SaymonObject studio = objects.Single(o => o.Name == "Studio1");
                    SaymonServer.SaymonObject matrix = objects.Single(o => o.Name == "Channels");
                    Assert.Equal("station", studio.ParentId);
                    Assert.Equal("1", studio.ClassId);
                    Assert.Equal(studio.Id, matrix.ParentId);
                    Assert.Contains("\"Name\":\"Mic\"", matrix.Stat);
                }
                finally
                {
                    PluginManager.ShutdownPluginWithSite(extender, _station.MainMenu);
                }
            }
        }
    }
}
