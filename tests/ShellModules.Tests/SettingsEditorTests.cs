using System;
using System.Linq;
using Contracts.Settings;
using Controls.ViewModels;
using Settings;
using SettingsEditor.ViewModels;
using TORBEVIA.Core;
using Xunit;

namespace ShellModules.Tests
{
    /// <summary>
    /// 125's settings editor over the program's settings: the tree of containers and values that its view model
    /// shows, and the layout that it hands 162's property editor helper for the selected value.
    /// </summary>
    [Collection("Shell")]
    public class SettingsEditorTests
    {
        private readonly ShellContainer _shell;

        public SettingsEditorTests(ShellContainer shell)
        {
            _shell = shell;
        }

        private static SettingContainerTreeNode Child(INodeItem node, string name)
        {
            return node.Items.Cast<SettingContainerTreeNode>().Single(n => (string)n["ViewName"] == name);
        }

        [Fact]
        public void SettingsTree_ShowsContainersAndValues_AndHandsTheSelectedValueToThePropertyEditor()
        {
            var settings = _shell.Get<SettingsManager>();
            var name = "SettingsEditorTests" + Guid.NewGuid().ToString("N");
            var container = settings.GetContainer(name, null);
            container.LocalizedName = "Editor tests " + name;
            container.AddSettingsValue("Port", "Порт", 8012, SettingsScopes.Global);
            var models = (EditorModels)_shell.Get<IPropertyEditorWpfHelper>();
            var root = new SettingContainerTreeNode(settings.GetContainer(string.Empty, string.Empty), _shell.Get<IPropertyLayoutHelper>(), models);

            var node = Child(root, "Editor tests " + name);
            Assert.Equal(name, node["SysName"]);
            Assert.Null(node.PropertyViewModel);
            var port = Child(node, "Порт");
            Assert.Equal("Port", port["SysName"]);

            container.AddSettingsValue("Host", null, "127.0.0.1", SettingsScopes.Global);
            Assert.Null(Child(node, "Host")["SysName"]);

            Assert.Null(port.PropertyViewModel);
            var handed = models.Layouts.Last();
            Assert.Equal("Значения", handed.Key);
            var property = (RealPropertyEdit)handed.Value.Tabs.Single().Groups.Single().Properties.Single();
            Assert.Equal("Порт", property.Name);
            Assert.Equal(8012, property.RealProperty);
        }

        [Fact]
        public void SettingsTree_DropsTheNodeOfTheContainerOrValueThatIsDeleted()
        {
            var settings = _shell.Get<SettingsManager>();
            var container = settings.GetContainer("SettingsEditorTests" + Guid.NewGuid().ToString("N"), null);
            container.AddContainer(container.CreateContainer("Studio A"));
            container.AddContainer(container.CreateContainer("Studio B"));
            container.AddSettingsValue("Port", null, 8012, SettingsScopes.Global);
            container.AddSettingsValue("Host", null, "127.0.0.1", SettingsScopes.Global);
            var node = new SettingContainerTreeNode(container, _shell.Get<IPropertyLayoutHelper>(), _shell.Get<IPropertyEditorWpfHelper>());

            container.DeleteContainer("Studio B");
            container.DeleteValue("Host");

            Assert.Equal(new[] { "Studio A", "Port" }, node.Items.Cast<SettingContainerTreeNode>().Select(n => (string)n["ViewName"]));
        }
    }
}
