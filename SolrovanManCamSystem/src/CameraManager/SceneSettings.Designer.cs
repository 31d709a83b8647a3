namespace Solrovan.ManCamSystem.CameraManager
{
    partial class SceneSettings
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SceneSettings));
            this.ChangeViewEdit = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SwitchToCmnViewEdit1 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.SwitchWithCmnViewCheckBox = new System.Windows.Forms.CheckBox();
            this.ChangeToActiveMicEdit = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.MinHoldCmnViewEdit = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.SwitchToCmnViewWithSeveralActiveMicEdit = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.DeviceLogic = new System.Windows.Forms.TabPage();
            this.SelectScheduleButton = new System.Windows.Forms.Button();
            this.PresetSchedule = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.DeviceMappingGridView = new System.Windows.Forms.DataGridView();
            this.UserDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HardDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Activity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CamsPreset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Priority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SourceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceMap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceMappingContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.PhysDeviceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ActivityMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PresetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PriorityMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.UseDeviceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CmnPlanViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LargePlanViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExternalViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ResetPlanViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PresetDescription = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.PresetName = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.LogicTab = new System.Windows.Forms.TabPage();
            this.MinHoldLargeViewCheckBox = new System.Windows.Forms.CheckBox();
            this.MinHoldCmnViewСheckBox = new System.Windows.Forms.CheckBox();
            this.SwitchToCmnViewWithSeveralActiveMicСheckBox = new System.Windows.Forms.CheckBox();
            this.SwitchToCmnView1СheckBox = new System.Windows.Forms.CheckBox();
            this.ChangeToActiveMicСheckBox = new System.Windows.Forms.CheckBox();
            this.ChangeViewСheckBox = new System.Windows.Forms.CheckBox();
            this.MinTimeLargeViewBtn = new System.Windows.Forms.Button();
            this.MinTimeCmnViewBtn = new System.Windows.Forms.Button();
            this.label27 = new System.Windows.Forms.Label();
            this.MinHoldLargeViewEdit = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.TitrationTab = new System.Windows.Forms.TabPage();
            this.TitrationSwitchCountEdit = new System.Windows.Forms.TextBox();
            this.TitrationActionEdit = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.TitrationViewToolStrip = new System.Windows.Forms.ToolStrip();
            this.AddTitrationToolStripBtn = new System.Windows.Forms.ToolStripButton();
            this.EditTitrationToolStripBtn = new System.Windows.Forms.ToolStripButton();
            this.RemoveTitrationToolStripBtn = new System.Windows.Forms.ToolStripButton();
            this.label26 = new System.Windows.Forms.Label();
            this.TitrationTextGridView = new System.Windows.Forms.DataGridView();
            this.TitrationContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddTitrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditTitrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveTitrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeviceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TitrationTitleText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TitrationItem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabControl1.SuspendLayout();
            this.DeviceLogic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DeviceMappingGridView)).BeginInit();
            this.DeviceMappingContextMenu.SuspendLayout();
            this.LogicTab.SuspendLayout();
            this.TitrationTab.SuspendLayout();
            this.TitrationViewToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TitrationTextGridView)).BeginInit();
            this.TitrationContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ChangeViewEdit
            // 
            resources.ApplyResources(this.ChangeViewEdit, "ChangeViewEdit");
            this.ChangeViewEdit.Name = "ChangeViewEdit";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SwitchToCmnViewEdit1
            // 
            resources.ApplyResources(this.SwitchToCmnViewEdit1, "SwitchToCmnViewEdit1");
            this.SwitchToCmnViewEdit1.Name = "SwitchToCmnViewEdit1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // SwitchWithCmnViewCheckBox
            // 
            resources.ApplyResources(this.SwitchWithCmnViewCheckBox, "SwitchWithCmnViewCheckBox");
            this.SwitchWithCmnViewCheckBox.Name = "SwitchWithCmnViewCheckBox";
            this.SwitchWithCmnViewCheckBox.UseVisualStyleBackColor = true;
            // 
            // ChangeToActiveMicEdit
            // 
            resources.ApplyResources(this.ChangeToActiveMicEdit, "ChangeToActiveMicEdit");
            this.ChangeToActiveMicEdit.Name = "ChangeToActiveMicEdit";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // ApplyBtn
            // 
            resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.UseVisualStyleBackColor = true;
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // MinHoldCmnViewEdit
            // 
            resources.ApplyResources(this.MinHoldCmnViewEdit, "MinHoldCmnViewEdit");
            this.MinHoldCmnViewEdit.Name = "MinHoldCmnViewEdit";
            this.MinHoldCmnViewEdit.ReadOnly = true;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // SwitchToCmnViewWithSeveralActiveMicEdit
            // 
            resources.ApplyResources(this.SwitchToCmnViewWithSeveralActiveMicEdit, "SwitchToCmnViewWithSeveralActiveMicEdit");
            this.SwitchToCmnViewWithSeveralActiveMicEdit.Name = "SwitchToCmnViewWithSeveralActiveMicEdit";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.DeviceLogic);
            this.tabControl1.Controls.Add(this.LogicTab);
            this.tabControl1.Controls.Add(this.TitrationTab);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // DeviceLogic
            // 
            this.DeviceLogic.Controls.Add(this.SelectScheduleButton);
            this.DeviceLogic.Controls.Add(this.PresetSchedule);
            this.DeviceLogic.Controls.Add(this.label5);
            this.DeviceLogic.Controls.Add(this.DeviceMappingGridView);
            this.DeviceLogic.Controls.Add(this.PresetDescription);
            this.DeviceLogic.Controls.Add(this.label25);
            this.DeviceLogic.Controls.Add(this.PresetName);
            this.DeviceLogic.Controls.Add(this.label23);
            resources.ApplyResources(this.DeviceLogic, "DeviceLogic");
            this.DeviceLogic.Name = "DeviceLogic";
            this.DeviceLogic.UseVisualStyleBackColor = true;
            // 
            // SelectScheduleButton
            // 
            resources.ApplyResources(this.SelectScheduleButton, "SelectScheduleButton");
            this.SelectScheduleButton.FlatAppearance.BorderSize = 0;
            this.SelectScheduleButton.Name = "SelectScheduleButton";
            this.SelectScheduleButton.UseVisualStyleBackColor = true;
            this.SelectScheduleButton.Click += new System.EventHandler(this.SelectScheduleButton_Click);
            // 
            // PresetSchedule
            // 
            resources.ApplyResources(this.PresetSchedule, "PresetSchedule");
            this.PresetSchedule.Name = "PresetSchedule";
            this.PresetSchedule.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // DeviceMappingGridView
            // 
            resources.ApplyResources(this.DeviceMappingGridView, "DeviceMappingGridView");
            this.DeviceMappingGridView.AllowUserToAddRows = false;
            this.DeviceMappingGridView.AllowUserToDeleteRows = false;
            this.DeviceMappingGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DeviceMappingGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DeviceMappingGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UserDevice,
            this.DeviceType,
            this.HardDevice,
            this.Activity,
            this.CamsPreset,
            this.Priority,
            this.SourceType,
            this.DeviceMap});
            this.DeviceMappingGridView.ContextMenuStrip = this.DeviceMappingContextMenu;
            this.DeviceMappingGridView.MultiSelect = false;
            this.DeviceMappingGridView.Name = "DeviceMappingGridView";
            this.DeviceMappingGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DeviceMappingGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseDown);
            // 
            // UserDevice
            // 
            this.UserDevice.DataPropertyName = "VirtualDeviceName";
            this.UserDevice.FillWeight = 122.8485F;
            resources.ApplyResources(this.UserDevice, "UserDevice");
            this.UserDevice.Name = "UserDevice";
            this.UserDevice.ReadOnly = true;
            // 
            // DeviceType
            // 
            this.DeviceType.DataPropertyName = "DeviceType";
            this.DeviceType.FillWeight = 96.66763F;
            resources.ApplyResources(this.DeviceType, "DeviceType");
            this.DeviceType.Name = "DeviceType";
            this.DeviceType.ReadOnly = true;
            this.DeviceType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DeviceType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // HardDevice
            // 
            this.HardDevice.DataPropertyName = "PhysDeviceName";
            this.HardDevice.FillWeight = 96.66763F;
            resources.ApplyResources(this.HardDevice, "HardDevice");
            this.HardDevice.Name = "HardDevice";
            this.HardDevice.ReadOnly = true;
            this.HardDevice.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.HardDevice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Activity
            // 
            this.Activity.DataPropertyName = "ActivityName";
            this.Activity.FillWeight = 96.66763F;
            resources.ApplyResources(this.Activity, "Activity");
            this.Activity.Name = "Activity";
            this.Activity.ReadOnly = true;
            this.Activity.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Activity.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CamsPreset
            // 
            this.CamsPreset.DataPropertyName = "CameraPresets";
            resources.ApplyResources(this.CamsPreset, "CamsPreset");
            this.CamsPreset.Name = "CamsPreset";
            this.CamsPreset.ReadOnly = true;
            // 
            // Priority
            // 
            this.Priority.DataPropertyName = "PriorityName";
            this.Priority.FillWeight = 96.66763F;
            resources.ApplyResources(this.Priority, "Priority");
            this.Priority.Name = "Priority";
            this.Priority.ReadOnly = true;
            this.Priority.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Priority.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SourceType
            // 
            this.SourceType.DataPropertyName = "SourceType";
            this.SourceType.FillWeight = 95.50993F;
            resources.ApplyResources(this.SourceType, "SourceType");
            this.SourceType.Name = "SourceType";
            this.SourceType.ReadOnly = true;
            this.SourceType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.SourceType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DeviceMap
            // 
            this.DeviceMap.DataPropertyName = "DeviceMap";
            resources.ApplyResources(this.DeviceMap, "DeviceMap");
            this.DeviceMap.Name = "DeviceMap";
            this.DeviceMap.ReadOnly = true;
            // 
            // DeviceMappingContextMenu
            // 
            this.DeviceMappingContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PhysDeviceMenuItem,
            this.ActivityMenuItem,
            this.PresetMenuItem,
            this.PriorityMenuItem,
            this.toolStripSeparator1,
            this.UseDeviceMenuItem});
            this.DeviceMappingContextMenu.Name = "DeviceMappingContextMenu";
            resources.ApplyResources(this.DeviceMappingContextMenu, "DeviceMappingContextMenu");
            // 
            // PhysDeviceMenuItem
            // 
            this.PhysDeviceMenuItem.Name = "PhysDeviceMenuItem";
            resources.ApplyResources(this.PhysDeviceMenuItem, "PhysDeviceMenuItem");
            this.PhysDeviceMenuItem.Click += new System.EventHandler(this.PhysDeviceMenuItem_Click);
            // 
            // ActivityMenuItem
            // 
            this.ActivityMenuItem.Name = "ActivityMenuItem";
            resources.ApplyResources(this.ActivityMenuItem, "ActivityMenuItem");
            this.ActivityMenuItem.Click += new System.EventHandler(this.ActivityMenuItem_Click);
            // 
            // PresetMenuItem
            // 
            this.PresetMenuItem.Name = "PresetMenuItem";
            resources.ApplyResources(this.PresetMenuItem, "PresetMenuItem");
            this.PresetMenuItem.Click += new System.EventHandler(this.PresetMenuItem_Click);
            // 
            // PriorityMenuItem
            // 
            this.PriorityMenuItem.Name = "PriorityMenuItem";
            resources.ApplyResources(this.PriorityMenuItem, "PriorityMenuItem");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // UseDeviceMenuItem
            // 
            this.UseDeviceMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CmnPlanViewToolStripMenuItem,
            this.LargePlanViewToolStripMenuItem,
            this.ExternalViewToolStripMenuItem,
            this.ResetPlanViewToolStripMenuItem});
            this.UseDeviceMenuItem.Name = "UseDeviceMenuItem";
            resources.ApplyResources(this.UseDeviceMenuItem, "UseDeviceMenuItem");
            // 
            // CmnPlanViewToolStripMenuItem
            // 
            this.CmnPlanViewToolStripMenuItem.Name = "CmnPlanViewToolStripMenuItem";
            resources.ApplyResources(this.CmnPlanViewToolStripMenuItem, "CmnPlanViewToolStripMenuItem");
            this.CmnPlanViewToolStripMenuItem.Click += new System.EventHandler(this.CmnPlanViewToolStripMenuItem_Click);
            // 
            // LargePlanViewToolStripMenuItem
            // 
            this.LargePlanViewToolStripMenuItem.Name = "LargePlanViewToolStripMenuItem";
            resources.ApplyResources(this.LargePlanViewToolStripMenuItem, "LargePlanViewToolStripMenuItem");
            this.LargePlanViewToolStripMenuItem.Click += new System.EventHandler(this.LargePlanViewToolStripMenuItem_Click);
            // 
            // ExternalViewToolStripMenuItem
            // 
            this.ExternalViewToolStripMenuItem.Name = "ExternalViewToolStripMenuItem";
            resources.ApplyResources(this.ExternalViewToolStripMenuItem, "ExternalViewToolStripMenuItem");
            this.ExternalViewToolStripMenuItem.Click += new System.EventHandler(this.ExternalViewToolStripMenuItem_Click);
            // 
            // ResetPlanViewToolStripMenuItem
            // 
            this.ResetPlanViewToolStripMenuItem.Name = "ResetPlanViewToolStripMenuItem";
            resources.ApplyResources(this.ResetPlanViewToolStripMenuItem, "ResetPlanViewToolStripMenuItem");
            this.ResetPlanViewToolStripMenuItem.Click += new System.EventHandler(this.ResetPlanViewToolStripMenuItem_Click);
            // 
            // PresetDescription
            // 
            resources.ApplyResources(this.PresetDescription, "PresetDescription");
            this.PresetDescription.Name = "PresetDescription";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // PresetName
            // 
            resources.ApplyResources(this.PresetName, "PresetName");
            this.PresetName.Name = "PresetName";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // LogicTab
            // 
            this.LogicTab.Controls.Add(this.MinHoldLargeViewCheckBox);
            this.LogicTab.Controls.Add(this.MinHoldCmnViewСheckBox);
            this.LogicTab.Controls.Add(this.SwitchToCmnViewWithSeveralActiveMicСheckBox);
            this.LogicTab.Controls.Add(this.SwitchWithCmnViewCheckBox);
            this.LogicTab.Controls.Add(this.SwitchToCmnView1СheckBox);
            this.LogicTab.Controls.Add(this.ChangeToActiveMicСheckBox);
            this.LogicTab.Controls.Add(this.ChangeViewСheckBox);
            this.LogicTab.Controls.Add(this.MinTimeLargeViewBtn);
            this.LogicTab.Controls.Add(this.MinTimeCmnViewBtn);
            this.LogicTab.Controls.Add(this.label27);
            this.LogicTab.Controls.Add(this.MinHoldLargeViewEdit);
            this.LogicTab.Controls.Add(this.label22);
            this.LogicTab.Controls.Add(this.label10);
            this.LogicTab.Controls.Add(this.ChangeViewEdit);
            this.LogicTab.Controls.Add(this.label2);
            this.LogicTab.Controls.Add(this.SwitchToCmnViewEdit1);
            this.LogicTab.Controls.Add(this.label4);
            this.LogicTab.Controls.Add(this.label18);
            this.LogicTab.Controls.Add(this.ChangeToActiveMicEdit);
            this.LogicTab.Controls.Add(this.SwitchToCmnViewWithSeveralActiveMicEdit);
            this.LogicTab.Controls.Add(this.label9);
            this.LogicTab.Controls.Add(this.label15);
            this.LogicTab.Controls.Add(this.MinHoldCmnViewEdit);
            this.LogicTab.Controls.Add(this.label13);
            this.LogicTab.Controls.Add(this.label14);
            resources.ApplyResources(this.LogicTab, "LogicTab");
            this.LogicTab.Name = "LogicTab";
            this.LogicTab.UseVisualStyleBackColor = true;
            // 
            // MinHoldLargeViewCheckBox
            // 
            resources.ApplyResources(this.MinHoldLargeViewCheckBox, "MinHoldLargeViewCheckBox");
            this.MinHoldLargeViewCheckBox.Name = "MinHoldLargeViewCheckBox";
            this.MinHoldLargeViewCheckBox.UseVisualStyleBackColor = true;
            // 
            // MinHoldCmnViewСheckBox
            // 
            resources.ApplyResources(this.MinHoldCmnViewСheckBox, "MinHoldCmnViewСheckBox");
            this.MinHoldCmnViewСheckBox.Name = "MinHoldCmnViewСheckBox";
            this.MinHoldCmnViewСheckBox.UseVisualStyleBackColor = true;
            // 
            // SwitchToCmnViewWithSeveralActiveMicСheckBox
            // 
            resources.ApplyResources(this.SwitchToCmnViewWithSeveralActiveMicСheckBox, "SwitchToCmnViewWithSeveralActiveMicСheckBox");
            this.SwitchToCmnViewWithSeveralActiveMicСheckBox.Name = "SwitchToCmnViewWithSeveralActiveMicСheckBox";
            this.SwitchToCmnViewWithSeveralActiveMicСheckBox.UseVisualStyleBackColor = true;
            // 
            // SwitchToCmnView1СheckBox
            // 
            resources.ApplyResources(this.SwitchToCmnView1СheckBox, "SwitchToCmnView1СheckBox");
            this.SwitchToCmnView1СheckBox.Name = "SwitchToCmnView1СheckBox";
            this.SwitchToCmnView1СheckBox.UseVisualStyleBackColor = true;
            // 
            // ChangeToActiveMicСheckBox
            // 
            resources.ApplyResources(this.ChangeToActiveMicСheckBox, "ChangeToActiveMicСheckBox");
            this.ChangeToActiveMicСheckBox.Name = "ChangeToActiveMicСheckBox";
            this.ChangeToActiveMicСheckBox.UseVisualStyleBackColor = true;
            // 
            // ChangeViewСheckBox
            // 
            resources.ApplyResources(this.ChangeViewСheckBox, "ChangeViewСheckBox");
            this.ChangeViewСheckBox.Name = "ChangeViewСheckBox";
            this.ChangeViewСheckBox.UseVisualStyleBackColor = true;
            // 
            // MinTimeLargeViewBtn
            // 
            resources.ApplyResources(this.MinTimeLargeViewBtn, "MinTimeLargeViewBtn");
            this.MinTimeLargeViewBtn.Name = "MinTimeLargeViewBtn";
            this.MinTimeLargeViewBtn.UseVisualStyleBackColor = true;
            this.MinTimeLargeViewBtn.Click += new System.EventHandler(this.MinTimeLargeViewBtn_Click);
            // 
            // MinTimeCmnViewBtn
            // 
            resources.ApplyResources(this.MinTimeCmnViewBtn, "MinTimeCmnViewBtn");
            this.MinTimeCmnViewBtn.Name = "MinTimeCmnViewBtn";
            this.MinTimeCmnViewBtn.UseVisualStyleBackColor = true;
            this.MinTimeCmnViewBtn.Click += new System.EventHandler(this.MinTimeCmnViewBtn_Click);
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // MinHoldLargeViewEdit
            // 
            resources.ApplyResources(this.MinHoldLargeViewEdit, "MinHoldLargeViewEdit");
            this.MinHoldLargeViewEdit.Name = "MinHoldLargeViewEdit";
            this.MinHoldLargeViewEdit.ReadOnly = true;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // TitrationTab
            // 
            this.TitrationTab.Controls.Add(this.TitrationSwitchCountEdit);
            this.TitrationTab.Controls.Add(this.TitrationActionEdit);
            this.TitrationTab.Controls.Add(this.label21);
            this.TitrationTab.Controls.Add(this.label20);
            this.TitrationTab.Controls.Add(this.TitrationViewToolStrip);
            this.TitrationTab.Controls.Add(this.label26);
            this.TitrationTab.Controls.Add(this.TitrationTextGridView);
            resources.ApplyResources(this.TitrationTab, "TitrationTab");
            this.TitrationTab.Name = "TitrationTab";
            this.TitrationTab.UseVisualStyleBackColor = true;
            // 
            // TitrationSwitchCountEdit
            // 
            resources.ApplyResources(this.TitrationSwitchCountEdit, "TitrationSwitchCountEdit");
            this.TitrationSwitchCountEdit.Name = "TitrationSwitchCountEdit";
            // 
            // TitrationActionEdit
            // 
            resources.ApplyResources(this.TitrationActionEdit, "TitrationActionEdit");
            this.TitrationActionEdit.Name = "TitrationActionEdit";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // TitrationViewToolStrip
            // 
            resources.ApplyResources(this.TitrationViewToolStrip, "TitrationViewToolStrip");
            this.TitrationViewToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddTitrationToolStripBtn,
            this.EditTitrationToolStripBtn,
            this.RemoveTitrationToolStripBtn});
            this.TitrationViewToolStrip.Name = "TitrationViewToolStrip";
            // 
            // AddTitrationToolStripBtn
            // 
            this.AddTitrationToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddTitrationToolStripBtn.Image = global::Solrovan.ManCamSystem.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddTitrationToolStripBtn, "AddTitrationToolStripBtn");
            this.AddTitrationToolStripBtn.Name = "AddTitrationToolStripBtn";
            this.AddTitrationToolStripBtn.Click += new System.EventHandler(this.AddTitrationToolStripBtn_Click);
            // 
            // EditTitrationToolStripBtn
            // 
            this.EditTitrationToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditTitrationToolStripBtn.Image = global::Solrovan.ManCamSystem.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditTitrationToolStripBtn, "EditTitrationToolStripBtn");
            this.EditTitrationToolStripBtn.Name = "EditTitrationToolStripBtn";
            this.EditTitrationToolStripBtn.Click += new System.EventHandler(this.EditTitrationToolStripBtn_Click);
            // 
            // RemoveTitrationToolStripBtn
            // 
            this.RemoveTitrationToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveTitrationToolStripBtn.Image = global::Solrovan.ManCamSystem.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveTitrationToolStripBtn, "RemoveTitrationToolStripBtn");
            this.RemoveTitrationToolStripBtn.Name = "RemoveTitrationToolStripBtn";
            this.RemoveTitrationToolStripBtn.Click += new System.EventHandler(this.RemoveTitrationToolStripBtn_Click);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // TitrationTextGridView
            // 
            resources.ApplyResources(this.TitrationTextGridView, "TitrationTextGridView");
            this.TitrationTextGridView.AllowUserToAddRows = false;
            this.TitrationTextGridView.AllowUserToDeleteRows = false;
            this.TitrationTextGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.TitrationTextGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.TitrationTextGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DeviceName,
            this.TitrationTitleText,
            this.TitrationItem});
            this.TitrationTextGridView.ContextMenuStrip = this.TitrationContextMenuStrip;
            this.TitrationTextGridView.MultiSelect = false;
            this.TitrationTextGridView.Name = "TitrationTextGridView";
            this.TitrationTextGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.TitrationTextGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTitrationGridMouseDown);
            // 
            // TitrationContextMenuStrip
            // 
            this.TitrationContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddTitrationToolStripMenuItem,
            this.EditTitrationToolStripMenuItem,
            this.RemoveTitrationToolStripMenuItem});
            this.TitrationContextMenuStrip.Name = "TitrationContextMenuStrip";
            resources.ApplyResources(this.TitrationContextMenuStrip, "TitrationContextMenuStrip");
            // 
            // AddTitrationToolStripMenuItem
            // 
            this.AddTitrationToolStripMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.add_mp;
            this.AddTitrationToolStripMenuItem.Name = "AddTitrationToolStripMenuItem";
            resources.ApplyResources(this.AddTitrationToolStripMenuItem, "AddTitrationToolStripMenuItem");
            this.AddTitrationToolStripMenuItem.Click += new System.EventHandler(this.AddTitrationToolStripBtn_Click);
            // 
            // EditTitrationToolStripMenuItem
            // 
            this.EditTitrationToolStripMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.edit_mp;
            this.EditTitrationToolStripMenuItem.Name = "EditTitrationToolStripMenuItem";
            resources.ApplyResources(this.EditTitrationToolStripMenuItem, "EditTitrationToolStripMenuItem");
            this.EditTitrationToolStripMenuItem.Click += new System.EventHandler(this.EditTitrationToolStripBtn_Click);
            // 
            // RemoveTitrationToolStripMenuItem
            // 
            this.RemoveTitrationToolStripMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.delete_mp;
            this.RemoveTitrationToolStripMenuItem.Name = "RemoveTitrationToolStripMenuItem";
            resources.ApplyResources(this.RemoveTitrationToolStripMenuItem, "RemoveTitrationToolStripMenuItem");
            this.RemoveTitrationToolStripMenuItem.Click += new System.EventHandler(this.RemoveTitrationToolStripBtn_Click);
            // 
            // DeviceName
            // 
            this.DeviceName.DataPropertyName = "DeviceName";
            resources.ApplyResources(this.DeviceName, "DeviceName");
            this.DeviceName.Name = "DeviceName";
            this.DeviceName.ReadOnly = true;
            // 
            // TitrationTitleText
            // 
            this.TitrationTitleText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TitrationTitleText.DataPropertyName = "CaptionText";
            resources.ApplyResources(this.TitrationTitleText, "TitrationTitleText");
            this.TitrationTitleText.Name = "TitrationTitleText";
            // 
            // TitrationItem
            // 
            this.TitrationItem.DataPropertyName = "TitrationItem";
            resources.ApplyResources(this.TitrationItem, "TitrationItem");
            this.TitrationItem.Name = "TitrationItem";
            // 
            // SceneSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.ApplyBtn);
            this.Name = "SceneSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tabControl1.ResumeLayout(false);
            this.DeviceLogic.ResumeLayout(false);
            this.DeviceLogic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DeviceMappingGridView)).EndInit();
            this.DeviceMappingContextMenu.ResumeLayout(false);
            this.LogicTab.ResumeLayout(false);
            this.LogicTab.PerformLayout();
            this.TitrationTab.ResumeLayout(false);
            this.TitrationTab.PerformLayout();
            this.TitrationViewToolStrip.ResumeLayout(false);
            this.TitrationViewToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TitrationTextGridView)).EndInit();
            this.TitrationContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion

        private System.Windows.Forms.TextBox ChangeViewEdit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox SwitchToCmnViewEdit1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox SwitchWithCmnViewCheckBox;
        private System.Windows.Forms.TextBox ChangeToActiveMicEdit;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button ApplyBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox MinHoldCmnViewEdit;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox SwitchToCmnViewWithSeveralActiveMicEdit;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage DeviceLogic;
        private System.Windows.Forms.TabPage LogicTab;
        private System.Windows.Forms.TextBox PresetDescription;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox PresetName;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.DataGridView DeviceMappingGridView;
        private System.Windows.Forms.Button SelectScheduleButton;
        private System.Windows.Forms.TextBox PresetSchedule;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ContextMenuStrip DeviceMappingContextMenu;
        private System.Windows.Forms.ToolStripMenuItem PhysDeviceMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ActivityMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PriorityMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem UseDeviceMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CmnPlanViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem LargePlanViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ResetPlanViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExternalViewToolStripMenuItem;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ToolStripMenuItem PresetMenuItem;
        private System.Windows.Forms.TabPage TitrationTab;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.DataGridView TitrationTextGridView;
        private System.Windows.Forms.ToolStrip TitrationViewToolStrip;
        private System.Windows.Forms.ToolStripButton AddTitrationToolStripBtn;
        private System.Windows.Forms.ToolStripButton EditTitrationToolStripBtn;
        private System.Windows.Forms.ToolStripButton RemoveTitrationToolStripBtn;
        private System.Windows.Forms.ContextMenuStrip TitrationContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem AddTitrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditTitrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RemoveTitrationToolStripMenuItem;
        private System.Windows.Forms.TextBox TitrationSwitchCountEdit;
        private System.Windows.Forms.TextBox TitrationActionEdit;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Button MinTimeLargeViewBtn;
        private System.Windows.Forms.Button MinTimeCmnViewBtn;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox MinHoldLargeViewEdit;
        private System.Windows.Forms.CheckBox MinHoldLargeViewCheckBox;
        private System.Windows.Forms.CheckBox MinHoldCmnViewСheckBox;
        private System.Windows.Forms.CheckBox SwitchToCmnViewWithSeveralActiveMicСheckBox;
        private System.Windows.Forms.CheckBox SwitchToCmnView1СheckBox;
        private System.Windows.Forms.CheckBox ChangeToActiveMicСheckBox;
        private System.Windows.Forms.CheckBox ChangeViewСheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserDevice;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceType;
        private System.Windows.Forms.DataGridViewTextBoxColumn HardDevice;
        private System.Windows.Forms.DataGridViewTextBoxColumn Activity;
        private System.Windows.Forms.DataGridViewTextBoxColumn CamsPreset;
        private System.Windows.Forms.DataGridViewTextBoxColumn Priority;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourceType;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceMap;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceName;
        private System.Windows.Forms.DataGridViewTextBoxColumn TitrationTitleText;
        private System.Windows.Forms.DataGridViewTextBoxColumn TitrationItem;
    }
}
