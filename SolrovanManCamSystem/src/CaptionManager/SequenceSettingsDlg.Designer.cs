namespace Solrovan.ManCamSystem.CaptionManager
{
    partial class SequenceSettingsDlg
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceSettingsDlg));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.AddSequenceItemButton = new System.Windows.Forms.ToolStripButton();
            this.EditSequenceItem = new System.Windows.Forms.ToolStripButton();
            this.RemoveSequenceItem = new System.Windows.Forms.ToolStripButton();
            this.sequenceDataGridView = new System.Windows.Forms.DataGridView();
            this.RuleContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ElementTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BlockTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.RemoveSequenceActionItem = new System.Windows.Forms.ToolStripButton();
            this.actionsDataGridView = new System.Windows.Forms.DataGridView();
            this.ActionContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ExecuteMomentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.BeginExecuteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EndExecuteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.RemoveSequenceActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ElemUserAttrib = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BlockUserAttrib = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ElementType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BlockType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ElementMediaType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BlockMediaTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Group = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Priority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.actionGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.momentGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BeginExecuteTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AheadExecution = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExecuteElementTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsSecondsOffset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CmdStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OffsetValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sequenceDataGridView)).BeginInit();
            this.RuleContextMenu.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionsDataGridView)).BeginInit();
            this.ActionContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1.Controls.Add(this.sequenceDataGridView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Panel2.Controls.Add(this.actionsDataGridView);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddSequenceItemButton,
            this.EditSequenceItem,
            this.RemoveSequenceItem});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // AddSequenceItemButton
            // 
            this.AddSequenceItemButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddSequenceItemButton.Image = global::Solrovan.ManCamSystem.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddSequenceItemButton, "AddSequenceItemButton");
            this.AddSequenceItemButton.Name = "AddSequenceItemButton";
            this.AddSequenceItemButton.Click += new System.EventHandler(this.AddSequenceItemButton_Click);
            // 
            // EditSequenceItem
            // 
            this.EditSequenceItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditSequenceItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditSequenceItem, "EditSequenceItem");
            this.EditSequenceItem.Name = "EditSequenceItem";
            this.EditSequenceItem.Click += new System.EventHandler(this.EditSequenceItem_Click);
            // 
            // RemoveSequenceItem
            // 
            this.RemoveSequenceItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveSequenceItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveSequenceItem, "RemoveSequenceItem");
            this.RemoveSequenceItem.Name = "RemoveSequenceItem";
            this.RemoveSequenceItem.Click += new System.EventHandler(this.RemoveSequenceItem_Click);
            // 
            // sequenceDataGridView
            // 
            this.sequenceDataGridView.AllowUserToAddRows = false;
            this.sequenceDataGridView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.sequenceDataGridView, "sequenceDataGridView");
            this.sequenceDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.sequenceDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.sequenceDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ElemUserAttrib,
            this.BlockUserAttrib,
            this.ElementType,
            this.BlockType,
            this.ElementMediaType,
            this.BlockMediaTypeColumn,
            this.Group,
            this.Priority});
            this.sequenceDataGridView.ContextMenuStrip = this.RuleContextMenu;
            this.sequenceDataGridView.MultiSelect = false;
            this.sequenceDataGridView.Name = "sequenceDataGridView";
            this.sequenceDataGridView.ReadOnly = true;
            this.sequenceDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sequenceDataGridView.SelectionChanged += new System.EventHandler(this.OnSequenceDataGridSelectionChanged);
            this.sequenceDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnSequenceGridMouseDown);
            // 
            // RuleContextMenu
            // 
            this.RuleContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddtoolStripMenuItem,
            this.EditToolStripMenuItem,
            this.RemoveToolStripMenuItem,
            this.toolStripSeparator1,
            this.ElementTypeMenuItem,
            this.BlockTypeMenuItem});
            this.RuleContextMenu.Name = "RuleContextMenu";
            resources.ApplyResources(this.RuleContextMenu, "RuleContextMenu");
            // 
            // AddtoolStripMenuItem
            // 
            this.AddtoolStripMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.add_mp;
            this.AddtoolStripMenuItem.Name = "AddtoolStripMenuItem";
            resources.ApplyResources(this.AddtoolStripMenuItem, "AddtoolStripMenuItem");
            this.AddtoolStripMenuItem.Click += new System.EventHandler(this.AddSequenceItemButton_Click);
            // 
            // EditToolStripMenuItem
            // 
            this.EditToolStripMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.edit_mp;
            this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            resources.ApplyResources(this.EditToolStripMenuItem, "EditToolStripMenuItem");
            this.EditToolStripMenuItem.Click += new System.EventHandler(this.EditSequenceItem_Click);
            // 
            // RemoveToolStripMenuItem
            // 
            this.RemoveToolStripMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.delete_mp;
            this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
            resources.ApplyResources(this.RemoveToolStripMenuItem, "RemoveToolStripMenuItem");
            this.RemoveToolStripMenuItem.Click += new System.EventHandler(this.RemoveSequenceItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // ElementTypeMenuItem
            // 
            this.ElementTypeMenuItem.Name = "ElementTypeMenuItem";
            resources.ApplyResources(this.ElementTypeMenuItem, "ElementTypeMenuItem");
            // 
            // BlockTypeMenuItem
            // 
            this.BlockTypeMenuItem.Name = "BlockTypeMenuItem";
            resources.ApplyResources(this.BlockTypeMenuItem, "BlockTypeMenuItem");
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel2.Controls.Add(this.label2);
            this.panel2.Name = "panel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Name = "label2";
            // 
            // toolStrip2
            // 
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RemoveSequenceActionItem});
            this.toolStrip2.Name = "toolStrip2";
            // 
            // RemoveSequenceActionItem
            // 
            this.RemoveSequenceActionItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveSequenceActionItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveSequenceActionItem, "RemoveSequenceActionItem");
            this.RemoveSequenceActionItem.Name = "RemoveSequenceActionItem";
            this.RemoveSequenceActionItem.Click += new System.EventHandler(this.RemoveSequenceActionItem_Click);
            // 
            // actionsDataGridView
            // 
            this.actionsDataGridView.AllowDrop = true;
            this.actionsDataGridView.AllowUserToAddRows = false;
            resources.ApplyResources(this.actionsDataGridView, "actionsDataGridView");
            this.actionsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.actionsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.actionsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.actionGridViewTextBoxColumn,
            this.momentGridViewTextBoxColumn,
            this.BeginExecuteTime,
            this.AheadExecution,
            this.ExecuteElementTypeColumn,
            this.IsSecondsOffset,
            this.CmdStatus,
            this.OffsetValue});
            this.actionsDataGridView.ContextMenuStrip = this.ActionContextMenu;
            this.actionsDataGridView.MultiSelect = false;
            this.actionsDataGridView.Name = "actionsDataGridView";
            this.actionsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.actionsDataGridView.SelectionChanged += new System.EventHandler(this.OnActionsGridSelectionChanged);
            this.actionsDataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnActionsGridDragDrop);
            this.actionsDataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.OnActionsGridDragOver);
            this.actionsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnActionsGridMouseDown);
            this.actionsDataGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnActionsGridMouseMove);
            // 
            // ActionContextMenu
            // 
            this.ActionContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ExecuteMomentMenuItem,
            this.toolStripSeparator2,
            this.BeginExecuteMenuItem,
            this.EndExecuteMenuItem,
            this.toolStripSeparator3,
            this.RemoveSequenceActionMenuItem});
            this.ActionContextMenu.Name = "ActionContextMenu";
            resources.ApplyResources(this.ActionContextMenu, "ActionContextMenu");
            // 
            // ExecuteMomentMenuItem
            // 
            this.ExecuteMomentMenuItem.Name = "ExecuteMomentMenuItem";
            resources.ApplyResources(this.ExecuteMomentMenuItem, "ExecuteMomentMenuItem");
            this.ExecuteMomentMenuItem.Click += new System.EventHandler(this.ExecuteMomentMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // BeginExecuteMenuItem
            // 
            this.BeginExecuteMenuItem.Name = "BeginExecuteMenuItem";
            resources.ApplyResources(this.BeginExecuteMenuItem, "BeginExecuteMenuItem");
            // 
            // EndExecuteMenuItem
            // 
            this.EndExecuteMenuItem.Name = "EndExecuteMenuItem";
            resources.ApplyResources(this.EndExecuteMenuItem, "EndExecuteMenuItem");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // RemoveSequenceActionMenuItem
            // 
            this.RemoveSequenceActionMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.delete_mp;
            this.RemoveSequenceActionMenuItem.Name = "RemoveSequenceActionMenuItem";
            resources.ApplyResources(this.RemoveSequenceActionMenuItem, "RemoveSequenceActionMenuItem");
            this.RemoveSequenceActionMenuItem.Click += new System.EventHandler(this.RemoveSequenceActionItem_Click);
            // 
            // ElemUserAttrib
            // 
            this.ElemUserAttrib.DataPropertyName = "ElementUserAttribute";
            resources.ApplyResources(this.ElemUserAttrib, "ElemUserAttrib");
            this.ElemUserAttrib.Name = "ElemUserAttrib";
            this.ElemUserAttrib.ReadOnly = true;
            // 
            // BlockUserAttrib
            // 
            this.BlockUserAttrib.DataPropertyName = "BlockUserAttribute";
            resources.ApplyResources(this.BlockUserAttrib, "BlockUserAttrib");
            this.BlockUserAttrib.Name = "BlockUserAttrib";
            this.BlockUserAttrib.ReadOnly = true;
            // 
            // ElementType
            // 
            this.ElementType.DataPropertyName = "ElementMediaTypeName";
            resources.ApplyResources(this.ElementType, "ElementType");
            this.ElementType.Name = "ElementType";
            this.ElementType.ReadOnly = true;
            this.ElementType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ElementType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BlockType
            // 
            this.BlockType.DataPropertyName = "BlockMediaTypeName";
            resources.ApplyResources(this.BlockType, "BlockType");
            this.BlockType.Name = "BlockType";
            this.BlockType.ReadOnly = true;
            this.BlockType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.BlockType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ElementMediaType
            // 
            this.ElementMediaType.DataPropertyName = "ElementMediaType";
            resources.ApplyResources(this.ElementMediaType, "ElementMediaType");
            this.ElementMediaType.Name = "ElementMediaType";
            this.ElementMediaType.ReadOnly = true;
            // 
            // BlockMediaType
            // 
            this.BlockMediaTypeColumn.DataPropertyName = "BlockMediaType";
            resources.ApplyResources(this.BlockMediaTypeColumn, "BlockMediaType");
            this.BlockMediaTypeColumn.Name = "BlockMediaType";
            this.BlockMediaTypeColumn.ReadOnly = true;
            // 
            // Group
            // 
            this.Group.DataPropertyName = "Group";
            resources.ApplyResources(this.Group, "Group");
            this.Group.Name = "Group";
            this.Group.ReadOnly = true;
            // 
            // Priority
            // 
            this.Priority.DataPropertyName = "Priority";
            resources.ApplyResources(this.Priority, "Priority");
            this.Priority.Name = "Priority";
            this.Priority.ReadOnly = true;
            // 
            // actionGridViewTextBoxColumn
            // 
            this.actionGridViewTextBoxColumn.DataPropertyName = "ActionName";
            resources.ApplyResources(this.actionGridViewTextBoxColumn, "actionGridViewTextBoxColumn");
            this.actionGridViewTextBoxColumn.Name = "actionGridViewTextBoxColumn";
            this.actionGridViewTextBoxColumn.ReadOnly = true;
            this.actionGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // momentGridViewTextBoxColumn
            // 
            this.momentGridViewTextBoxColumn.DataPropertyName = "OffsetValueText";
            resources.ApplyResources(this.momentGridViewTextBoxColumn, "momentGridViewTextBoxColumn");
            this.momentGridViewTextBoxColumn.Name = "momentGridViewTextBoxColumn";
            this.momentGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BeginExecuteTime
            // 
            this.BeginExecuteTime.DataPropertyName = "ExecuteElementTypeText";
            resources.ApplyResources(this.BeginExecuteTime, "BeginExecuteTime");
            this.BeginExecuteTime.Name = "BeginExecuteTime";
            this.BeginExecuteTime.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.BeginExecuteTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // AheadExecution
            // 
            this.AheadExecution.DataPropertyName = "CommandStatusText";
            resources.ApplyResources(this.AheadExecution, "AheadExecution");
            this.AheadExecution.Name = "AheadExecution";
            this.AheadExecution.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.AheadExecution.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ExecuteElementType
            // 
            this.ExecuteElementTypeColumn.DataPropertyName = "ExecuteElementType";
            resources.ApplyResources(this.ExecuteElementTypeColumn, "ExecuteElementType");
            this.ExecuteElementTypeColumn.Name = "ExecuteElementType";
            // 
            // IsSecondsOffset
            // 
            this.IsSecondsOffset.DataPropertyName = "IsSecondsOffset";
            resources.ApplyResources(this.IsSecondsOffset, "IsSecondsOffset");
            this.IsSecondsOffset.Name = "IsSecondsOffset";
            // 
            // CmdStatus
            // 
            this.CmdStatus.DataPropertyName = "CmdStatus";
            resources.ApplyResources(this.CmdStatus, "CmdStatus");
            this.CmdStatus.Name = "CmdStatus";
            // 
            // OffsetValue
            // 
            this.OffsetValue.DataPropertyName = "OffsetValue";
            resources.ApplyResources(this.OffsetValue, "OffsetValue");
            this.OffsetValue.Name = "OffsetValue";
            // 
            // SequenceSettingsDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "SequenceSettingsDlg";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sequenceDataGridView)).EndInit();
            this.RuleContextMenu.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionsDataGridView)).EndInit();
            this.ActionContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView sequenceDataGridView;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView actionsDataGridView;
        private System.Windows.Forms.ContextMenuStrip RuleContextMenu;
        private System.Windows.Forms.ContextMenuStrip ActionContextMenu;
        private System.Windows.Forms.ToolStripMenuItem ElementTypeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BlockTypeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BeginExecuteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EndExecuteMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton AddSequenceItemButton;
        private System.Windows.Forms.ToolStripButton EditSequenceItem;
        private System.Windows.Forms.ToolStripButton RemoveSequenceItem;
        private System.Windows.Forms.ToolStripMenuItem AddtoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RemoveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripMenuItem ExecuteMomentMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton RemoveSequenceActionItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem RemoveSequenceActionMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridViewTextBoxColumn ElemUserAttrib;
        private System.Windows.Forms.DataGridViewTextBoxColumn BlockUserAttrib;
        private System.Windows.Forms.DataGridViewTextBoxColumn ElementType;
        private System.Windows.Forms.DataGridViewTextBoxColumn BlockType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ElementMediaType;
        private System.Windows.Forms.DataGridViewTextBoxColumn BlockMediaTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Group;
        private System.Windows.Forms.DataGridViewTextBoxColumn Priority;
        private System.Windows.Forms.DataGridViewTextBoxColumn actionGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn momentGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn BeginExecuteTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn AheadExecution;
        private System.Windows.Forms.DataGridViewTextBoxColumn ExecuteElementTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IsSecondsOffset;
        private System.Windows.Forms.DataGridViewTextBoxColumn CmdStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn OffsetValue;
    }
}
