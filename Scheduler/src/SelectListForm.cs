/*
 * A generic dialog that shows a list object in a DataGridView and lets the user pick rows,
 * returned as TType items. A caller sets Source, optionally defines columns through Columns or
 * SimpleColumns, adds buttons with AddButton, shows the form and then reads Selected.
 * Double-clicking a bound row selects it and runs the handler registered with as_dbl_click, and
 * clicking a bool cell toggles its value. The static SelectSingle wraps this whole sequence for
 * picking a single item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solrovan;

namespace Scheduler
{
    public partial class SelectListForm<TType>:Form where TType:class 
    {
        /// <summary>
        /// Set by AddButton when as_dbl_click is true and called from the double-click handler; a
        /// later such call replaces the earlier handler, even with null.
        /// </summary>
        EventHandler DblClickDelegate;
        object _Source;

        public Object Source
        {
            get { return _Source; }
            set
            {
                // Anything that is not one of these list kinds throws a FentetorException before
                // the grid is touched.
                if(!(value is IList) && !(value is IBindingList)
                    && !(value is IListSource) && !(value is IBindingListView))
                    throw new FentetorException("List source should support IList,IBindingList,IListSource or IBindingListView");
                // The same object is both kept here and bound to the grid.
                _Source = ItemSelector.DataSource = value;
            }
        }
        public bool MultiSelect
        {
            set { ItemSelector.MultiSelect = value; }
        }

        public void SimpleColumns(string[] props, string[] titles)
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            // titles must have at least as many entries as props: props[i] names the bound
            // property and titles[i] becomes the column Name, e.g. props {"Title"} with titles
            // {"Name"} gives one text column.
            for (int i = 0; i < props.Length; i++)
            {
                DataGridViewColumn cl = new DataGridViewTextBoxColumn();
                cl.DataPropertyName = props[i];
                cl.Name = titles[i];
                cols.Add(cl);
            }
            Columns = cols;
        }
        public List<DataGridViewColumn> Columns
        {
            set
            {
                // Non-null turns off auto-generation and appends the given columns after any
                // existing ones, so repeated calls add more columns; null turns auto-generation
                // back on.
                if (value != null)
                {
                    ItemSelector.AutoGenerateColumns = false;
                    foreach (var v in value)
                    {
                        ItemSelector.Columns.Add(v);
                    }
                }
                else
                {
                    ItemSelector.AutoGenerateColumns = true;
                }
            }
        }

        public void AddButton(string title, DialogResult res, EventHandler processor = null, bool  left_aligned = true,bool as_dbl_click=false)
        {
            Button b = new Button();
            // A DialogResult other than None also closes the modal dialog after processor runs.
            if (processor != null) b.Click += processor;
            b.DialogResult = res;
            b.AutoSize = true;
            b.Text = title;
            if (left_aligned)
            {
                b.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            else
            {
                b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            }
            // Counted before the new button is added, so the loops below look only at earlier
            // buttons.
            int con = ButtonPanel.Controls.Count;
            ButtonPanel.Controls.Add(b);
            if (left_aligned)
            {
                // A left-aligned button goes right after the last earlier left-anchored button, on
                // the same row; the first one keeps its default location.
                Control last = null;
                for (int i = 0; i < con; i++)
                {
                    if ((ButtonPanel.Controls[i].Anchor & AnchorStyles.Right) == 0)
                        last = ButtonPanel.Controls[i];
                }
                if (last != null)
                {
                    b.Location = new Point(last.Location.X+last.Width+last.Margin.Right, last.Location.Y);
                }
            }
            else
            {
                // The new button goes to the right edge and every earlier right-anchored button
                // moves left by its width plus margin. E.g. panel width 860, button width 75,
                // margin 3: X = 860-75-3 = 782, and an earlier button at 782 moves to 704.
                b.Location = new Point(ButtonPanel.ClientRectangle.Right-
                    b.Width-b.Margin.Left, b.Location.Y);
                for (int i = 0; i < con; i++)
                {
                    if ((ButtonPanel.Controls[i].Anchor & AnchorStyles.Right) != 0)
                    {
                        ButtonPanel.Controls[i].Location = new Point(
                            ButtonPanel.Controls[i].Location.X - b.Width - b.Margin.Left, b.Location.Y);
                    }
                }
            }
            if (as_dbl_click)
                DblClickDelegate = processor;
        }
        public SelectListForm()
        {
            InitializeComponent();
            // Overrides the designer's AllCellsExceptHeader setting so header text also sizes the
            // columns.
            ItemSelector.AutoSizeColumnsMode= DataGridViewAutoSizeColumnsMode.AllCells;
            ItemSelector.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            ItemSelector.AutoGenerateColumns = true;
        }

        void Close(DialogResult res)
        {
            DialogResult = res;
            Close();
        }
        public void SelectSingle(TType obj)
        {
            List<TType> list=new List<TType>();
            list.Add(obj);
            Selected = list;
        }
        /// <summary>
        /// Selected elements...
        /// </summary>
        public List<TType> Selected
        {
            get
            {
                // Rows without a bound item are skipped; the cast throws if a bound item is not a
                // TType.
                List<TType> res = new List<TType>();
                foreach (DataGridViewRow t in ItemSelector.SelectedRows)
                {
                    if (t.DataBoundItem != null)
                        res.Add((TType)t.DataBoundItem);
                }
                return res;
            }
            set
            {
                // Clears the selection, then selects each row whose bound item the list contains
                // by default equality; the cast to IEnumerable<object> works because TType is a
                // reference type.
                ItemSelector.ClearSelection();
                foreach (DataGridViewRow t in ItemSelector.Rows)
                {
                    if (((IEnumerable<object>)value).Contains(t.DataBoundItem)) t.Selected = true;
                }
            }
        }
        /// <summary>
        /// When double click then select and run delegated action (usually Close form)
        /// </summary>
        private void ItemSelector_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (row -1) and rows without a bound item are ignored.
            if (e.RowIndex < 0 || ItemSelector.Rows[e.RowIndex].DataBoundItem == null) return;
            ItemSelector.Rows[e.RowIndex].Selected = true;
            // The handler receives the grid and the cell event args, not a button click.
            if (DblClickDelegate != null)
                DblClickDelegate(sender, e);
        }
        /// <summary>
        /// Select one of item of provided collection and return it's value
        /// </summary>
        public static TType SelectSingle(ICollection colection, string title = "Name")
        {
            TType item_sel = null;
            // An empty collection returns null without showing the form.
            if (colection.Count == 0) return item_sel;
            using (SelectListForm<TType> SLF = new SelectListForm<TType>())
            {
                SLF.Source = colection;
                SLF.ShowDialog();
                // Selected is read inside the using block, because Dispose unbinds the grid's data
                // source.
                if (SLF.Selected ==null || SLF.Selected.Count==0) return null;
                    item_sel = SLF.Selected[0];
                if (item_sel == null) return null;
            }
            return item_sel;
        }
        /// <summary>
        /// Perform a complete refresh of list...
        /// </summary>
        public void RefreshList()
        {
            // Redraws the grid, resizes its columns to the current contents, then redraws the
            // form.
            ItemSelector.Refresh();
            ItemSelector.AutoResizeColumns();
            Refresh();
        }

        /// <summary>
        /// When Bool clicked then change value accordingly...
        /// </summary>
        private void ItemSelector_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The grid is read-only, so bool cells are toggled here rather than through editing.
            if (e.RowIndex == -1) return;
            if (ItemSelector.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is bool)
            {
                ItemSelector.Rows[e.RowIndex].Cells[e.ColumnIndex].Value=
                !(bool)ItemSelector.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                RefreshList();
            }
        }
    }
}
