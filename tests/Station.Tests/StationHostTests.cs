using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using D3API.Common.Debug;
using StationHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Station.Tests
{
    public class StationHostTests
    {
        static StationHost.Station StartWith(string config)
        {
            Assert.NotNull(TestStation.Started);
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "ENGINE SYSTEM/engine.xml\n" + config);
            var station = new StationHost.Station(file);
            station.Start();
            return station;
        }

        const string WindowPlugin = "PLUGIN test.window Station.Tests Station.Tests.TestWindowPlugin\ncaption Hello\nsize 3\nEND\n";

        [Fact]
        public void Configured_plugin_gets_its_lines_and_a_page_the_menu_holds_the_extender_action_and_closing_shuts_it_down()
        {
            var station = StartWith(WindowPlugin);
            var plugin = (TestWindowPlugin)station.Plugins.Single().CreatedPlugin;
            Assert.Equal(new[] { "caption=Hello", "size=3" }, plugin.Lines);
            Assert.Equal(1, plugin.ConfigFinishedCalls);
            Assert.Same(station, plugin.Site2["IApplicationLifetimeEvents"]);

            var form = new MainForm(station);
            Assert.Equal("test.window", plugin.Parent.Text);
            var menu = (ToolStripMenuItem)form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Extenders");
            menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Test menu action").PerformClick();
            Assert.Equal("Extenders", TestWindowPlugin.MenuTarget);

            bool shutdown_told = false;
            station.ApplicationShutdown += () => shutdown_told = true;
            form.Show();
            form.Close();
            Assert.True(plugin.Destroyed);
            Assert.True(plugin.ShutDown);
            Assert.True(shutdown_told);
        }

        [Fact]
        public void A_plugin_window_that_can_not_be_destroyed_keeps_the_station_open()
        {
            var station = StartWith(WindowPlugin);
            var plugin = (TestWindowPlugin)station.Plugins.Single().CreatedPlugin;
            plugin.MayClose = false;
            var form = new MainForm(station);
            form.Show();
            form.Close();
            Assert.True(form.Visible);
            Assert.False(plugin.ShutDown);
            plugin.MayClose = true;
            form.Close();
            Assert.True(plugin.ShutDown);
        }

        [Fact]
        public void A_plugin_that_fails_to_start_is_left_out_and_the_others_start()
        {
            var station = StartWith("PLUGIN bad Station.Tests Station.Tests.NoSuchPlugin\nEND\n" + WindowPlugin);
            Assert.Equal("test.window", station.Plugins.Single().PluginSite.UniqueId);
            station.Stop();
        }

        [Fact]
        public void Kernel_plugins_of_the_named_assemblies_start_with_the_station()
        {
            Assert.Contains(TestStation.Started.KernelPlugins.Cast<object>(), p => p is GCLog);
        }

        [Fact]
        public void A_plugin_section_without_END_is_refused()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "PLUGIN a b c\nlog true\n");
            Assert.Throws<FormatException>(() => StationConfig.Load(file));
        }
    }
}
