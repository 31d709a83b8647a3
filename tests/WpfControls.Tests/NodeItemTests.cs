using System.Linq;
using Controls.ViewModels;
using Xunit;

namespace WpfControls.Tests
{
    public class NodeItemTests
    {
        [Fact]
        public void NodeItem_AdoptsReplacedAndRangeAddedChildren()
        {
            var root = new NodeItem();
            root.Items.Add(new NodeItem());
            var replacement = new NodeItem();
            root.Items[0] = replacement;
            Assert.Same(root, replacement.Parent);

            // A range this large is raised as one Reset.
            root.Items.AddRange(Enumerable.Range(0, 300).Select(i => (INodeItem)new NodeItem()).ToList());
            Assert.All(root.Items, child => Assert.Same(root, child.Parent));
        }

        [Fact]
        public void NodeItem_StoresAndClearsNulls_AndConvertsNumbersToTheStoredType()
        {
            var root = new NodeItem();
            root["Length"] = null;
            root["Length"] = 30;
            Assert.Equal(30, root["Length"]);

            root["Length"] = 45.0;
            Assert.Equal(45, root["Length"]);

            root["Length"] = null;
            Assert.Null(root["Length"]);
        }
    }
}
