using System.Linq;
using System.Threading;
using Contracts.Editors;
using Controls.ViewModels;
using TestModule.Model;
using Xunit;

namespace ShellModules.Tests
{
    /// <summary>
    /// 123's playground: the sample data of its node list, built with the shell's editor resolver.
    /// </summary>
    [Collection("Shell")]
    public class TestModuleTests
    {
        private readonly ShellContainer _shell;

        public TestModuleTests(ShellContainer shell)
        {
            _shell = shell;
        }

        [Fact]
        public void Playground_DataProvider_DeliversASampleBlock_WithItsMediaItemsAndColumns()
        {
            var data = new BuilderDataProvider(_shell.Get<IEditorResolver>());
            var delivered = new ManualResetEventSlim();
            NodeList list = null;
            data.Changed += source => { list = source; delivered.Set(); };

            // The provider delivers its block two seconds after it is created.
            Assert.True(delivered.Wait(20000));

            var block = (NodeItem)list.Items.Single();
            Assert.StartsWith("R 15:00:15", (string)block["Title"]);
            Assert.Equal(true, block["IsBlockBegin"]);
            Assert.Equal(8, block.Items.Count);
            Assert.All(block.Items, i => Assert.NotNull(i["Artist"]));
            Assert.Equal("Название", data.Columns.Single(c => c.Name == "Title").DisplayName);
        }
    }
}
