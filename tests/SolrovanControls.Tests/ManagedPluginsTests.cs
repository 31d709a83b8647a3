using System;
using System.Linq;
using System.Xml.Linq;
using PluginHelpers;
using Solrovan.Events;
using Solrovan.ManagedPlugins.Components.ParametersParser;
using SolrovanCore.Tests;
using Xunit;

namespace SolrovanControls.Tests
{
    /// <summary>The plug-in helpers of 034: the typical plug-in's configuration and the parameter parser.</summary>
    public class ManagedPluginsTests
    {
        class Encoder : TypicalPlugin
        {
            public Encoder()
            {
                ConfigParams.Add("host", null);
                ConfigParams.Add("port", null);
            }

            public string this[string name] { get { return ConfigParams[name]; } }
        }

        [Fact]
        public void TypicalPlugin_TakesEachDeclaredConfigLineOnce()
        {
            var log = RecordingLog.Install();
            var plugin = new Encoder();

            Assert.True(plugin.ProcessConfig(new[] { "host", "127.0.0.1" }));
            Assert.False(plugin.ProcessConfig(new[] { "host", "127.0.0.2" }));
            Assert.False(plugin.ProcessConfig(new[] { "speed", "9600" }));

            Assert.Equal("127.0.0.1", plugin["host"]);
            Assert.Null(plugin["port"]);
            Assert.Equal(new[] { "DL_WARN|MAIN|Plugins|Property set more than once:host", "DL_ERROR|MAIN|Plugins|No such property:speed" }, log.Lines);
        }

        static XDocument Schedule()
        {
            return XDocument.Parse(
                "<BLK_LIST><root><FileName>0800.sch</FileName><Name>Morning</Name>" +
                "<ELEM><ID>1</ID><FONO_INFO><Type dt=\"i4\">2</Type><FONO_STRING_INFO><Name>Jingle</Name></FONO_STRING_INFO></FONO_INFO></ELEM>" +
                "<ELEM><ID>2</ID><FONO_INFO><Type dt=\"i4\">1</Type><FONO_STRING_INFO><Name>Song A</Name><Artist>Band</Artist></FONO_STRING_INFO></FONO_INFO></ELEM>" +
                "<ELEM><ID>3</ID><FONO_INFO><Type dt=\"i4\">2</Type><FONO_STRING_INFO><Name>Jingle 2</Name></FONO_STRING_INFO></FONO_INFO></ELEM>" +
                "<ELEM><ID>4</ID><FONO_INFO><Type dt=\"i4\">1</Type><FONO_STRING_INFO><Name>Song B</Name></FONO_STRING_INFO></FONO_INFO></ELEM>" +
                "</root></BLK_LIST>");
        }

        static ParametersSource Element()
        {
            return new SourceCollection().Sources.Single(s => s.Name == ScheduleParametersSourceFactory.CurrentElement);
        }

        [Fact]
        public void ParametersParser_ReadsTheScheduleElementNamedByItsParameters()
        {
            RecordingLog.Install();
            ParametersSource element = Element();

            element.SetInputDate(Schedule());
            element.SetInputParameters(new object[] { "0800.sch", 2 }, "plugin", false);

            Assert.Equal("Song A", element.GetValue("Element.Name"));
            Assert.Equal("Band", element.GetValue("Element.Artist"));
            // A missing string reads as empty; a value typed "i4" reads as a number.
            Assert.Equal("", element.GetValue("Element.Author"));
            Assert.Equal(1, element.GetValue("Element.Type"));
        }

        [Fact]
        public void ParametersParser_Next_TakesTheFollowingElementOfTheSameType()
        {
            RecordingLog.Install();
            ParametersSource element = Element();
            element.SetInputDate(Schedule());

            element.SetInputParameters(new object[] { "0800.sch", 2 }, "plugin", true);
            Assert.Equal("Song B", element.GetValue("Element.Name"));

            element.SetInputParameters(new object[] { "0800.sch", 4 }, "plugin", true);
            Assert.Throws<Exception>(() => element.GetValue("Element.Name"));
            Assert.Throws<ArgumentException>(() => element.SetInputParameters(new object[] { "0800.sch" }, "plugin", false));
        }

