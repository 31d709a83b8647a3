using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using TORBEVIA.ExpressionFilter;
using TORBEVIA.ExpressionFilter.WPF;
using TORBEVIA.ExpressionFilter.WPF.ViewModels;
using Xunit;

namespace WpfControls.Tests
{
    public class Spot
    {
        [Display(Name = "Title", AutoGenerateFilter = true, Order = 2)]
        public string Title { get; set; }

        [Display(Name = "Length", AutoGenerateFilter = true, Order = 1)]
        public int Length { get; set; }

        [Display(Name = "Aired", AutoGenerateFilter = true, Order = 2)]
        public DateTime Aired { get; set; }

        [Display(Name = "Duration", AutoGenerateFilter = true, Order = 3)]
        public TimeSpan Duration { get; set; }

        [Display(Name = "Internal", AutoGenerateFilter = false)]
        public string Code { get; set; }
    }

    public class ExpressionFilterWpfTests
    {
        private static readonly Spot[] Spots =
        {
            new Spot { Title = "Morning news", Length = 30 },
            new Spot { Title = "Evening news", Length = 90 },
            new Spot { Title = "Jingle", Length = 120 },
        };

        private static FilterNodeItem<Spot> Node(FilterBaseViewModel<Spot> vm, string field = "field") => new FilterNodeItem<Spot>(vm, field);

        private static string[] Apply(FilterNodeItem<Spot> root)
        {
            var predicate = root.GetExpression(root).Compile();
            return Spots.Where(predicate).Select(s => s.Title).ToArray();
        }

        [Fact]
        public void FilterTree_CombinesItsChildren_IntoOnePredicate()
        {
            var group = new CombinerFilterViewModel<Spot>();
            var root = Node(group, "Group");
            root.Items.Add(Node(new TextFilterViewModel<Spot>(new TextFilterBase<Spot>("Title")) { StringValue = "news" }));
            var length = new IntFilterViewModel<Spot>(new IntFilter<Spot>("Length")) { SelectedItem = IntFilterEnum.GreaterThan, IntValue = 60 };
            root.Items.Add(Node(length));

            Assert.Equal(new[] { "Evening news" }, Apply(root));

            group.SelectedItem = CombinerFilterEnum.Or;
            Assert.Equal(new[] { "Morning news", "Evening news", "Jingle" }, Apply(root));

            length.Not = true;
            Assert.Equal(new[] { "Morning news", "Evening news" }, Apply(root));
        }

        [Fact]
        public void FilterTree_EmptyGroupGivesNoCondition_AndAnEmptyFirstChildLeavesTheGroupSeed()
        {
            var empty = Node(new CombinerFilterViewModel<Spot>(), "Group");
            Assert.Null(empty.GetExpression(empty));

            var group = new CombinerFilterViewModel<Spot>();
            var root = Node(group, "Group");
            root.Items.Add(Node(new TextFilterViewModel<Spot>(new TextFilterBase<Spot>("Title"))));
            root.Items.Add(Node(new TextFilterViewModel<Spot>(new TextFilterBase<Spot>("Title")) { StringValue = "Jingle", SelectedItem = TextFilterEnum.Equals }));

            Assert.Equal(new[] { "Jingle" }, Apply(root));
            group.SelectedItem = CombinerFilterEnum.Or;
            Assert.Equal(new[] { "Jingle" }, Apply(root));
        }

        [Fact]
        public void FieldMenu_ListsMarkedProperties_AndChoosingOneMakesTheMatchingFilter()
        {
            var node = Node(new CombinerFilterViewModel<Spot>(), "Group");
            var menu = node.RootFieldNode.Childrens;

            Assert.Null(menu[1]);
            Assert.Equal(new[] { "Length", "Aired", "Title", "Duration" }, menu.Skip(2).Select(m => m.Header));

            var pick = (Func<string, MenuItemSelfUncheked<Type>>)(name => (MenuItemSelfUncheked<Type>)menu.Skip(2).Single(m => m.Header == name));
            node.FieldCommand.Execute(pick("Title"));
            Assert.IsType<TextFilterViewModel<Spot>>(node.FilterAction);
            Assert.Equal("Title", node.FieldView);
            node.FieldCommand.Execute(pick("Length"));
            Assert.IsType<IntFilterViewModel<Spot>>(node.FilterAction);
            node.FieldCommand.Execute(pick("Aired"));
            Assert.IsType<DateFilterViewModel<Spot>>(node.FilterAction);
            node.FieldCommand.Execute(pick("Duration"));
            Assert.IsType<TimeToDateFilterViewModel<Spot>>(node.FilterAction);

            node.EnabledContextMenuCommand = false;
            Assert.False(node.FieldCommand.CanExecute(pick("Title")));
        }

