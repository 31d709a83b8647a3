/*
 * Shows a modal dialog for editing a layout's name and its ordered list of groups. The constructor
 * fills a private working list with the result of Clone() for each of the layout's groups. Add,
 * edit, remove and drag-reordering all act on that list, and each change rebuilds the grid from it
 * through GroupView wrappers. Save checks the trimmed name through the OnCheckLayoutName
 * subscriber, writes the list and name into the layout item, and hands it to OnTryToSaveLayout
 * with asyncResult. The form closes with OK only when asyncResult later reports a SuccessResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RouterManualControl.Layout
{
    public class GroupsList : Form
    {
        /// <summary>
        /// Read-only wrapper whose properties the grid columns bind to by DataPropertyName: Name,
        /// InficatorsCnt, ButtonsCnt and Group.
        /// </summary>
        private class GroupView
        {
            private IGroup group;
            public GroupView(IGroup grp)
            {
                group = grp;
            }
            public string Name
            {
                get { return group.UserName; }
            }
            public int InficatorsCnt
            {
                get { return group.Indicators.Count; }
            }
            public int ButtonsCnt
            {
                get { return group.Buttons.Count; }
            }

            public IGroup Group
            {
                get { return group; }
                set { group = value; }
            }
        }

        private CheckLayoutName checkLayoutName;
        private TryToSaveLayout tryToSaveLayout;
        private IMatrixControl matrixCtrl;
        private ILayoutItem layoutItem;
        /// <summary>
        /// Passed to every save request; the constructor subscribes to its result event, which
        /// decides whether the dialog closes.
        /// </summary>
        IAcyncResult asyncResult = new AcyncResult();
        /// <summary>
        /// Working list of groups; its order is both the grid order and the order written back to
        /// the layout on save.
        /// </summary>
        private List<IGroup> groups = new List<IGroup>();
        /// <summary>
        /// Y position where a left-button drag was first seen; 0 means no start point is recorded
        /// yet.
        /// </summary>
        private int lastMousePosY = 0;

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton AddGroupButton;
        private ToolStripButton EditGroupButton;
        private ToolStripButton RemoveGroupButton;
        private DataGridView GroupDataGridView;
        private Button SaveButton;
        private Button CanceButton;
        private DataGridViewTextBoxColumn GroupName;
        private DataGridViewTextBoxColumn IndicatorsCnt;
        private DataGridViewTextBoxColumn ButtonsCnt;
        private DataGridViewTextBoxColumn GroupColumn;
        private Label label1;
        private TextBox ConfigNameTextBox;
        private GroupBox groupBox1;
        private ToolStripSeparator toolStripSeparator1;
        private ContextMenuStrip GroupContextMenuStrip;
        private ToolStripMenuItem AddToolStripMenuItem;
        private ToolStripMenuItem EditToolStripMenuItem;
        private ToolStripMenuItem RemoveToolStripMenuItem;

        public event CheckLayoutName OnCheckLayoutName
        {
            add { checkLayoutName += value; }
            remove { checkLayoutName -= value; }
        }
        public event TryToSaveLayout OnTryToSaveLayout
        {
            add { tryToSaveLayout += value; }
            remove { tryToSaveLayout -= value; }
        }
        /// <summary>
        /// Groups go into the working list as Clone() results rather than as the layout's own
        /// objects; the layout item is only written to in SaveButton_Click.
        /// </summary>
        public GroupsList(IMatrixControl matrix, ILayoutItem item)
        {
            InitializeComponent();
            matrixCtrl = matrix;
            layoutItem = item;
            ConfigNameTextBox.Text = layoutItem.UserName;
            foreach (IGroup grp in layoutItem.Groups)
            {
                groups.Add((IGroup)grp.Clone());
            }
            UpdateGroupsList(groups);
            // Edit and remove start disabled; OnSelectionChanged enables them once rows are
            // selected.
            EditGroupButton.Enabled = false;
            RemoveGroupButton.Enabled = false;
            asyncResult.OnAcyncResultEvent += OnAcyncResultEvent;
        }

        private void AddGroupButton_Click(object sender, EventArgs e)
        {
            IGroup item = new Group();
            // A fresh Guid id is what OnDragDrop matches on when it later removes this group
            // before reinserting it.
            item.Id = Guid.NewGuid().ToString();
            GroupSettings gs = new GroupSettings(matrixCtrl, item);
            if (DialogResult.Cancel == gs.ShowDialog(this))
            {
                return;
            }
            // Reached only when the settings dialog was not cancelled, so a cancelled add leaves
            // the list unchanged.
            groups.Add(item);
            UpdateGroupsList(groups);
        }

        private void EditGroupButton_Click(object sender, EventArgs e)
        {
            if (GroupDataGridView.SelectedRows.Count == 0)
            {
                return;
            }
            GroupView view = (GroupView)GroupDataGridView.SelectedRows[0].DataBoundItem;
            if (view == null)
            {
                return;
            }
            // The dialog receives the group object held in the working list itself, so the grid
            // only needs rebinding afterwards.
            GroupSettings gs = new GroupSettings(matrixCtrl, view.Group);
            if (DialogResult.Cancel == gs.ShowDialog(this))
            {
                return;
            }
            UpdateGroupsList(groups);
        }

        private void RemoveGroupButton_Click(object sender, EventArgs e)
        {
            if (GroupDataGridView.SelectedRows.Count == 0)
            {
                return;
            }

            // Every selected row is removed; List.Remove matches each wrapped group by reference
            // in the working list.
            foreach (DataGridViewRow row in GroupDataGridView.SelectedRows)
            {
                GroupView view = row.DataBoundItem as GroupView;
                if (view != null)
                {
                    groups.Remove(view.Group);
                }
            }
            UpdateGroupsList(groups);
        }

        /// <summary>
        /// Remembers the first selected row, binds a new list of wrappers as the data source, then
        /// reselects. Only an index above 0 is reapplied.
        /// </summary>
        private void UpdateGroupsList(List<IGroup> groups)
        {
            int rowIndex = DataGridViewHelper.GetFirstSelectedItem(this.GroupDataGridView);

            List<GroupView> grps = new List<GroupView>();
            foreach (IGroup grp in groups)
            {
                grps.Add(new GroupView(grp));
            }
            GroupDataGridView.DataSource = grps;
            GroupDataGridView.Invalidate();
            if (rowIndex > 0)
            {
                DataGridViewHelper.SelectRow(GroupDataGridView, rowIndex);
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            int count = GroupDataGridView.SelectedRows.Count;
            bool hasItems = count != 0;
            // Edit needs exactly one selected row, while remove accepts one or more; the context
            // menu items mirror the toolbar buttons.
            EditGroupButton.Enabled = count == 1;
            RemoveGroupButton.Enabled = hasItems;
            EditToolStripMenuItem.Enabled = EditGroupButton.Enabled;
            RemoveToolStripMenuItem.Enabled = RemoveGroupButton.Enabled;
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // The name is trimmed first, so a name of only spaces counts as empty and is rejected.
            string userName = ConfigNameTextBox.Text.Trim();
            if (string.IsNullOrEmpty(userName))
            {
                MessageBox.Show(RouterManualControl.Properties.Resources.RequestToSpecifyLayoutName, RouterManualControl.Properties.Resources.Information,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The name check runs on a clone carrying the new name, so the layout item stays
            // untouched if the name is rejected.
            ILayoutItem item = (ILayoutItem)layoutItem.Clone();
            item.UserName = userName;
            // With no subscriber the duplicate-name check is skipped.
            if (checkLayoutName != null && checkLayoutName(item))
            {
                MessageBox.Show(RouterManualControl.Properties.Resources.LayoutWithNameExists, RouterManualControl.Properties.Resources.Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Replaces the layout's groups with the objects from the working list, in the working
            // list's order.
            layoutItem.Groups.Clear();
            layoutItem.Groups.AddRange(groups);
            layoutItem.UserName = userName;

            if (tryToSaveLayout != null)
            {
                // Without a subscriber nothing is saved and the dialog stays open, because only
                // asyncResult can close it.
                tryToSaveLayout(this, layoutItem, asyncResult);
            }
        }

        /// <summary>
        /// Any result other than SuccessResult leaves the dialog open so the user can retry or
        /// cancel.
        /// </summary>
        private void OnAcyncResultEvent(object result)
        {
            if (result is SuccessResult)
            {
                CloseForm();
            }
        }

        private void CloseForm()
        {
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The dropped object is the clone made in OnMouseMove, so the original is found by Id
        /// rather than by reference. Example with 4 groups: dropping row 3 onto row 1 removes it,
        /// leaving 3 groups, and inserts it at 1.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            IGroup groupItem = e.Data.GetData(typeof(Group)) as IGroup;
            if (groupItem == null)
            {
                return;
            }

            Point screenPoint = new Point(e.X, e.Y);
            Point clientPoint = GroupDataGridView.PointToClient(screenPoint);
            DataGridView.HitTestInfo hitTestInfo = GroupDataGridView.HitTest(clientPoint.X, clientPoint.Y);
            if (hitTestInfo.RowIndex < 0)
            {
                return;
            }

            int index = hitTestInfo.RowIndex;
            // remove item from the groups
            groups.RemoveAll(delegate(IGroup item){
                return item.Id == groupItem.Id;
            });
            // Clamps the insert position after the removal. Example: dropping row 0 onto row 3
            // leaves 3 groups, so index 3 is set to the count of 3 and the group goes last.
            if (groups.Count <= hitTestInfo.RowIndex)
            {
                index = groups.Count;
            }
            groups.Insert(index, groupItem);
            UpdateGroupsList(groups);
            DataGridViewHelper.SelectRow(GroupDataGridView, index);
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Offers a move only while the cursor is over a data row, matching OnDragDrop, which
        /// ignores drops outside rows.
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            Point screenPoint = new Point(e.X, e.Y);
            Point clientPoint = GroupDataGridView.PointToClient(screenPoint);
            DataGridView.HitTestInfo hitTestInfo = GroupDataGridView.HitTest(clientPoint.X, clientPoint.Y);
            if (hitTestInfo.RowIndex < 0)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// A drag starts only after the left button has moved at least 5 pixels vertically from the
        /// first recorded Y. Example: Y=40 is recorded, 43 is ignored and 46 starts the drag.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                lastMousePosY = 0;
                return;
            }
            if (GroupDataGridView.SelectedRows.Count == 0)
            {
                // With nothing selected there is nothing to drag, so the grid stops accepting
                // drops.
                GroupDataGridView.AllowDrop = false;
                return;
            }

            if (lastMousePosY == 0)
            {
                lastMousePosY = e.Y;
                return;
            }

            if(Math.Abs(e.Y - lastMousePosY) < 5)
            {
                return;
            }
            GroupDataGridView.AllowDrop = true;
            GroupView view = (GroupView)GroupDataGridView.SelectedRows[0].DataBoundItem;
            if (view == null)
            {
                return;
            }
            IGroup grp = view.Group;
            if (grp == null)
            {
                return;
            }
            // Passes a clone as the drag data; OnDragDrop swaps it in for the original.
            GroupDataGridView.DoDragDrop(grp.Clone(), DragDropEffects.Move);
        }

        /// <summary>
        /// Double-clicking a row behaves like the edit button.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            EditGroupButton_Click(sender, e);
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // A right-click selects the row under the cursor, so the context menu's Edit and
            // Remove act on that row.
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hitTestInfo = GroupDataGridView.HitTest(e.X, e.Y);
                if ((hitTestInfo.RowIndex >= 0) && (GroupDataGridView.Rows.Count > hitTestInfo.RowIndex))
                {
                    DataGridViewHelper.SelectRow(GroupDataGridView, hitTestInfo.RowIndex);
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the context menu, before the
        /// base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the grid, toolbar and menu events to the
        /// handlers above. CanceButton has DialogResult.Cancel, so it closes the dialog without
        /// touching the layout item.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GroupsList));
            this.toolStrip1 = new ToolStrip();
            this.AddGroupButton = new ToolStripButton();
            this.EditGroupButton = new ToolStripButton();
            this.RemoveGroupButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.GroupDataGridView = new DataGridView();
            this.GroupName = new DataGridViewTextBoxColumn();
            this.IndicatorsCnt = new DataGridViewTextBoxColumn();
            this.ButtonsCnt = new DataGridViewTextBoxColumn();
            this.GroupColumn = new DataGridViewTextBoxColumn();
            this.GroupContextMenuStrip = new ContextMenuStrip(this.components);
            this.AddToolStripMenuItem = new ToolStripMenuItem();
            this.EditToolStripMenuItem = new ToolStripMenuItem();
            this.RemoveToolStripMenuItem = new ToolStripMenuItem();
            this.SaveButton = new Button();
            this.CanceButton = new Button();
            this.label1 = new Label();
            this.ConfigNameTextBox = new TextBox();
            this.groupBox1 = new GroupBox();
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize)(this.GroupDataGridView)).BeginInit();
            this.GroupContextMenuStrip.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.AddGroupButton,
                this.EditGroupButton,
                this.RemoveGroupButton,
                this.toolStripSeparator1});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // AddGroupButton
            // 
            this.AddGroupButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.AddGroupButton.Image = RouterManualControl.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddGroupButton, "AddGroupButton");
            this.AddGroupButton.Name = "AddGroupButton";
            this.AddGroupButton.Click += new EventHandler(this.AddGroupButton_Click);
            // 
            // EditGroupButton
            // 
            this.EditGroupButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.EditGroupButton.Image = RouterManualControl.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditGroupButton, "EditGroupButton");
            this.EditGroupButton.Name = "EditGroupButton";
            this.EditGroupButton.Click += new EventHandler(this.EditGroupButton_Click);
            // 
            // RemoveGroupButton
            // 
            this.RemoveGroupButton.Alignment = ToolStripItemAlignment.Right;
            this.RemoveGroupButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.RemoveGroupButton.Image = RouterManualControl.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveGroupButton, "RemoveGroupButton");
            this.RemoveGroupButton.Name = "RemoveGroupButton";
            this.RemoveGroupButton.Click += new EventHandler(this.RemoveGroupButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // GroupDataGridView
            // 
            this.GroupDataGridView.AllowDrop = true;
            this.GroupDataGridView.AllowUserToAddRows = false;
            this.GroupDataGridView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.GroupDataGridView, "GroupDataGridView");
            this.GroupDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.GroupDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.GroupDataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.GroupName,
                this.IndicatorsCnt,
                this.ButtonsCnt,
                this.GroupColumn});
            this.GroupDataGridView.ContextMenuStrip = this.GroupContextMenuStrip;
            this.GroupDataGridView.Name = "GroupDataGridView";
            this.GroupDataGridView.ReadOnly = true;
            this.GroupDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.GroupDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.GroupDataGridView.SelectionChanged += new EventHandler(this.OnSelectionChanged);
            this.GroupDataGridView.DragDrop += new DragEventHandler(this.OnDragDrop);
            this.GroupDataGridView.DragEnter += new DragEventHandler(this.OnDragEnter);
            this.GroupDataGridView.DragOver += new DragEventHandler(this.OnDragOver);
            this.GroupDataGridView.DoubleClick += new EventHandler(this.OnDoubleClick);
            this.GroupDataGridView.MouseDown += new MouseEventHandler(this.OnMouseDown);
            this.GroupDataGridView.MouseMove += new MouseEventHandler(this.OnMouseMove);
            // 
            // GroupName
            // 
            this.GroupName.DataPropertyName = "Name";
            resources.ApplyResources(this.GroupName, "GroupName");
            this.GroupName.Name = "GroupName";
            this.GroupName.ReadOnly = true;
            // 
            // IndicatorsCnt
            // 
            this.IndicatorsCnt.DataPropertyName = "InficatorsCnt";
            resources.ApplyResources(this.IndicatorsCnt, "IndicatorsCnt");
            this.IndicatorsCnt.Name = "IndicatorsCnt";
            this.IndicatorsCnt.ReadOnly = true;
            // 
            // ButtonsCnt
            // 
            this.ButtonsCnt.DataPropertyName = "ButtonsCnt";
            resources.ApplyResources(this.ButtonsCnt, "ButtonsCnt");
            this.ButtonsCnt.Name = "ButtonsCnt";
            this.ButtonsCnt.ReadOnly = true;
            // 
            // GroupColumn
            // 
            this.GroupColumn.DataPropertyName = "Group";
            resources.ApplyResources(this.GroupColumn, "GroupColumn");
            this.GroupColumn.Name = "GroupColumn";
            this.GroupColumn.ReadOnly = true;
            // 
            // GroupContextMenuStrip
            // 
            this.GroupContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.AddToolStripMenuItem,
                this.EditToolStripMenuItem,
                this.RemoveToolStripMenuItem});
            this.GroupContextMenuStrip.Name = "GroupContextMenuStrip";
            resources.ApplyResources(this.GroupContextMenuStrip, "GroupContextMenuStrip");
            // 
            // AddToolStripMenuItem
            // 
            this.AddToolStripMenuItem.Image = RouterManualControl.Properties.Resources.add_mp;
            this.AddToolStripMenuItem.Name = "AddToolStripMenuItem";
            resources.ApplyResources(this.AddToolStripMenuItem, "AddToolStripMenuItem");
            this.AddToolStripMenuItem.Click += new EventHandler(this.AddGroupButton_Click);
            // 
            // EditToolStripMenuItem
            // 
            resources.ApplyResources(this.EditToolStripMenuItem, "EditToolStripMenuItem");
            this.EditToolStripMenuItem.Image = RouterManualControl.Properties.Resources.edit_mp;
            this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            this.EditToolStripMenuItem.Click += new EventHandler(this.EditGroupButton_Click);
            // 
            // RemoveToolStripMenuItem
            // 
            resources.ApplyResources(this.RemoveToolStripMenuItem, "RemoveToolStripMenuItem");
            this.RemoveToolStripMenuItem.Image = RouterManualControl.Properties.Resources.delete_mp;
            this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
            this.RemoveToolStripMenuItem.Click += new EventHandler(this.RemoveGroupButton_Click);
            // 
            // SaveButton
            // 
            resources.ApplyResources(this.SaveButton, "SaveButton");
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new EventHandler(this.SaveButton_Click);
            // 
            // CanceButton
            // 
            resources.ApplyResources(this.CanceButton, "CanceButton");
            this.CanceButton.DialogResult = DialogResult.Cancel;
            this.CanceButton.Name = "CanceButton";
            this.CanceButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ConfigNameTextBox
            // 
            resources.ApplyResources(this.ConfigNameTextBox, "ConfigNameTextBox");
            this.ConfigNameTextBox.Name = "ConfigNameTextBox";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.toolStrip1);
            this.groupBox1.Controls.Add(this.GroupDataGridView);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // GroupsList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ConfigNameTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CanceButton);
            this.Controls.Add(this.SaveButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupsList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((ISupportInitialize)(this.GroupDataGridView)).EndInit();
            this.GroupContextMenuStrip.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
