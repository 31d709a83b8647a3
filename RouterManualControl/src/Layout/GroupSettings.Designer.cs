namespace RouterManualControl.Layout
{
    partial class GroupSettings
    {
        /// <summary>
        /// Контейнер компонентов формы
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освобождение используемых ресурсов
        /// </summary>
        /// <param name="disposing">Освобождать ли управляемые ресурсы</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Инициализация элементов управления формы
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupSettings));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.IndicatorsDataGridView = new System.Windows.Forms.DataGridView();
            this.IndicatorName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PinName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Indicator = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IndicatorContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddIndicatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditIndicatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveIndicatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.CmnIndicatorViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.AddIndicatorButton = new System.Windows.Forms.ToolStripButton();
            this.EditIndicatorButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveIndicatorButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.IndicatorsLayoutView = new System.Windows.Forms.ToolStripButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ButtonDesignGroupBox = new System.Windows.Forms.GroupBox();
            this.PreviewTestButton = new System.Windows.Forms.Button();
            this.ButtonsDataGridView = new System.Windows.Forms.DataGridView();
            this.BtnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CommutationType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CommutationName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ButtonViewCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ButtonsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddBtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditBtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveBtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.CmnBtnViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.AddBtnToGroupButton = new System.Windows.Forms.ToolStripButton();
            this.EditBtnOnGroupButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveBtnFromGroupButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ButtonsLayoutView = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.GroupNameTextBox = new System.Windows.Forms.TextBox();
            this.SaveButton = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IndicatorsDataGridView)).BeginInit();
            this.IndicatorContextMenuStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.ButtonDesignGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ButtonsDataGridView)).BeginInit();
            this.ButtonsContextMenuStrip.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.IndicatorsDataGridView);
            this.groupBox1.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // IndicatorsDataGridView
            // 
            this.IndicatorsDataGridView.AllowDrop = true;
            this.IndicatorsDataGridView.AllowUserToAddRows = false;
            this.IndicatorsDataGridView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.IndicatorsDataGridView, "IndicatorsDataGridView");
            this.IndicatorsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.IndicatorsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.IndicatorsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IndicatorName,
            this.PinName,
            this.Indicator});
            this.IndicatorsDataGridView.ContextMenuStrip = this.IndicatorContextMenuStrip;
            this.IndicatorsDataGridView.Name = "IndicatorsDataGridView";
            this.IndicatorsDataGridView.ReadOnly = true;
            this.IndicatorsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.IndicatorsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.IndicatorsDataGridView.SelectionChanged += new System.EventHandler(this.OnIndicatorsSelectionChanged);
            this.IndicatorsDataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnIndicatorDragDrop);
            this.IndicatorsDataGridView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnIndicatorDragEnter);
            this.IndicatorsDataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.OnIndicatorDragOver);
            this.IndicatorsDataGridView.DoubleClick += new System.EventHandler(this.OnIndicatorsDoubleClick);
            this.IndicatorsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnIndicatorsMouseDown);
            this.IndicatorsDataGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnIndicatorMouseMove);
            // 
            // IndicatorName
            // 
            this.IndicatorName.DataPropertyName = "Name";
            resources.ApplyResources(this.IndicatorName, "IndicatorName");
            this.IndicatorName.Name = "IndicatorName";
            this.IndicatorName.ReadOnly = true;
            // 
            // PinName
            // 
            this.PinName.DataPropertyName = "PinName";
            resources.ApplyResources(this.PinName, "PinName");
            this.PinName.Name = "PinName";
            this.PinName.ReadOnly = true;
            // 
            // Indicator
            // 
            this.Indicator.DataPropertyName = "Indicator";
            resources.ApplyResources(this.Indicator, "Indicator");
            this.Indicator.Name = "Indicator";
            this.Indicator.ReadOnly = true;
            // 
            // IndicatorContextMenuStrip
            // 
            this.IndicatorContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddIndicatorToolStripMenuItem,
            this.EditIndicatorToolStripMenuItem,
            this.RemoveIndicatorToolStripMenuItem,
            this.toolStripSeparator3,
            this.CmnIndicatorViewToolStripMenuItem});
            this.IndicatorContextMenuStrip.Name = "IndicatorContextMenuStrip";
            resources.ApplyResources(this.IndicatorContextMenuStrip, "IndicatorContextMenuStrip");
            // 
            // AddIndicatorToolStripMenuItem
            // 
            this.AddIndicatorToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.add_mp;
            this.AddIndicatorToolStripMenuItem.Name = "AddIndicatorToolStripMenuItem";
            resources.ApplyResources(this.AddIndicatorToolStripMenuItem, "AddIndicatorToolStripMenuItem");
            this.AddIndicatorToolStripMenuItem.Click += new System.EventHandler(this.AddIndicatorButton_Click);
            // 
            // EditIndicatorToolStripMenuItem
            // 
            resources.ApplyResources(this.EditIndicatorToolStripMenuItem, "EditIndicatorToolStripMenuItem");
            this.EditIndicatorToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            this.EditIndicatorToolStripMenuItem.Name = "EditIndicatorToolStripMenuItem";
            this.EditIndicatorToolStripMenuItem.Click += new System.EventHandler(this.EditIndicatorButton_Click);
            // 
            // RemoveIndicatorToolStripMenuItem
            // 
            resources.ApplyResources(this.RemoveIndicatorToolStripMenuItem, "RemoveIndicatorToolStripMenuItem");
            this.RemoveIndicatorToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            this.RemoveIndicatorToolStripMenuItem.Name = "RemoveIndicatorToolStripMenuItem";
            this.RemoveIndicatorToolStripMenuItem.Click += new System.EventHandler(this.RemoveIndicatorButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // CmnIndicatorViewToolStripMenuItem
            // 
            this.CmnIndicatorViewToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.view_edit;
            this.CmnIndicatorViewToolStripMenuItem.Name = "CmnIndicatorViewToolStripMenuItem";
            resources.ApplyResources(this.CmnIndicatorViewToolStripMenuItem, "CmnIndicatorViewToolStripMenuItem");
            this.CmnIndicatorViewToolStripMenuItem.Click += new System.EventHandler(this.IndicatorsLayoutView_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddIndicatorButton,
            this.EditIndicatorButton,
            this.RemoveIndicatorButton,
            this.toolStripSeparator1,
            this.IndicatorsLayoutView});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // AddIndicatorButton
            // 
            this.AddIndicatorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddIndicatorButton.Image = global::RouterManualControl.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddIndicatorButton, "AddIndicatorButton");
            this.AddIndicatorButton.Name = "AddIndicatorButton";
            this.AddIndicatorButton.Click += new System.EventHandler(this.AddIndicatorButton_Click);
            // 
            // EditIndicatorButton
            // 
            this.EditIndicatorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditIndicatorButton.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditIndicatorButton, "EditIndicatorButton");
            this.EditIndicatorButton.Name = "EditIndicatorButton";
            this.EditIndicatorButton.Click += new System.EventHandler(this.EditIndicatorButton_Click);
            // 
            // RemoveIndicatorButton
            // 
            this.RemoveIndicatorButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.RemoveIndicatorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveIndicatorButton.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveIndicatorButton, "RemoveIndicatorButton");
            this.RemoveIndicatorButton.Name = "RemoveIndicatorButton";
            this.RemoveIndicatorButton.Click += new System.EventHandler(this.RemoveIndicatorButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // IndicatorsLayoutView
            // 
            this.IndicatorsLayoutView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.IndicatorsLayoutView.Image = global::RouterManualControl.Properties.Resources.view_edit;
            resources.ApplyResources(this.IndicatorsLayoutView, "IndicatorsLayoutView");
            this.IndicatorsLayoutView.Name = "IndicatorsLayoutView";
            this.IndicatorsLayoutView.Click += new System.EventHandler(this.IndicatorsLayoutView_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ButtonDesignGroupBox);
            this.groupBox2.Controls.Add(this.ButtonsDataGridView);
            this.groupBox2.Controls.Add(this.toolStrip2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // ButtonDesignGroupBox
            // 
            resources.ApplyResources(this.ButtonDesignGroupBox, "ButtonDesignGroupBox");
            this.ButtonDesignGroupBox.Controls.Add(this.PreviewTestButton);
            this.ButtonDesignGroupBox.Name = "ButtonDesignGroupBox";
            this.ButtonDesignGroupBox.TabStop = false;
            // 
            // PreviewTestButton
            // 
            resources.ApplyResources(this.PreviewTestButton, "PreviewTestButton");
            this.PreviewTestButton.Name = "PreviewTestButton";
            this.PreviewTestButton.UseVisualStyleBackColor = true;
            // 
            // ButtonsDataGridView
            // 
            this.ButtonsDataGridView.AllowDrop = true;
            this.ButtonsDataGridView.AllowUserToAddRows = false;
            this.ButtonsDataGridView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.ButtonsDataGridView, "ButtonsDataGridView");
            this.ButtonsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ButtonsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ButtonsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.BtnName,
            this.CommutationType,
            this.CommutationName,
            this.ButtonViewCol});
            this.ButtonsDataGridView.ContextMenuStrip = this.ButtonsContextMenuStrip;
            this.ButtonsDataGridView.Name = "ButtonsDataGridView";
            this.ButtonsDataGridView.ReadOnly = true;
            this.ButtonsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.ButtonsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ButtonsDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.OnButtonsCellFormatting);
            this.ButtonsDataGridView.SelectionChanged += new System.EventHandler(this.OnButtonsGridSelectionChanged);
            this.ButtonsDataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnButtonsDragDrop);
            this.ButtonsDataGridView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnButtonsDragEnter);
            this.ButtonsDataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.OnButtonsDragOver);
            this.ButtonsDataGridView.DoubleClick += new System.EventHandler(this.OnButtonsDoubleClick);
            this.ButtonsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnButtonsMouseDown);
            this.ButtonsDataGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnButtonsMouseMove);
            // 
            // BtnName
            // 
            this.BtnName.DataPropertyName = "Name";
            resources.ApplyResources(this.BtnName, "BtnName");
            this.BtnName.Name = "BtnName";
            this.BtnName.ReadOnly = true;
            // 
            // CommutationType
            // 
            this.CommutationType.DataPropertyName = "CommutationType";
            resources.ApplyResources(this.CommutationType, "CommutationType");
            this.CommutationType.Name = "CommutationType";
            this.CommutationType.ReadOnly = true;
            // 
            // CommutationName
            // 
            this.CommutationName.DataPropertyName = "CommutationName";
            resources.ApplyResources(this.CommutationName, "CommutationName");
            this.CommutationName.Name = "CommutationName";
            this.CommutationName.ReadOnly = true;
            // 
            // ButtonViewCol
            // 
            this.ButtonViewCol.DataPropertyName = "Button";
            resources.ApplyResources(this.ButtonViewCol, "ButtonViewCol");
            this.ButtonViewCol.Name = "ButtonViewCol";
            this.ButtonViewCol.ReadOnly = true;
            // 
            // ButtonsContextMenuStrip
            // 
            this.ButtonsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddBtnToolStripMenuItem,
            this.EditBtnToolStripMenuItem,
            this.RemoveBtnToolStripMenuItem,
            this.toolStripSeparator4,
            this.CmnBtnViewToolStripMenuItem});
            this.ButtonsContextMenuStrip.Name = "ButtonsContextMenuStrip";
            resources.ApplyResources(this.ButtonsContextMenuStrip, "ButtonsContextMenuStrip");
            // 
            // AddBtnToolStripMenuItem
            // 
            this.AddBtnToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.add_mp;
            this.AddBtnToolStripMenuItem.Name = "AddBtnToolStripMenuItem";
            resources.ApplyResources(this.AddBtnToolStripMenuItem, "AddBtnToolStripMenuItem");
            this.AddBtnToolStripMenuItem.Click += new System.EventHandler(this.AddBtnToGroupButton_Click);
            // 
            // EditBtnToolStripMenuItem
            // 
            resources.ApplyResources(this.EditBtnToolStripMenuItem, "EditBtnToolStripMenuItem");
            this.EditBtnToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            this.EditBtnToolStripMenuItem.Name = "EditBtnToolStripMenuItem";
            this.EditBtnToolStripMenuItem.Click += new System.EventHandler(this.EditBtnOnGroupButton_Click);
            // 
            // RemoveBtnToolStripMenuItem
            // 
            resources.ApplyResources(this.RemoveBtnToolStripMenuItem, "RemoveBtnToolStripMenuItem");
            this.RemoveBtnToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            this.RemoveBtnToolStripMenuItem.Name = "RemoveBtnToolStripMenuItem";
            this.RemoveBtnToolStripMenuItem.Click += new System.EventHandler(this.RemoveBtnFromGroupButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // CmnBtnViewToolStripMenuItem
            // 
            this.CmnBtnViewToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.view_edit;
            this.CmnBtnViewToolStripMenuItem.Name = "CmnBtnViewToolStripMenuItem";
            resources.ApplyResources(this.CmnBtnViewToolStripMenuItem, "CmnBtnViewToolStripMenuItem");
            this.CmnBtnViewToolStripMenuItem.Click += new System.EventHandler(this.ButtonsLayoutView_Click);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddBtnToGroupButton,
            this.EditBtnOnGroupButton,
            this.RemoveBtnFromGroupButton,
            this.toolStripSeparator2,
            this.ButtonsLayoutView});
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.Name = "toolStrip2";
            // 
            // AddBtnToGroupButton
            // 
            this.AddBtnToGroupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddBtnToGroupButton.Image = global::RouterManualControl.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddBtnToGroupButton, "AddBtnToGroupButton");
            this.AddBtnToGroupButton.Name = "AddBtnToGroupButton";
            this.AddBtnToGroupButton.Click += new System.EventHandler(this.AddBtnToGroupButton_Click);
            // 
            // EditBtnOnGroupButton
            // 
            this.EditBtnOnGroupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditBtnOnGroupButton.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditBtnOnGroupButton, "EditBtnOnGroupButton");
            this.EditBtnOnGroupButton.Name = "EditBtnOnGroupButton";
            this.EditBtnOnGroupButton.Click += new System.EventHandler(this.EditBtnOnGroupButton_Click);
            // 
            // RemoveBtnFromGroupButton
            // 
            this.RemoveBtnFromGroupButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.RemoveBtnFromGroupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveBtnFromGroupButton.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveBtnFromGroupButton, "RemoveBtnFromGroupButton");
            this.RemoveBtnFromGroupButton.Name = "RemoveBtnFromGroupButton";
            this.RemoveBtnFromGroupButton.Click += new System.EventHandler(this.RemoveBtnFromGroupButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // ButtonsLayoutView
            // 
            this.ButtonsLayoutView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ButtonsLayoutView.Image = global::RouterManualControl.Properties.Resources.view_edit;
            resources.ApplyResources(this.ButtonsLayoutView, "ButtonsLayoutView");
            this.ButtonsLayoutView.Name = "ButtonsLayoutView";
            this.ButtonsLayoutView.Click += new System.EventHandler(this.ButtonsLayoutView_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // GroupNameTextBox
            // 
            resources.ApplyResources(this.GroupNameTextBox, "GroupNameTextBox");
            this.GroupNameTextBox.Name = "GroupNameTextBox";
            // 
            // SaveButton
            // 
            resources.ApplyResources(this.SaveButton, "SaveButton");
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // GroupSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.GroupNameTextBox);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IndicatorsDataGridView)).EndInit();
            this.IndicatorContextMenuStrip.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ButtonDesignGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ButtonsDataGridView)).EndInit();
            this.ButtonsContextMenuStrip.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox GroupNameTextBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button SaveButton;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton AddIndicatorButton;
        private System.Windows.Forms.ToolStripButton EditIndicatorButton;
        private System.Windows.Forms.ToolStripButton RemoveIndicatorButton;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton AddBtnToGroupButton;
        private System.Windows.Forms.ToolStripButton EditBtnOnGroupButton;
        private System.Windows.Forms.ToolStripButton RemoveBtnFromGroupButton;
        private System.Windows.Forms.DataGridView IndicatorsDataGridView;
        private System.Windows.Forms.DataGridView ButtonsDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn BtnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn CommutationType;
        private System.Windows.Forms.DataGridViewTextBoxColumn CommutationName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ButtonViewCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn IndicatorName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PinName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Indicator;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton ButtonsLayoutView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton IndicatorsLayoutView;
        private System.Windows.Forms.ContextMenuStrip IndicatorContextMenuStrip;
        private System.Windows.Forms.ContextMenuStrip ButtonsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem AddIndicatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditIndicatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RemoveIndicatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem CmnIndicatorViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AddBtnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditBtnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RemoveBtnToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem CmnBtnViewToolStripMenuItem;
        private System.Windows.Forms.GroupBox ButtonDesignGroupBox;
        private System.Windows.Forms.Button PreviewTestButton;
    }
}
