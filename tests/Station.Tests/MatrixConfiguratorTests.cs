using System;
using System.Linq;
using MatrixConfigurator.Model;
using MatrixConfigurator.ViewModel;
using MatrixServer;
using MatrixTypes;
using RouterManualControl;
using Solrovan;
using Solrovan.Events;
using Solrovan.Practices.Prism.Extender.View;
using Xunit;
using ConfiguratorPin = MatrixConfigurator.Model.MatrixPin;

namespace Station.Tests
{
    /// <summary>
    /// The matrix configuration that the router panel edits with the matrix configurator (003) and
    /// stores on the matrix. The editor's WPF windows do not run under Mono: its view models are
    /// made over a window that does nothing.
    /// </summary>
    public class MatrixConfiguratorTests
    {
        class DialogWindow : IDialogWindow
        {
            public object DataContext { get; set; }
            public event EventHandler Closed;
            public void Show() { }
            public void ShowDialog(object owner) { }
            public void Close() { if (Closed != null) Closed(this, EventArgs.Empty); }
        }

        /// <summary>
        /// The configuration as the editor saves it (MatrixConfigViewModel.Save): an Axia node with
        /// an input and an output, their matrix pins, and a virtual line.
        /// </summary>
        static IValueContainer Configuration()
        {
            RouterTests.Matrix();
            IValueContainer root = EventManager.CreateFentetorEvent();
            IValueContainer unit = root.CreateNode("MatrixConfig", "").CreateNode("Devices", "").CreateNode("MatrixUnit", "");
            unit.SetValue(ConstantLibrary.DeviceTypeTagProperty, ConstantLibrary.axiaProperty);
            var node = new MatrixConfigurator.Model.AxiaNode { Id = "node1", Ip = "127.0.0.1" };
            node.AddPin(new DevicePin(node) { Type = InputType.Input, Number = 1 });
            node.AddPin(new DevicePin(node) { Type = InputType.Output, Number = 1 });
            node.Save(unit.CreateNode(ConstantLibrary.DeviceConfigProperty, ""));
            IValueContainer inputs = unit.CreateNode(ConstantLibrary.InputsProperty, "");
            IValueContainer outputs = unit.CreateNode(ConstantLibrary.OutputsProperty, "");
            foreach (DevicePin pin in node.Pins)
            {
                var matrixPin = new ConfiguratorPin(null, pin.Type);
                matrixPin.SetValues(pin);
                matrixPin.Save(pin.Type == InputType.Input ? inputs : outputs);
            }
            new VirtualLine { MatrixId = "news", Name = "News line" }.Save(root.FindNode("MatrixConfig").CreateNode(ConstantLibrary.VirtualLinesProperty, ""));
            return root;
        }

        [Fact]
        public void Configuration_saved_by_the_configurator_loads_back_into_it_and_becomes_the_pins_of_the_matrix()
        {
            IValueContainer configuration = Configuration();

            var editor = new MatrixConfigViewModel(new DialogWindow(), configuration, EventManager.CreateFentetorEvent(), EventManager.CreateFentetorEvent());
            Assert.Equal(new[] { "mx_in_node1_01", "news.In" }, editor.InputMatrixPins.Select(p => p.MatrixId).OrderBy(id => id));
            Assert.Equal(new[] { "mx_out_node1_01", "news.Out" }, editor.OutMatrixPins.Select(p => p.MatrixId).OrderBy(id => id));
            Assert.Equal(2, editor.AxiaNodes.Single().Pins.Count);

            // As the router panel stores what the editor gave: through the matrix's config manager.
            using (var matrix = new RouterMatrix("ConfiguredMatrix", new Pin[0]))
            {
                matrix.Start();
                var control = new MaxtixControl(new MatrixControlProtocol(new MatrixSettings("Configuring", ActiveMatrixType.Reserve) { EvtAddress = new EvtAddress(matrix.EventEndPointName) }));
                control.Activate();
                try
                {
                    var config = new MatrixConfiguration();
                    config.Load(configuration);
                    control.ConfigManager.TrySaveItem(config);
                    EventBus.WaitFor(() => control.GetMatrixConfig().Count == 4, "the matrix takes the configured pins");
                }
                finally
                {
                    control.Deactivate();
                }
                Assert.NotNull(control.FindPin("news.Out", InputType.Output));
                Assert.Equal(new[] { "mx_in_node1_01", "news.In" }, matrix.Pins.Where(p => p.Type == InputType.Input).Select(p => p.Id).OrderBy(id => id));
            }
        }

        [Fact]
        public void Device_pin_number_used_by_a_pin_of_the_same_type_is_refused()
        {
            TestStation.Started.ToString();
            var node = new MatrixConfigurator.Model.AxiaNode { Id = "node1", Ip = "127.0.0.1" };
            node.AddPin(new DevicePin(node) { Type = InputType.Input, Number = 3 });
            node.AddPin(new DevicePin(node) { Type = InputType.Output, Number = 4 });
            var pin = new DevicePin(node) { Type = InputType.Input, Number = 1 };
            var editor = new DevicePinViewModel(new DialogWindow(), pin, EventManager.CreateFentetorEvent());

            editor.Number = 3;
            Assert.Equal(1, pin.Number);
            Assert.NotNull(editor[ConstantLibrary.NumberProperty]);

            editor.Number = 4;
            Assert.Equal(4, pin.Number);
            Assert.Null(editor[ConstantLibrary.NumberProperty]);
        }

        [Fact]
        public void Output_pin_added_after_an_output_was_removed_goes_before_the_inputs()
        {
            var node = new MatrixConfigurator.Model.AxiaNode { Id = "node1", Ip = "127.0.0.1" };
            var removed = new DevicePin(node) { Type = InputType.Output, Number = 1 };
            node.AddPin(removed);
            node.AddPin(new DevicePin(node) { Type = InputType.Input, Number = 1 });
            node.RemovePin(removed);

            var added = new DevicePin(node) { Type = InputType.Output, Number = 2 };
            node.AddPin(added);

            Assert.Same(added, node.Pins[0]);
        }

        [Fact]
        public void Device_pin_being_edited_keeps_its_own_number()
        {
            TestStation.Started.ToString();
            var node = new MatrixConfigurator.Model.AxiaNode { Id = "node1", Ip = "127.0.0.1" };
            node.AddPin(new DevicePin(node) { Type = InputType.Input, Number = 3 });
            node.AddPin(new DevicePin(node) { Type = InputType.Input, Number = 4 });
            // As the editor edits a pin: on a clone, copied back on OK.
            var pin = (DevicePin)node.Pins[0].Clone();
            var editor = new DevicePinViewModel(new DialogWindow(), pin, EventManager.CreateFentetorEvent()) { IsEdit = true };

            editor.Number = 4;
            Assert.NotNull(editor[ConstantLibrary.NumberProperty]);

            editor.Number = 3;
            Assert.Null(editor[ConstantLibrary.NumberProperty]);
        }
    }
}
