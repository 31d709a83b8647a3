using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using storm.controls;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// 074's filterable grid: the column filters the header popups set become the binding source's
    /// row filter, and they are saved and restored as the planner keeps them.
    /// </summary>
    public class GridFilterTests
    {
        private static DataGridViewEx Grid(out BindingSource source)
        {
            var table = new DataTable();
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("cost", typeof(decimal));
            table.Rows.Add("Alpha", 10m);
            table.Rows.Add("Albatross", 20m);
            table.Rows.Add("Beta", 10m);
            table.Rows.Add(null, 10m);
            source = new BindingSource { DataSource = table };
            var grid = new DataGridViewEx { AutoGenerateColumns = false, BindingContext = new BindingContext() };
            grid.Columns.Add(new DataGridViewTextBoxColumnEx { Name = "name", DataPropertyName = "name" });
            grid.Columns.Add(new DataGridViewTextBoxColumnEx { Name = "cost", DataPropertyName = "cost" });
            grid.DataSource = source;
            return grid;
        }

        [Fact]
        public void Filters_of_one_column_are_ored_and_columns_are_anded()
        {
            BindingSource source;
            var grid = Grid(out source);

            grid.AddFilter("name", "Al*");
            Assert.Equal(2, source.Count);

            grid.AddFilter("cost", 10m);
            Assert.Equal(1, source.Count);

            grid.AddFilter("name", null);
            Assert.Equal(2, source.Count);
            Assert.True(grid.HasFilter("name", null));

            grid.RemoveFilters("name");
            Assert.Equal(3, source.Count);
            grid.RemoveFilters("cost");
            Assert.Equal(4, source.Count);
            Assert.False(grid.HasFilters("cost"));
        }

        [Fact]
        public void Saved_filters_restore_the_same_rows()
        {
            BindingSource source;
            var grid = Grid(out source);
            grid.AddFilter("name", "Beta");
            grid.AddFilter("name", "Alpha");
            byte[] saved = grid.GetBinaryFromFilter();

            BindingSource other;
            var restored = Grid(out other);
            restored.SetFilterFromBinary(saved);

            Assert.Equal(2, other.Count);
            Assert.True(restored.HasFilter("name", "Alpha"));
            Assert.Null(Grid(out other).GetBinaryFromFilter());
        }

        [Fact]
        public void Checked_popup_applies_the_checked_values_and_all_clears_the_column()
        {
            BindingSource source;
            var grid = Grid(out source);
            grid.AddFilter("name", "Beta");
            var popup = new CheckedPopupControl();
            popup.Update(grid, "name", new List<object> { "Alpha", "Beta" },
                new Dictionary<object, string> { { "Alpha", "Alpha" }, { "Beta", "Beta" } }, true, false);
            var list = (MultiSelectionList)popup.Control;
            Assert.Equal(4, list.Tree.Nodes.Count);

            list.IgnoreAfterCheck = true;
            list.Tree.Nodes[1].Checked = true;
            list.IgnoreAfterCheck = false;
            var cell = (DataGridViewHeaderCellEx)grid.Columns["name"].HeaderCell;
            popup.Fill(grid, cell);
            Assert.Equal(2, source.Count);

            list.AllNode.Checked = true;
            popup.Fill(grid, cell);
            Assert.Equal(4, source.Count);
        }
    }
}