        [Fact]
        public void ParametersParser_SourcesComeBackFromTheirSettings()
        {
            RecordingLog.Install();
            var sources = new SourceCollection();
            var evt = new EventParametersSource("Event", "Now", "ONAIR", @"chan{0}", 1, false);
            evt.UserParameters.Add(new BaseParameter("Title", "title", Solrovan.ManagedPlugins.Components.MPluginsCommon.ValContValueType.String));
            sources.Sources.Add(evt);

            var again = new SourceCollection(sources.GetXml(), "plugin");

            Assert.Equal(new[] { "Block", "Element", "Now" }, again.Sources.Select(s => s.Name));
            ParametersSource now = again.Sources[2];
            Assert.IsType<EventParametersSource>(now);
            Assert.Equal(@"chan{0}", now.ParametersPath);
            Assert.Equal("title", now.UserParameters.Single().Path);
        }
    }
}

namespace SolrovanControls.Tests
{
    using System.Drawing;
    using System.Windows.Forms;
    using D3API.Common;
    using Solrovan;
    using Solrovan.ManagedPlugins.BRIBENOR;
    using Solrovan.ManagedPlugins.Plan;
    using Solrovan.PlanGrid.RetranslationPlanGrid;

    /// <summary>The plug-ins of 034 as the station host drives them.</summary>
    public class StationPluginsTests
    {
        [Fact]
        public void PlansEditor_TakesTheCommutatorConfiguration_WithItsSavedColours()
        {
            SolrovanEnvironment.ConfigurationImpl = new SolrovanEngine.EngineConfiguration();
            SolrovanEnvironment.Init();
            RecordingLog.Install();
            using (var dir = new TempFolder())
            {
                dir.File("plansettings", "<Settings><Colors><axis_input backcolor=\"255,128,0\">" +
                    "<source id=\"SRC2\" backcolor=\"0,0,255\"/></axis_input></Colors></Settings>");

                using (var editor = new PlansEditor())
                {
                    editor.OnEvent(Station.ConfigEvent(dir.Path));

                    Assert.Equal(dir.Path, editor.PlansPath);
                    Assert.Equal(new[] { "input", "reserve" }, editor.LineAxis.Select(a => a.AxisType));
                    Assert.Equal(Color.FromArgb(255, 128, 0), editor.LineAxis[0].BackColor);
                    TreeNode inputs = Find<TreeView>(editor).Nodes[0];
                    Assert.Equal(new[] { "Satellite|White", "Line|Blue" },
                        inputs.Nodes.Cast<TreeNode>().Select(n => n.Text + "|" + (n.BackColor.ToArgb() == Color.Blue.ToArgb() ? "Blue" : n.BackColor.Name)));
                }
            }
        }

        [Fact]
        public void ReservedChannel_ShowsTheComment_OfAnIntervalWhoseInputIsGone()
        {
            var inputs = new AxisInfo { Type = "input" };
            inputs.Sources.Add(new SwitchInterval(null, inputs) { SourceId = "SRC1", SourceUserName = "Satellite" });
            var gone = new IntervalData(new SwitchInterval(null, inputs) { SourceId = "SRC9" }) { Comment = "Old feed" };

            using (var editor = (ReservedChannel)new EditionData().GetControl(gone))
            {
                Assert.Equal(-1, editor.Controls.OfType<ComboBox>().Single().SelectedIndex);
                Assert.Equal("Old feed", editor.Controls.OfType<TextBox>().Single().Text);
                Assert.False(editor.Controls.OfType<CheckBox>().Single().Visible);
            }
        }

        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void Dispatcher_SendsItsIndicatorSettingsToEachInfopanel()
        {
            var log = RecordingLog.Install();
            var events = LoopbackEventManager.Install();
            var dispatcher = new Dispatcher();

            Assert.True(dispatcher.ProcessConfig(new[] { "infopanel", "studio-pc", "CH1,CH2" }));
            Assert.True(dispatcher.ProcessConfig(new[] { "BarWidth", "12" }));
            Assert.False(dispatcher.ProcessConfig(new[] { "FallMult" }));
            Assert.False(dispatcher.ProcessConfig(new[] { "Colour", "red" }));
            dispatcher.ConfigFinished();

            IEvent props = events.Fired.Single(e => e.Type == "FLASH_PROPERTY");
            Assert.Equal(SolrovanModuleId.GetEventAddress("studio-pc", "Main"), props.Receiver);
            Assert.Equal("12", props.FindNode("s01").GetValue("BarWidth"));
            Assert.Null(props.FindNode("s01").GetValue("BarSpace"));
            Assert.Equal("a", events.Fired.Single(e => e.Type == "FLASH_METHOD").FindNode("s00").GetValue("Init"));
            // With no commutator configured it asks no state and says so.
            Assert.Contains("DL_ERROR|ERR_MSG|Error|BRIBENOR Dispatcher not configured.", log.Lines);
        }
    }
}
