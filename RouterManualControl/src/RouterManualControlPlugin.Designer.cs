namespace RouterManualControl
{
    partial class RouterManualControlPlugin
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RouterManualControlPlugin));
            this.CommutationMatrixSplitContainer = new System.Windows.Forms.SplitContainer();
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.leftPanelLabel = new System.Windows.Forms.Label();
            this.MatrixGridViewLeft = new RouterManualControl.Controls.DataGridViewEx();
            this.leftCol1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.pflLeftColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.leftCol4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.leftCol5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LeftGridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SetPflLeftMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.ShowInputsListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RightPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rightPanelLabel = new System.Windows.Forms.Label();
            this.MatrixGridViewRight = new RouterManualControl.Controls.DataGridViewEx();
            this.RightCol1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.pflRightCol = new System.Windows.Forms.DataGridViewImageColumn();
            this.RightCol3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.RightCol9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RightCol4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RightCol5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RightGridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ClearSelectedInputMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ResetCommutationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CommutateWithInputMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.SetPflRightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SetPinProtectedRightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.CommutationButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.SelectSettingsToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.MatrixConfigutarionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PresetsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MacrosMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LayoutToolStripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.UserInterfaceToolStripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StatusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.SelectPresetToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.SetMacrosToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.StatusBarStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.MatrixToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.TimerUIUpdate = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.CommutationMatrixSplitContainer)).BeginInit();
            this.CommutationMatrixSplitContainer.Panel1.SuspendLayout();
            this.CommutationMatrixSplitContainer.Panel2.SuspendLayout();
            this.CommutationMatrixSplitContainer.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MatrixGridViewLeft)).BeginInit();
            this.LeftGridContextMenu.SuspendLayout();
            this.RightPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MatrixGridViewRight)).BeginInit();
            this.RightGridContextMenu.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.StatusBarStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // CommutationMatrixSplitContainer
            // 
            resources.ApplyResources(this.CommutationMatrixSplitContainer, "CommutationMatrixSplitContainer");
            this.CommutationMatrixSplitContainer.Name = "CommutationMatrixSplitContainer";
            // 
            // CommutationMatrixSplitContainer.Panel1
            // 
            resources.ApplyResources(this.CommutationMatrixSplitContainer.Panel1, "CommutationMatrixSplitContainer.Panel1");
            this.CommutationMatrixSplitContainer.Panel1.Controls.Add(this.LeftPanel);
            // 
            // CommutationMatrixSplitContainer.Panel2
            // 
            resources.ApplyResources(this.CommutationMatrixSplitContainer.Panel2, "CommutationMatrixSplitContainer.Panel2");
            this.CommutationMatrixSplitContainer.Panel2.Controls.Add(this.RightPanel);
            // 
            // LeftPanel
            // 
            resources.ApplyResources(this.LeftPanel, "LeftPanel");
            this.LeftPanel.Controls.Add(this.panel1);
            this.LeftPanel.Controls.Add(this.MatrixGridViewLeft);
            this.LeftPanel.Name = "LeftPanel";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.SteelBlue;
            this.panel1.Controls.Add(this.leftPanelLabel);
            this.panel1.ForeColor = System.Drawing.Color.White;
            this.panel1.Name = "panel1";
            // 
            // leftPanelLabel
            // 
            resources.ApplyResources(this.leftPanelLabel, "leftPanelLabel");
            this.leftPanelLabel.Name = "leftPanelLabel";
            // 
            // MatrixGridViewLeft
            // 
            resources.ApplyResources(this.MatrixGridViewLeft, "MatrixGridViewLeft");
            this.MatrixGridViewLeft.AllowDrop = true;
            this.MatrixGridViewLeft.AllowUserToAddRows = false;
            this.MatrixGridViewLeft.AllowUserToDeleteRows = false;
            this.MatrixGridViewLeft.AllowUserToOrderColumns = true;
            this.MatrixGridViewLeft.AllowUserToResizeRows = false;
            this.MatrixGridViewLeft.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.leftCol1,
            this.pflLeftColumn,
            this.leftCol4,
            this.leftCol5});
            this.MatrixGridViewLeft.ContextMenuStrip = this.LeftGridContextMenu;
            this.MatrixGridViewLeft.MultiSelect = false;
            this.MatrixGridViewLeft.Name = "MatrixGridViewLeft";
            this.MatrixGridViewLeft.RowHeadersVisible = false;
            this.MatrixGridViewLeft.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.MatrixGridViewLeft.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.MatrixGridViewLeft.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnLeftGridCellClick);
            this.MatrixGridViewLeft.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.OnLeftGridCellFormatting);
            this.MatrixGridViewLeft.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnLeftGridDragEnter);
            this.MatrixGridViewLeft.DragOver += new System.Windows.Forms.DragEventHandler(this.OnLeftGridDragOver);
            this.MatrixGridViewLeft.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnLeftGridKeyDown);
            this.MatrixGridViewLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnLeftGridMouseDown);
            this.MatrixGridViewLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnLeftGridMouseMove);
            // 
            // leftCol1
            // 
            this.leftCol1.DataPropertyName = "SignalStateImage";
            this.leftCol1.FillWeight = 15F;
            resources.ApplyResources(this.leftCol1, "leftCol1");
            this.leftCol1.Name = "leftCol1";
            this.leftCol1.ReadOnly = true;
            this.leftCol1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // pflLeftColumn
            // 
            this.pflLeftColumn.DataPropertyName = "PflStateImage";
            this.pflLeftColumn.FillWeight = 15F;
            resources.ApplyResources(this.pflLeftColumn, "pflLeftColumn");
            this.pflLeftColumn.Name = "pflLeftColumn";
            this.pflLeftColumn.ReadOnly = true;
            this.pflLeftColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // leftCol4
            // 
            this.leftCol4.DataPropertyName = "UserName";
            this.leftCol4.FillWeight = 87.42876F;
            resources.ApplyResources(this.leftCol4, "leftCol4");
            this.leftCol4.Name = "leftCol4";
            this.leftCol4.ReadOnly = true;
            // 
            // leftCol5
            // 
            this.leftCol5.DataPropertyName = "OutputNameList";
            this.leftCol5.FillWeight = 87.42876F;
            resources.ApplyResources(this.leftCol5, "leftCol5");
            this.leftCol5.Name = "leftCol5";
            this.leftCol5.ReadOnly = true;
            // 
            // LeftGridContextMenu
            // 
            resources.ApplyResources(this.LeftGridContextMenu, "LeftGridContextMenu");
            this.LeftGridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SetPflLeftMenuItem,
            this.toolStripSeparator6,
            this.ShowInputsListMenuItem});
            this.LeftGridContextMenu.Name = "LeftGridContextMenu";
            // 
            // SetPflLeftMenuItem
            // 
            resources.ApplyResources(this.SetPflLeftMenuItem, "SetPflLeftMenuItem");
            this.SetPflLeftMenuItem.Name = "SetPflLeftMenuItem";
            this.SetPflLeftMenuItem.Click += new System.EventHandler(this.SetPflLeftMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // ShowInputsListMenuItem
            // 
            resources.ApplyResources(this.ShowInputsListMenuItem, "ShowInputsListMenuItem");
            this.ShowInputsListMenuItem.Name = "ShowInputsListMenuItem";
            this.ShowInputsListMenuItem.Click += new System.EventHandler(this.ShowInputsListMenuItem_Click);
            // 
            // RightPanel
            // 
            resources.ApplyResources(this.RightPanel, "RightPanel");
            this.RightPanel.Controls.Add(this.panel2);
            this.RightPanel.Controls.Add(this.MatrixGridViewRight);
            this.RightPanel.Name = "RightPanel";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.SteelBlue;
            this.panel2.Controls.Add(this.rightPanelLabel);
            this.panel2.ForeColor = System.Drawing.Color.White;
            this.panel2.Name = "panel2";
            // 
            // rightPanelLabel
            // 
            resources.ApplyResources(this.rightPanelLabel, "rightPanelLabel");
            this.rightPanelLabel.Name = "rightPanelLabel";
            // 
            // MatrixGridViewRight
            // 
            resources.ApplyResources(this.MatrixGridViewRight, "MatrixGridViewRight");
            this.MatrixGridViewRight.AllowDrop = true;
            this.MatrixGridViewRight.AllowUserToAddRows = false;
            this.MatrixGridViewRight.AllowUserToDeleteRows = false;
            this.MatrixGridViewRight.AllowUserToOrderColumns = true;
            this.MatrixGridViewRight.AllowUserToResizeRows = false;
            this.MatrixGridViewRight.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RightCol1,
            this.pflRightCol,
            this.RightCol3,
            this.RightCol9,
            this.RightCol4,
            this.RightCol5});
            this.MatrixGridViewRight.ContextMenuStrip = this.RightGridContextMenu;
            this.MatrixGridViewRight.Name = "MatrixGridViewRight";
            this.MatrixGridViewRight.RowHeadersVisible = false;
            this.MatrixGridViewRight.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.MatrixGridViewRight.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.MatrixGridViewRight.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnRightGridCellClick);
            this.MatrixGridViewRight.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.OnRightGridCellFormatting);
            this.MatrixGridViewRight.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnRightGridDragDrop);
            this.MatrixGridViewRight.DragOver += new System.Windows.Forms.DragEventHandler(this.OnRightGridDragOver);
            this.MatrixGridViewRight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnRightGridKeyDown);
            this.MatrixGridViewRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnRightGridMouseDown);
            // 
            // RightCol1
            // 
            this.RightCol1.DataPropertyName = "SignalStateImage";
            this.RightCol1.FillWeight = 15F;
            resources.ApplyResources(this.RightCol1, "RightCol1");
            this.RightCol1.Name = "RightCol1";
            this.RightCol1.ReadOnly = true;
            this.RightCol1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // pflRightCol
            // 
            this.pflRightCol.DataPropertyName = "PflStateImage";
            this.pflRightCol.FillWeight = 15F;
            resources.ApplyResources(this.pflRightCol, "pflRightCol");
            this.pflRightCol.Name = "pflRightCol";
            this.pflRightCol.ReadOnly = true;
            this.pflRightCol.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // RightCol3
            // 
            this.RightCol3.DataPropertyName = "PinProtectedStateImage";
            this.RightCol3.FillWeight = 15F;
            resources.ApplyResources(this.RightCol3, "RightCol3");
            this.RightCol3.Name = "RightCol3";
            this.RightCol3.ReadOnly = true;
            this.RightCol3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // RightCol9
            // 
            this.RightCol9.DataPropertyName = "CommunicatePin";
            resources.ApplyResources(this.RightCol9, "RightCol9");
            this.RightCol9.Name = "RightCol9";
            this.RightCol9.ReadOnly = true;
            // 
            // RightCol4
            // 
            this.RightCol4.DataPropertyName = "MatrixMix";
            this.RightCol4.FillWeight = 87.42876F;
            resources.ApplyResources(this.RightCol4, "RightCol4");
            this.RightCol4.Name = "RightCol4";
            this.RightCol4.ReadOnly = true;
            // 
            // RightCol5
            // 
            this.RightCol5.DataPropertyName = "UserName";
            this.RightCol5.FillWeight = 87.42876F;
            resources.ApplyResources(this.RightCol5, "RightCol5");
            this.RightCol5.Name = "RightCol5";
            this.RightCol5.ReadOnly = true;
            // 
            // RightGridContextMenu
            // 
            resources.ApplyResources(this.RightGridContextMenu, "RightGridContextMenu");
            this.RightGridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ClearSelectedInputMenuItem,
            this.ResetCommutationMenuItem,
            this.CommutateWithInputMenuItem,
            this.toolStripSeparator5,
            this.SetPflRightMenuItem,
            this.SetPinProtectedRightMenuItem});
            this.RightGridContextMenu.Name = "LeftGridContextMenu";
            // 
            // ClearSelectedInputMenuItem
            // 
            resources.ApplyResources(this.ClearSelectedInputMenuItem, "ClearSelectedInputMenuItem");
            this.ClearSelectedInputMenuItem.Name = "ClearSelectedInputMenuItem";
            this.ClearSelectedInputMenuItem.Click += new System.EventHandler(this.ClearSelectedInputMenuItem_Click);
            // 
            // ResetCommutationMenuItem
            // 
            resources.ApplyResources(this.ResetCommutationMenuItem, "ResetCommutationMenuItem");
            this.ResetCommutationMenuItem.Name = "ResetCommutationMenuItem";
            this.ResetCommutationMenuItem.Click += new System.EventHandler(this.ResetCommutationMenuItem_Click);
            // 
            // CommutateWithInputMenuItem
            // 
            resources.ApplyResources(this.CommutateWithInputMenuItem, "CommutateWithInputMenuItem");
            this.CommutateWithInputMenuItem.Name = "CommutateWithInputMenuItem";
            this.CommutateWithInputMenuItem.Click += new System.EventHandler(this.CommutateWithInputMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // SetPflRightMenuItem
            // 
            resources.ApplyResources(this.SetPflRightMenuItem, "SetPflRightMenuItem");
            this.SetPflRightMenuItem.Name = "SetPflRightMenuItem";
            this.SetPflRightMenuItem.Click += new System.EventHandler(this.SetPflRightMenuItem_Click);
            // 
            // SetPinProtectedRightMenuItem
            // 
            resources.ApplyResources(this.SetPinProtectedRightMenuItem, "SetPinProtectedRightMenuItem");
            this.SetPinProtectedRightMenuItem.Name = "SetPinProtectedRightMenuItem";
            this.SetPinProtectedRightMenuItem.Click += new System.EventHandler(this.SetPinProtectedRightMenuItem_Click);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CommutationButton,
            this.toolStripSeparator2,
            this.SelectSettingsToolStripButton,
            this.toolStripSeparator1,
            this.SelectPresetToolStripButton,
            this.toolStripSeparator3,
            this.SetMacrosToolStripButton,
            this.toolStripSeparator4});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // CommutationButton
            // 
            resources.ApplyResources(this.CommutationButton, "CommutationButton");
            this.CommutationButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.CommutationButton.Name = "CommutationButton";
            this.CommutationButton.Click += new System.EventHandler(this.CommutationButton_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // SelectSettingsToolStripButton
            // 
            resources.ApplyResources(this.SelectSettingsToolStripButton, "SelectSettingsToolStripButton");
            this.SelectSettingsToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.SelectSettingsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.SelectSettingsToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MatrixConfigutarionMenuItem,
            this.PresetsMenuItem,
            this.MacrosMenuItem,
            this.LayoutToolStripItem,
            this.toolStripSeparator7,
            this.UserInterfaceToolStripItem,
            this.ToolBarToolStripMenuItem});
            this.SelectSettingsToolStripButton.Name = "SelectSettingsToolStripButton";
            this.SelectSettingsToolStripButton.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            // 
            // MatrixConfigutarionMenuItem
            // 
            resources.ApplyResources(this.MatrixConfigutarionMenuItem, "MatrixConfigutarionMenuItem");
            this.MatrixConfigutarionMenuItem.Name = "MatrixConfigutarionMenuItem";
            this.MatrixConfigutarionMenuItem.Click += new System.EventHandler(this.MatrixConfigutarionMenuItem_Click);
            // 
            // PresetsMenuItem
            // 
            resources.ApplyResources(this.PresetsMenuItem, "PresetsMenuItem");
            this.PresetsMenuItem.Name = "PresetsMenuItem";
            this.PresetsMenuItem.Click += new System.EventHandler(this.PresetsMenuItem_Click);
            // 
            // MacrosMenuItem
            // 
            resources.ApplyResources(this.MacrosMenuItem, "MacrosMenuItem");
            this.MacrosMenuItem.Name = "MacrosMenuItem";
            this.MacrosMenuItem.Click += new System.EventHandler(this.MasrosesMenuItem_Click);
            // 
            // LayoutToolStripItem
            // 
            resources.ApplyResources(this.LayoutToolStripItem, "LayoutToolStripItem");
            this.LayoutToolStripItem.Name = "LayoutToolStripItem";
            this.LayoutToolStripItem.Click += new System.EventHandler(this.LayoutToolStripItem_Click);
            // 
            // toolStripSeparator7
            // 
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // UserInterfaceToolStripItem
            // 
            resources.ApplyResources(this.UserInterfaceToolStripItem, "UserInterfaceToolStripItem");
            this.UserInterfaceToolStripItem.Name = "UserInterfaceToolStripItem";
            this.UserInterfaceToolStripItem.Click += new System.EventHandler(this.UserInterfaceToolStripItem_Click);
            // 
            // ToolBarToolStripMenuItem
            // 
            resources.ApplyResources(this.ToolBarToolStripMenuItem, "ToolBarToolStripMenuItem");
            this.ToolBarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusBarToolStripMenuItem});
            this.ToolBarToolStripMenuItem.Name = "ToolBarToolStripMenuItem";
            // 
            // StatusBarToolStripMenuItem
            // 
            resources.ApplyResources(this.StatusBarToolStripMenuItem, "StatusBarToolStripMenuItem");
            this.StatusBarToolStripMenuItem.Checked = true;
            this.StatusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.StatusBarToolStripMenuItem.Name = "StatusBarToolStripMenuItem";
            this.StatusBarToolStripMenuItem.Click += new System.EventHandler(this.StatusBarToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // SelectPresetToolStripButton
            // 
            resources.ApplyResources(this.SelectPresetToolStripButton, "SelectPresetToolStripButton");
            this.SelectPresetToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.SelectPresetToolStripButton.Name = "SelectPresetToolStripButton";
            this.SelectPresetToolStripButton.Click += new System.EventHandler(this.SelectPresetToolStripButton_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // SetMacrosToolStripButton
            // 
            resources.ApplyResources(this.SetMacrosToolStripButton, "SetMacrosToolStripButton");
            this.SetMacrosToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.SetMacrosToolStripButton.Name = "SetMacrosToolStripButton";
            this.SetMacrosToolStripButton.Click += new System.EventHandler(this.SetMacrosToolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // StatusBarStrip
            // 
            resources.ApplyResources(this.StatusBarStrip, "StatusBarStrip");
            this.StatusBarStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.MatrixToolStripStatusLabel});
            this.StatusBarStrip.Name = "StatusBarStrip";
            // 
            // toolStripStatusLabel1
            // 
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // MatrixToolStripStatusLabel
            // 
            resources.ApplyResources(this.MatrixToolStripStatusLabel, "MatrixToolStripStatusLabel");
            this.MatrixToolStripStatusLabel.BackColor = System.Drawing.Color.Red;
            this.MatrixToolStripStatusLabel.ForeColor = System.Drawing.Color.White;
            this.MatrixToolStripStatusLabel.Name = "MatrixToolStripStatusLabel";
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewImageColumn1.DataPropertyName = "SignalStateImage";
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // TimerUIUpdate
            // 
            this.TimerUIUpdate.Enabled = true;
            this.TimerUIUpdate.Interval = 500;
            this.TimerUIUpdate.Tick += new System.EventHandler(this.OnTimerUIUpdate);
            // 
            // RouterManualControlPlugin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CommutationMatrixSplitContainer);
            this.Controls.Add(this.StatusBarStrip);
            this.Controls.Add(this.toolStrip1);
            this.Name = "RouterManualControlPlugin";
            this.CommutationMatrixSplitContainer.Panel1.ResumeLayout(false);
            this.CommutationMatrixSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CommutationMatrixSplitContainer)).EndInit();
            this.CommutationMatrixSplitContainer.ResumeLayout(false);
            this.LeftPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MatrixGridViewLeft)).EndInit();
            this.LeftGridContextMenu.ResumeLayout(false);
            this.RightPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MatrixGridViewRight)).EndInit();
            this.RightGridContextMenu.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.StatusBarStrip.ResumeLayout(false);
            this.StatusBarStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private RouterManualControl.Controls.DataGridViewEx MatrixGridViewRight;
        private RouterManualControl.Controls.DataGridViewEx MatrixGridViewLeft;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton CommutationButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.StatusStrip StatusBarStrip;
        private System.Windows.Forms.ToolStripDropDownButton SelectSettingsToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem LayoutToolStripItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripStatusLabel MatrixToolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripMenuItem PresetsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MacrosMenuItem;
        private System.Windows.Forms.ToolStripButton SelectPresetToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton SetMacrosToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.ToolStripMenuItem MatrixConfigutarionMenuItem;
        private System.Windows.Forms.SplitContainer CommutationMatrixSplitContainer;
        private System.Windows.Forms.ContextMenuStrip RightGridContextMenu;
        private System.Windows.Forms.ToolStripMenuItem ResetCommutationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ClearSelectedInputMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CommutateWithInputMenuItem;
        private System.Windows.Forms.Timer TimerUIUpdate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem SetPflRightMenuItem;
        private System.Windows.Forms.ContextMenuStrip LeftGridContextMenu;
        private System.Windows.Forms.ToolStripMenuItem SetPflLeftMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem ShowInputsListMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem ToolBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem StatusBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SetPinProtectedRightMenuItem;
        private System.Windows.Forms.ToolStripMenuItem UserInterfaceToolStripItem;
        private System.Windows.Forms.Panel LeftPanel;
        private System.Windows.Forms.Panel RightPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label leftPanelLabel;
        private System.Windows.Forms.Label rightPanelLabel;
        private System.Windows.Forms.DataGridViewImageColumn leftCol1;
        private System.Windows.Forms.DataGridViewImageColumn pflLeftColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn leftCol4;
        private System.Windows.Forms.DataGridViewTextBoxColumn leftCol5;
        private System.Windows.Forms.DataGridViewImageColumn RightCol1;
        private System.Windows.Forms.DataGridViewImageColumn pflRightCol;
        private System.Windows.Forms.DataGridViewImageColumn RightCol3;
        private System.Windows.Forms.DataGridViewTextBoxColumn RightCol9;
        private System.Windows.Forms.DataGridViewTextBoxColumn RightCol4;
        private System.Windows.Forms.DataGridViewTextBoxColumn RightCol5;
    }
}
