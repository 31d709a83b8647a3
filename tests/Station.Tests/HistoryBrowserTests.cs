using System;
using System.Linq;
using MdbHistoryBrowser.Models;
using MdbHistoryBrowser.ViewModels;
using MdbHistoryBrowser.ViewModels.Filters;
using CombinerFilterEnum = TORBEVIA.ExpressionFilter.CombinerFilterEnum;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The media base history browser (046). Its menu extender and windows are WPF, which Mono does not load;
    /// its filter tree is followed as the main window's view model builds it (an AND root, and a node for each
    /// field that the add-filter dialog hands it from the field menu) and its query is applied to history rows.
    /// </summary>
    public class HistoryBrowserTests
    {
        static FilterTreeNode Add(FilterTreeNode parent, string property, int order, Type type)
        {
            var node = new FilterTreeNode(true);
            parent.Children.Add(node);
            node.FieldCommand.Execute(new PropertyMenuItemSelf<Type>(property, property, order, parent.FieldCommand, type));
            return node;
        }

        static PH_HISTORY Row(int id, string user, PH_HISTORY_ACTION action)
        {
            return new PH_HISTORY { ID = id, UserName = user, HostName = "studio", OP_Code = (byte)action, PH_ID = 7, Name = "Name", Value = "Song", ModifyDate = DateTime.Today };
        }

        [Fact]
        public void Filter_tree_of_a_user_and_an_action_selects_the_history_rows_of_both()
        {
            var root = new FilterTreeNode(new CombinerFilter<PH_HISTORY>(CombinerFilterEnum.And, false, null), "Group", false);
            ((TextFilterBase<PH_HISTORY>)Add(root, "UserName", 3, typeof(string)).FilterAction).StringValue = "anna";
            ((ComboboxFilter4Action)Add(root, "OP_Code", 2, typeof(byte)).FilterAction).SelectedValue = PH_HISTORY_ACTION.ph_created;
            var rows = new[] { Row(1, "anna", PH_HISTORY_ACTION.ph_created), Row(2, "anna", PH_HISTORY_ACTION.ph_updated), Row(3, "boris", PH_HISTORY_ACTION.ph_created) };

            Func<PH_HISTORY, bool> selected = root.GetExpression().Compile();

            Assert.Equal(new[] { 1 }, rows.Where(selected).Select(r => r.ID));
        }

        [Fact]
        public void Group_entry_of_the_field_menu_turns_a_node_into_a_group()
        {
            var root = new FilterTreeNode(new CombinerFilter<PH_HISTORY>(CombinerFilterEnum.And, false, null), "Group", false);
            var node = Add(root, "UserName", 3, typeof(string));

            node.FieldCommand.Execute(new MenuItemSelf<Type>("Group", root.FieldCommand, typeof(CombinerFilter<PH_HISTORY>)));

            Assert.IsType<CombinerFilter<PH_HISTORY>>(node.FilterAction);
            Assert.Equal("Group", node.FieldView);
        }

        [Fact]
        public void Action_filter_tells_an_item_moved_to_the_trash_from_other_changes_by_its_deleted_mark()
        {
            var deleted = new ComboboxFilter4Action { SelectedValue = PH_HISTORY_ACTION.ph_deleted };
            var updated = new ComboboxFilter4Action { SelectedValue = PH_HISTORY_ACTION.ph_updated };
            var trash = Row(1, "anna", PH_HISTORY_ACTION.ph_updated);
            trash.Name = "Deleted";
            trash.Value = "1";
            var rows = new[] { trash, Row(2, "anna", PH_HISTORY_ACTION.ph_updated), Row(3, "anna", PH_HISTORY_ACTION.ph_created) };

            Assert.Equal(new[] { 1 }, rows.Where(deleted.QueryExpression.Compile()).Select(r => r.ID));
            Assert.Equal(new[] { 2 }, rows.Where(updated.QueryExpression.Compile()).Select(r => r.ID));
        }

        [Fact]
        public void Time_filter_before_and_after_compare_with_the_time_entered_as_its_from_time()
        {
            var filter = new TimeToDateFilter<PH_HISTORY>("ModifyDate", new FilterTreeNode(true)) { FromTime = new TimeSpan(12, 0, 0) };
            var rows = new[] { Row(1, "anna", PH_HISTORY_ACTION.ph_created), Row(2, "anna", PH_HISTORY_ACTION.ph_created) };
            rows[0].ModifyDate = DateTime.Today.AddHours(8);
            rows[1].ModifyDate = DateTime.Today.AddHours(19);

            Assert.Equal(new[] { 2 }, rows.Where(filter.QueryExpression.Compile()).Select(r => r.ID));
            filter.SelectedItem = TORBEVIA.ExpressionFilter.DataFilterEnum.Before;
            Assert.Equal(new[] { 1 }, rows.Where(filter.QueryExpression.Compile()).Select(r => r.ID));
        }
    }
}
