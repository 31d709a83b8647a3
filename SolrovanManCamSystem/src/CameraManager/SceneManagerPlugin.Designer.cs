using Solrovan.ManCamSystem.Properties;

namespace Solrovan.ManCamSystem.CameraManager
{
	partial class SceneManagerPlugin
	{
		/// <summary>
		/// Required designer variable.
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SceneManagerPlugin));
			this.ScenesDataGridView = new System.Windows.Forms.DataGridView();
			this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SceneName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.PresetDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Active = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.SceneState = new System.Windows.Forms.DataGridViewImageColumn();
			this.ViewLogicParam = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ScheduleId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.PresetEditContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.AddPresetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.EditPresetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DeletePresetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.ActivateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.PresetsEditToolStrip = new System.Windows.Forms.ToolStrip();
			this.AddPresetButton = new System.Windows.Forms.ToolStripButton();
			this.EditPresetButton = new System.Windows.Forms.ToolStripButton();
			this.DeletePresetButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
			this.DetectorsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.PhysDevicesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ModuleAddressMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.ModeTypeLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
			this.EventTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ScenesDataGridView)).BeginInit();
			this.PresetEditContextMenu.SuspendLayout();
			this.PresetsEditToolStrip.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ScenesDataGridView
			// 
			this.ScenesDataGridView.AllowUserToAddRows = false;
			this.ScenesDataGridView.AllowUserToDeleteRows = false;
			resources.ApplyResources(this.ScenesDataGridView, "ScenesDataGridView");
			this.ScenesDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.ScenesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ScenesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Id,
			this.SceneName,
			this.PresetDescription,
			this.Active,
			this.SceneState,
			this.ViewLogicParam,
			this.ScheduleId});
			this.ScenesDataGridView.ContextMenuStrip = this.PresetEditContextMenu;
			this.ScenesDataGridView.MultiSelect = false;
			this.ScenesDataGridView.Name = "ScenesDataGridView";
			this.ScenesDataGridView.ReadOnly = true;
			this.ScenesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.ScenesDataGridView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
			this.ScenesDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseDown);
			// 
			// Id
			// 
			this.Id.DataPropertyName = "Id";
			resources.ApplyResources(this.Id, "Id");
			this.Id.Name = "Id";
			this.Id.ReadOnly = true;
			// 
			// SceneName
			// 
			this.SceneName.DataPropertyName = "Name";
			resources.ApplyResources(this.SceneName, "SceneName");
			this.SceneName.Name = "SceneName";
			this.SceneName.ReadOnly = true;
			// 
			// PresetDescription
			// 
			this.PresetDescription.DataPropertyName = "Description";
			resources.ApplyResources(this.PresetDescription, "PresetDescription");
			this.PresetDescription.Name = "PresetDescription";
			this.PresetDescription.ReadOnly = true;
			// 
			// Active
			// 
			this.Active.DataPropertyName = "Active";
			resources.ApplyResources(this.Active, "Active");
			this.Active.Name = "Active";
			this.Active.ReadOnly = true;
			// 
			// SceneState
			// 
			this.SceneState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.SceneState.DataPropertyName = "ActiveStateImage";
			this.SceneState.FillWeight = 25F;
			resources.ApplyResources(this.SceneState, "SceneState");
			this.SceneState.Name = "SceneState";
			this.SceneState.ReadOnly = true;
			// 
			// ViewLogicParam
			// 
			this.ViewLogicParam.DataPropertyName = "ViewLogicParam";
			resources.ApplyResources(this.ViewLogicParam, "ViewLogicParam");
			this.ViewLogicParam.Name = "ViewLogicParam";
			this.ViewLogicParam.ReadOnly = true;
			// 
			// ScheduleId
			// 
			this.ScheduleId.DataPropertyName = "ScheduleId";
			resources.ApplyResources(this.ScheduleId, "ScheduleId");
			this.ScheduleId.Name = "ScheduleId";
			this.ScheduleId.ReadOnly = true;
			// 
			// PresetEditContextMenu
			// 
			this.PresetEditContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.AddPresetToolStripMenuItem,
			this.EditPresetToolStripMenuItem,
			this.DeletePresetToolStripMenuItem,
			this.toolStripSeparator2,
			this.ActivateToolStripMenuItem});
			this.PresetEditContextMenu.Name = "PresetEditContextMenu";
			resources.ApplyResources(this.PresetEditContextMenu, "PresetEditContextMenu");
			// 
			// AddPresetToolStripMenuItem
			// 
			this.AddPresetToolStripMenuItem.Image = Resources.add_mp;
			this.AddPresetToolStripMenuItem.Name = "AddPresetToolStripMenuItem";
			resources.ApplyResources(this.AddPresetToolStripMenuItem, "AddPresetToolStripMenuItem");
			this.AddPresetToolStripMenuItem.Click += new System.EventHandler(this.AddPresetButton_Click);
			// 
			// EditPresetToolStripMenuItem
			// 
			this.EditPresetToolStripMenuItem.Image = Resources.edit_mp;
			this.EditPresetToolStripMenuItem.Name = "EditPresetToolStripMenuItem";
			resources.ApplyResources(this.EditPresetToolStripMenuItem, "EditPresetToolStripMenuItem");
			this.EditPresetToolStripMenuItem.Click += new System.EventHandler(this.EditPresetButton_Click);
			// 
			// DeletePresetToolStripMenuItem
			// 
			this.DeletePresetToolStripMenuItem.Image = Resources.delete_mp;
			this.DeletePresetToolStripMenuItem.Name = "DeletePresetToolStripMenuItem";
			resources.ApplyResources(this.DeletePresetToolStripMenuItem, "DeletePresetToolStripMenuItem");
			this.DeletePresetToolStripMenuItem.Click += new System.EventHandler(this.DeletePresetButton_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// ActivateToolStripMenuItem
			// 
			this.ActivateToolStripMenuItem.Name = "ActivateToolStripMenuItem";
			resources.ApplyResources(this.ActivateToolStripMenuItem, "ActivateToolStripMenuItem");
			this.ActivateToolStripMenuItem.Click += new System.EventHandler(this.ActivateToolStripMenuItem_Click);
			// 
			// PresetsEditToolStrip
			// 
			resources.ApplyResources(this.PresetsEditToolStrip, "PresetsEditToolStrip");
			this.PresetsEditToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.AddPresetButton,
			this.EditPresetButton,
			this.DeletePresetButton,
			this.toolStripSeparator1,
			this.toolStripDropDownButton1});
			this.PresetsEditToolStrip.Name = "PresetsEditToolStrip";
			// 
			// AddPresetButton
			// 
			this.AddPresetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.AddPresetButton.Image = Resources.add_mp;
			resources.ApplyResources(this.AddPresetButton, "AddPresetButton");
			this.AddPresetButton.Name = "AddPresetButton";
			this.AddPresetButton.Click += new System.EventHandler(this.AddPresetButton_Click);
			// 
			// EditPresetButton
			// 
			this.EditPresetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.EditPresetButton.Image = Resources.edit_mp;
			resources.ApplyResources(this.EditPresetButton, "EditPresetButton");
			this.EditPresetButton.Name = "EditPresetButton";
			this.EditPresetButton.Click += new System.EventHandler(this.EditPresetButton_Click);
			// 
			// DeletePresetButton
			// 
			this.DeletePresetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.DeletePresetButton.Image = Resources.delete_mp;
			resources.ApplyResources(this.DeletePresetButton, "DeletePresetButton");
			this.DeletePresetButton.Name = "DeletePresetButton";
			this.DeletePresetButton.Click += new System.EventHandler(this.DeletePresetButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripDropDownButton1
			// 
			this.toolStripDropDownButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.DetectorsMenuItem,
			this.PhysDevicesMenuItem,
			this.ModuleAddressMenuItem});
			this.toolStripDropDownButton1.Image = Resources.report_mp;
			resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
			this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
			// 
			// DetectorsMenuItem
			// 
			this.DetectorsMenuItem.Name = "DetectorsMenuItem";
			resources.ApplyResources(this.DetectorsMenuItem, "DetectorsMenuItem");
			this.DetectorsMenuItem.Click += new System.EventHandler(this.DetectorsMenuItem_Click);
			// 
			// PhysDevicesMenuItem
			// 
			this.PhysDevicesMenuItem.Name = "PhysDevicesMenuItem";
			resources.ApplyResources(this.PhysDevicesMenuItem, "PhysDevicesMenuItem");
			this.PhysDevicesMenuItem.Click += new System.EventHandler(this.PhysDevicesMenuItem_Click);
			// 
			// ModuleAddressMenuItem
			// 
			this.ModuleAddressMenuItem.Name = "ModuleAddressMenuItem";
			resources.ApplyResources(this.ModuleAddressMenuItem, "ModuleAddressMenuItem");
			this.ModuleAddressMenuItem.Click += new System.EventHandler(this.ModuleAddressMenuItem_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ModeTypeLabel});
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			// 
			// ModeTypeLabel
			// 
			this.ModeTypeLabel.BackColor = System.Drawing.Color.LimeGreen;
			resources.ApplyResources(this.ModeTypeLabel, "ModeTypeLabel");
			this.ModeTypeLabel.ForeColor = System.Drawing.Color.White;
			this.ModeTypeLabel.Name = "ModeTypeLabel";
			// 
			// dataGridViewImageColumn1
			// 
			this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.dataGridViewImageColumn1.DataPropertyName = "AutoActiveStateImage";
			this.dataGridViewImageColumn1.FillWeight = 25F;
			resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
			this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
			this.dataGridViewImageColumn1.ReadOnly = true;
			// 
			// EventTimer
			// 
			this.EventTimer.Enabled = true;
			this.EventTimer.Tick += new System.EventHandler(this.OnTimerTick);
			// 
			// SceneManagerPlugin
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.PresetsEditToolStrip);
			this.Controls.Add(this.ScenesDataGridView);
			this.Name = "SceneManagerPlugin";
			((System.ComponentModel.ISupportInitialize)(this.ScenesDataGridView)).EndInit();
			this.PresetEditContextMenu.ResumeLayout(false);
			this.PresetsEditToolStrip.ResumeLayout(false);
			this.PresetsEditToolStrip.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.DataGridView ScenesDataGridView;
		private System.Windows.Forms.ToolStrip PresetsEditToolStrip;
		private System.Windows.Forms.ToolStripButton AddPresetButton;
		private System.Windows.Forms.ToolStripButton EditPresetButton;
		private System.Windows.Forms.ToolStripButton DeletePresetButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
		private System.Windows.Forms.ContextMenuStrip PresetEditContextMenu;
		private System.Windows.Forms.ToolStripMenuItem AddPresetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem EditPresetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem DeletePresetToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
		private System.Windows.Forms.ToolStripMenuItem DetectorsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem PhysDevicesMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ModuleAddressMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem ActivateToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel ModeTypeLabel;
		private System.Windows.Forms.Timer EventTimer;
		private System.Windows.Forms.DataGridViewTextBoxColumn Id;
		private System.Windows.Forms.DataGridViewTextBoxColumn SceneName;
		private System.Windows.Forms.DataGridViewTextBoxColumn PresetDescription;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Active;
		private System.Windows.Forms.DataGridViewImageColumn SceneState;
		private System.Windows.Forms.DataGridViewTextBoxColumn ViewLogicParam;
		private System.Windows.Forms.DataGridViewTextBoxColumn ScheduleId;
	}
}
