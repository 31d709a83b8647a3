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

        const string WindowPlugin = "PLUGIN test.window Station.Tests Station.Tests.TestWindowPlugin\ncaption \"Hello  world\"\nsize 3\nEND\n";

        /// <summary>A started station whose window plug-in and menu extender are created behind the licence check.</summary>
        static TestWindowPlugin StartWithWindowPlugin(out StationHost.Station station)
        {
            station = StartWith("ASSEMBLY Station.Tests\n");
            string file = Path.GetTempFileName();
            File.WriteAllText(file, WindowPlugin);
            BehindTheCheck.Extender<TestMenuExtender>(station.MainMenu);
            return (TestWindowPlugin)BehindTheCheck.Plugin(station, StationConfig.Load(file).Plugins.Single());
        }

        [Fact]
        public void Configured_plugin_gets_its_lines_and_a_page_the_menu_holds_the_extender_action_and_closing_shuts_it_down()
        {
            StationHost.Station station;
            TestWindowPlugin plugin = StartWithWindowPlugin(out station);
            Assert.Equal(new[] { "caption=\"Hello  world\"", "size=3" }, plugin.Lines);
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
            StationHost.Station station;
            TestWindowPlugin plugin = StartWithWindowPlugin(out station);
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
        public void The_start_refuses_each_licensed_plugin_and_extender_and_leaves_out_a_missing_one_with_a_log_line_and_goes_on_with_the_rest()
        {
            var log = new StringWriter();
            TextWriter stderr = Console.Error;
            Console.SetError(log);
            StationHost.Station station;
            try
            {
                station = StartWith("ASSEMBLY Station.Tests\nASSEMBLY NoSuchAssembly\nPLUGIN bad Station.Tests Station.Tests.NoSuchPlugin\nEND\nPLUGIN gone NoSuchAssembly Station.Tests.NoSuchPlugin\nEND\n" + WindowPlugin);
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.Empty(station.Plugins);
            Assert.Equal(0, station.KernelPlugins.ExtenderCount);
            Assert.Equal(0, station.MainMenu.ExtenderCount);
            string text = log.ToString();
            Assert.Contains("Plug-in bad not started", text);
            Assert.Contains("Assembly NoSuchAssembly not loaded", text);
            Assert.Contains("Plug-in gone not started", text);
            Assert.Contains("Plug-in test.window (Station.Tests.TestWindowPlugin) refused: No licence for Station.Tests.TestWindowPlugin (site test.window)", text);
            Assert.Contains("EP KernelPlugins: extender refused: No licence for D3API.Common.Debug.GCLog (site KernelPlugins.Kernel-D3API.Common.Debug.GCLog)", text);
            Assert.Contains("EP MainMenu: extender refused: No licence for Station.Tests.TestMenuExtender", text);
            station.Stop();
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
