/*
 * Generic dialog that lists a data source in a read-only grid and lets the caller pick rows. A
 * caller sets Source, optionally defines columns with SimpleColumns or Columns, adds buttons whose
 * DialogResult closes the form, and reads the picked items through Selected after ShowDialog. The
 * static SelectSingle runs this whole sequence with right-aligned OK and Cancel buttons and
 * returns one item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Collections;

namespace Solrovan.Forms
{
    public partial class SelectListForm<TType> : Form where TType:class
    {
        /// <summary>
        /// Handler run after a double-clicked row is selected; set by the last AddButton call with
        /// as_dbl_click.
        /// </summary>
        private EventHandler DblClickDelegate;

        /// <summary>
        /// Rejects any other source with FentetorException before binding, so the grid never sees an
        /// unsupported source.
        /// </summary>
        public object Source {
            get { return _Source; }
            set
            {
                if (!(value is IList || value is IBindingList || value is IListSource ||value is IBindingListView))
                    throw new FentetorException("List source should support IList,IBindingList,IListSource or IBindingListView");
                ItemSelector.DataSource = _Source = value;
                   
            }
        }
        private object _Source;
       
        public bool MultiSelect { set { ItemSelector.MultiSelect = value; } }

        /// <summary>
        /// Pairs props[i] with titles[i] to make one text column per property, so titles needs at
        /// least as many entries as props.
        /// </summary>
        public void SimpleColumns(string[] props, string[] titles)
        {
            var columns = new List<DataGridViewColumn>();
            for (int i = 0; i < props.Length; i++)
            {
                var g = new DataGridViewTextBoxColumn();
                g.DataPropertyName = props[i];
                g.Name = titles[i];
                columns.Add(g);
            }
            Columns = columns;
        }
        
        /// <summary>
        /// Appends the given columns to any already present and turns off auto-generation; null
        /// turns auto-generation back on.
        /// </summary>
        public List<DataGridViewColumn> Columns 
        { set  
        {
            if (value != null)
            {
                ItemSelector.AutoGenerateColumns = false;
                foreach (DataGridViewColumn c in value)
                    ItemSelector.Columns.Add(c);
            }
            else
                ItemSelector.AutoGenerateColumns = true;
        } }

        /// <summary>
        /// Buttons are laid out by anchor. A left-aligned one goes just right of the last
        /// left-anchored button, and the first stays at its default place. A right-aligned one is
        /// put at the panel's right edge and every earlier right-anchored button moves left by its
        /// width plus margin, so adding OK then Cancel shows OK, Cancel from left to right.
        /// </summary>
        public void AddButton(string title, DialogResult res, EventHandler processor = null, bool left_aligned = true, bool as_dbl_click=false)

        {
            var b = new Button();
            if(processor !=null)
            b.Click +=processor;
            b.DialogResult = res;
            b.AutoSize = true;
            b.Text = title;
            if (left_aligned)
                b.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            else
                b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Counted before the add, so the loops below skip the new button.
            int  ctrls = ButtonPanel.Controls.Count;
            ButtonPanel.Controls.Add(b);
            if (left_aligned)
            {
                Control prev = null;
                for(int i =0; i< ctrls;i++)
                    if((ButtonPanel.Controls[i].Anchor & AnchorStyles.Right) ==0)
                        prev = ButtonPanel.Controls[i];
                if(prev!=null)
                    b.Location = new System.Drawing.Point(prev.Location.X + prev.Width+prev.Margin.Right, prev.Location.Y);
            }else
            {
                b.Location = new System.Drawing.Point(ButtonPanel.ClientRectangle.Right - b.Width-b.Margin.Left, b.Location.Y);
                for (int i = 0; i < ctrls; i++)
                    if ((ButtonPanel.Controls[i].Anchor & AnchorStyles.Right) != 0)
                        ButtonPanel.Controls[i].Location = new System.Drawing.Point(ButtonPanel.Controls[i].Location.X - b.Width -b.Margin.Left,  b.Location.Y);
            }

            if (as_dbl_click)
                DblClickDelegate = processor;
         
        }

        /// <summary>
        /// Replaces the designer's column sizing with one that includes headers, and sizes rows to
        /// their content; columns are generated from the source until Columns says otherwise.
        /// </summary>
        public SelectListForm()
        {
            InitializeComponent();
            ItemSelector.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            ItemSelector.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            ItemSelector.AutoGenerateColumns = true;
        }
        

        /// <summary>
        /// Sets the result before closing, so ShowDialog returns it.
        /// </summary>
        private void Close(DialogResult res)
        {
            DialogResult = res;
            Close();
        }

        public void SelectSingle(TType obj)
        {
            List<TType> arr = new List<TType>();
            arr.Add(obj);
            Selected = arr;
        }
        /// <summary>
        /// The getter builds a new list from the selected rows, skipping unbound rows and casting
        /// each item to TType. The setter clears the selection and selects each row whose bound
        /// item the list contains by Equals.
        /// </summary>
        public List<TType> Selected {

            get
            {
                List<TType> res = new List<TType>();
                foreach (DataGridViewRow r in ItemSelector.SelectedRows)
                {
                    if (r.DataBoundItem != null)
                        res.Add((TType)r.DataBoundItem);
                }
                return res;

            }
            set
            {
                ItemSelector.ClearSelection();
                foreach (DataGridViewRow r in ItemSelector.Rows)
                    if(value.Contains(r.DataBoundItem ))
                    r.Selected = true;
            }
        }

        /// <summary>
        /// Ignores header and unbound rows, and selects the row before calling the handler, so the
        /// handler can read it through Selected.
        /// </summary>
        private void ItemSelector_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || ItemSelector.Rows[e.RowIndex].DataBoundItem == null)
                return;
            ItemSelector.Rows[e.RowIndex].Selected = true;
            if (DblClickDelegate != null)
                DblClickDelegate(sender, e);
        }

        /// <summary>
        /// Returns null without showing a dialog for an empty collection, on Cancel, or when
        /// nothing is selected; otherwise returns the first selected item. Any dialog result other
        /// than Cancel counts as acceptance.
        /// </summary>
        public static TType SelectSingle(ICollection colection, string title="Name")
        {
            TType result = null;
            if (colection.Count == 0) return result;
           

            using (var form = new SelectListForm<TType>() )
            {
                form.AddButton("OK", System.Windows.Forms.DialogResult.OK, null, false);
                form.AddButton("Cancel", System.Windows.Forms.DialogResult.Cancel, null, false);
                form.Source = colection;
                
                if (System.Windows.Forms.DialogResult.Cancel == form.ShowDialog()) return null;
                if (form.Selected == null || form.Selected.Count == 0) return null;
                result = form.Selected[0];
                if (result == null) return null;
            }
            return result;
        }

        public void RefreshList()
        {
            this.ItemSelector.Refresh();
            this.ItemSelector.AutoResizeColumns();
            this.Refresh();
        }

        /// <summary>
        /// The grid is read-only, so a click on a bool cell toggles its value in code and refreshes
        /// the list; header clicks are ignored.
        /// </summary>
        private void ItemSelector_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            if (ItemSelector.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is bool)
            {
                ItemSelector.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = !(bool)ItemSelector.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                RefreshList();
            }
        }
      
    }
}