        [Fact]
        public void FieldMenu_GroupEntry_TurnsTheNodeIntoAGroup()
        {
            var node = Node(new TextFilterViewModel<Spot>(new TextFilterBase<Spot>("Title")), "Title");
            var group = (MenuItemSelfUncheked<Type>)node.RootFieldNode.Childrens[0];

            node.FieldCommand.Execute(group);

            Assert.IsType<CombinerFilterViewModel<Spot>>(node.FilterAction);
            Assert.Equal(group.Header, node.FieldView);
        }

        [Fact]
        public void OptionMenu_SelectsOneOperation_AndOptionalItemsToggleTheirSetting()
        {
            var vm = new TextFilterViewModel<Spot>(new TextFilterBase<Spot>("Title"));
            var items = vm.RootNode.Childrens.Where(c => c != null).Cast<MenuItemSelfUncheked<TextFilterEnum?>>().ToArray();
            var contains = items.Single(i => i.Parameter == TextFilterEnum.Contains);
            var startsWith = items.Single(i => i.Parameter == TextFilterEnum.StartsWith);
            var ignoreCase = items.Single(i => i.Parameter == TextFilterEnum.IgnoreCase);
            Assert.True(contains.IsChecked);

            startsWith.IsChecked = true;
            vm.DelegateCommand.Execute(startsWith);
            Assert.False(contains.IsChecked);
            Assert.Equal(TextFilterEnum.StartsWith, vm.SelectedItem);

            ignoreCase.IsChecked = true;
            vm.DelegateCommand.Execute(ignoreCase);
            Assert.True(vm.IgnoreCase);
            Assert.True(startsWith.IsChecked);
            Assert.Equal(TextFilterEnum.StartsWith, vm.SelectedItem);

            var combo = new ComboBoxFilterViewModel<Spot, int>(new ComboBoxFilter<Spot, int>("Length", new System.Collections.Generic.Dictionary<int, string> { { 30, "short" } }, true));
            var not = combo.RootNode.Childrens.Cast<MenuItemSelfUncheked<ComboBoxFilterEnum?>>().Single(i => i.Parameter == ComboBoxFilterEnum.Not);
            not.IsChecked = true;
            combo.DelegateCommand.Execute(not);
            Assert.True(combo.Not);
            Assert.Equal(ComboBoxFilterEnum.Equal, combo.SelectedItem);
        }

        [Fact]
        public void CheckMenu_ParentFollowsItsChildren_AndPushesItsStateDown()
        {
            var root = new MenuItemSelf<int>("all", null, 0);
            var a = new MenuItemSelf<int>("a", null, 1);
            var b = new MenuItemSelf<int>("b", null, 2);
            root.AddChildItem(a);
            root.AddChildItem(b);

            a.IsChecked = true;
            Assert.Null(root.IsChecked);
            b.IsChecked = true;
            Assert.True(root.IsChecked);

            root.IsChecked = false;
            Assert.False(a.IsChecked);
            Assert.False(b.IsChecked);
            Assert.Throws<ArgumentException>(() => root.AddChildItem(a));
        }

        [Fact]
        public void CheckMenu_WithASeparator_PushesAndFollowsItsChildren()
        {
            var root = new MenuItemSelf<int>("all", null, 0);
            var a = new MenuItemSelf<int>("a", null, 1);
            var b = new MenuItemSelf<int>("b", null, 2);
            root.AddChildItem(a);
            root.AddSeparator();
            root.AddChildItem(b);

            root.IsChecked = true;
            Assert.True(a.IsChecked);
            Assert.True(b.IsChecked);

            a.IsChecked = false;
            Assert.Null(root.IsChecked);
            b.IsChecked = false;
            Assert.False(root.IsChecked);
        }
    }
}
