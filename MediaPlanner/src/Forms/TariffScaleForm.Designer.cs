namespace MediaPlanner.Forms
{
	partial class TariffScaleForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TariffScaleForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.cancelButton = new System.Windows.Forms.Button();
			this.saveButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.beginDateLabel = new System.Windows.Forms.Label();
			this.beginDatePicker = new System.Windows.Forms.DateTimePicker();
			this.frequencyLabel = new System.Windows.Forms.Label();
			this.networkNameLabel = new System.Windows.Forms.Label();
			this.deleteButton = new System.Windows.Forms.Button();
			this.eP = new System.Windows.Forms.ErrorProvider(this.components);
			this.maxDiscountRateTextBox = new System.Windows.Forms.TextBox();
			this.maxDiscountRateLabel = new System.Windows.Forms.Label();
			this.gridSelectionMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.discountsTabPage = new System.Windows.Forms.TabPage();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.addDiscountButton = new System.Windows.Forms.ToolStripButton();
			this.editDiscountBtn = new System.Windows.Forms.ToolStripButton();
			this.deleteDiscountBtn = new System.Windows.Forms.ToolStripButton();
			this.discountsGrid = new System.Windows.Forms.DataGridView();
			this.discountNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DiscountType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DiscountVolumeType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.discountApplyMethodColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.discountDefaultValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.discountMinValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.discountMaxValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.combinationNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.exchangeRateTextBox = new System.Windows.Forms.TextBox();
			this.exchangeRateLabel = new System.Windows.Forms.Label();
			this.mainTabControl = new System.Windows.Forms.TabControl();
			this.spotTypesTabpage = new System.Windows.Forms.TabPage();
			this.SpotTypesTabControl = new System.Windows.Forms.TabControl();
			this.endDateLabel = new System.Windows.Forms.Label();
			this.endDatePicker = new System.Windows.Forms.DateTimePicker();
			this.scaleNameLabel = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.maxBonusSpotsTextBox = new System.Windows.Forms.TextBox();
			this.maxBonusSpotsLabel = new System.Windows.Forms.Label();
			this.unlimitedTariffScaleCheckBox = new System.Windows.Forms.CheckBox();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.SpotTypesTabContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.defaultPaymentTypeLabel = new System.Windows.Forms.Label();
			this.defaultPaymentTypeComboBox = new System.Windows.Forms.ComboBox();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.eP)).BeginInit();
			this.discountsTabPage.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.discountsGrid)).BeginInit();
			this.mainTabControl.SuspendLayout();
			this.spotTypesTabpage.SuspendLayout();
			this.SpotTypesTabContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// saveButton
			// 
			resources.ApplyResources(this.saveButton, "saveButton");
			this.saveButton.Name = "saveButton";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// beginDateLabel
			// 
			resources.ApplyResources(this.beginDateLabel, "beginDateLabel");
			this.beginDateLabel.Name = "beginDateLabel";
			// 
			// beginDatePicker
			// 
			resources.ApplyResources(this.beginDatePicker, "beginDatePicker");
			this.beginDatePicker.Name = "beginDatePicker";
			// 
			// frequencyLabel
			// 
			resources.ApplyResources(this.frequencyLabel, "frequencyLabel");
			this.frequencyLabel.Name = "frequencyLabel";
			// 
			// networkNameLabel
			// 
			resources.ApplyResources(this.networkNameLabel, "networkNameLabel");
			this.networkNameLabel.Name = "networkNameLabel";
			// 
			// deleteButton
			// 
			resources.ApplyResources(this.deleteButton, "deleteButton");
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.UseVisualStyleBackColor = true;
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// eP
			// 
			this.eP.ContainerControl = this;
			// 
			// maxDiscountRateTextBox
			// 
			resources.ApplyResources(this.maxDiscountRateTextBox, "maxDiscountRateTextBox");
			this.maxDiscountRateTextBox.Name = "maxDiscountRateTextBox";
			this.maxDiscountRateTextBox.TextChanged += new System.EventHandler(this.maxDiscountRateTextBox_TextChanged);
			this.maxDiscountRateTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.maxDiscountRateTextBox_Validating);
			this.maxDiscountRateTextBox.Validated += new System.EventHandler(this.maxDiscountRateTextBox_Validated);
			// 
			// maxDiscountRateLabel
			// 
			resources.ApplyResources(this.maxDiscountRateLabel, "maxDiscountRateLabel");
			this.maxDiscountRateLabel.Name = "maxDiscountRateLabel";
			// 
			// gridSelectionMenuStrip
			// 
			this.gridSelectionMenuStrip.Name = "gridMenuStrip";
			resources.ApplyResources(this.gridSelectionMenuStrip, "gridSelectionMenuStrip");
			// 
			// discountsTabPage
			// 
			this.discountsTabPage.Controls.Add(this.toolStrip1);
			this.discountsTabPage.Controls.Add(this.discountsGrid);
			this.discountsTabPage.Controls.Add(this.maxDiscountRateTextBox);
			this.discountsTabPage.Controls.Add(this.maxDiscountRateLabel);
			resources.ApplyResources(this.discountsTabPage, "discountsTabPage");
			this.discountsTabPage.Name = "discountsTabPage";
			this.discountsTabPage.UseVisualStyleBackColor = true;
			// 
			// toolStrip1
			// 
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addDiscountButton,
            this.editDiscountBtn,
            this.deleteDiscountBtn});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// addDiscountButton
			// 
			this.addDiscountButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addDiscountButton.Image = global::MediaPlanner.Properties.Resources.add_mp;
			resources.ApplyResources(this.addDiscountButton, "addDiscountButton");
			this.addDiscountButton.Name = "addDiscountButton";
			this.addDiscountButton.Click += new System.EventHandler(this.CreateDiscountButton_Click);
			// 
			// editDiscountBtn
			// 
			this.editDiscountBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editDiscountBtn.Image = global::MediaPlanner.Properties.Resources.edit_mp;
			resources.ApplyResources(this.editDiscountBtn, "editDiscountBtn");
			this.editDiscountBtn.Name = "editDiscountBtn";
			this.editDiscountBtn.Click += new System.EventHandler(this.EditDiscountBtn_Click);
			// 
			// deleteDiscountBtn
			// 
			this.deleteDiscountBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.deleteDiscountBtn.Image = global::MediaPlanner.Properties.Resources.delete_mp;
			resources.ApplyResources(this.deleteDiscountBtn, "deleteDiscountBtn");
			this.deleteDiscountBtn.Name = "deleteDiscountBtn";
			this.deleteDiscountBtn.Click += new System.EventHandler(this.deleteDiscountBtn_Click);
			// 
			// discountsGrid
			// 
			this.discountsGrid.AllowUserToAddRows = false;
			this.discountsGrid.AllowUserToDeleteRows = false;
			resources.ApplyResources(this.discountsGrid, "discountsGrid");
			this.discountsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.discountsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.discountsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.discountNameColumn,
            this.DiscountType,
            this.DiscountVolumeType,
            this.discountApplyMethodColumn,
            this.discountDefaultValueColumn,
            this.discountMinValueColumn,
            this.discountMaxValueColumn,
            this.combinationNameColumn});
			this.discountsGrid.MultiSelect = false;
			this.discountsGrid.Name = "discountsGrid";
			this.discountsGrid.ReadOnly = true;
			this.discountsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.discountsGrid.VirtualMode = true;
			this.discountsGrid.SelectionChanged += new System.EventHandler(this.discountsGrid_SelectionChanged);
			// 
			// discountNameColumn
			// 
			this.discountNameColumn.DataPropertyName = "Name";
			resources.ApplyResources(this.discountNameColumn, "discountNameColumn");
			this.discountNameColumn.Name = "discountNameColumn";
			this.discountNameColumn.ReadOnly = true;
			// 
			// DiscountType
			// 
			this.DiscountType.DataPropertyName = "ApplyType";
			resources.ApplyResources(this.DiscountType, "DiscountType");
			this.DiscountType.Name = "DiscountType";
			this.DiscountType.ReadOnly = true;
			// 
			// DiscountVolumeType
			// 
			this.DiscountVolumeType.DataPropertyName = "DiscountVolumeType";
			resources.ApplyResources(this.DiscountVolumeType, "DiscountVolumeType");
			this.DiscountVolumeType.Name = "DiscountVolumeType";
			this.DiscountVolumeType.ReadOnly = true;
			// 
			// discountApplyMethodColumn
			// 
			this.discountApplyMethodColumn.DataPropertyName = "ApplyMethod";
			resources.ApplyResources(this.discountApplyMethodColumn, "discountApplyMethodColumn");
			this.discountApplyMethodColumn.Name = "discountApplyMethodColumn";
			this.discountApplyMethodColumn.ReadOnly = true;
			this.discountApplyMethodColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// discountDefaultValueColumn
			// 
			this.discountDefaultValueColumn.DataPropertyName = "DefaultValue";
			this.discountDefaultValueColumn.FillWeight = 143.6015F;
			resources.ApplyResources(this.discountDefaultValueColumn, "discountDefaultValueColumn");
			this.discountDefaultValueColumn.Name = "discountDefaultValueColumn";
			this.discountDefaultValueColumn.ReadOnly = true;
			// 
			// discountMinValueColumn
			// 
			this.discountMinValueColumn.DataPropertyName = "MinValue";
			this.discountMinValueColumn.FillWeight = 76.14214F;
			resources.ApplyResources(this.discountMinValueColumn, "discountMinValueColumn");
			this.discountMinValueColumn.Name = "discountMinValueColumn";
			this.discountMinValueColumn.ReadOnly = true;
			// 
			// discountMaxValueColumn
			// 
			this.discountMaxValueColumn.DataPropertyName = "MaxValue";
			this.discountMaxValueColumn.FillWeight = 89.31358F;
			resources.ApplyResources(this.discountMaxValueColumn, "discountMaxValueColumn");
			this.discountMaxValueColumn.Name = "discountMaxValueColumn";
			this.discountMaxValueColumn.ReadOnly = true;
			// 
			// combinationNameColumn
			// 
			this.combinationNameColumn.DataPropertyName = "CombinationType";
			resources.ApplyResources(this.combinationNameColumn, "combinationNameColumn");
			this.combinationNameColumn.Name = "combinationNameColumn";
			this.combinationNameColumn.ReadOnly = true;
			// 
			// exchangeRateTextBox
			// 
			resources.ApplyResources(this.exchangeRateTextBox, "exchangeRateTextBox");
			this.exchangeRateTextBox.Name = "exchangeRateTextBox";
			this.exchangeRateTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.exchangeRateTextBox_Validating);
			this.exchangeRateTextBox.Validated += new System.EventHandler(this.exchangeRateTextBox_Validated);
			// 
			// exchangeRateLabel
			// 
			resources.ApplyResources(this.exchangeRateLabel, "exchangeRateLabel");
			this.exchangeRateLabel.Name = "exchangeRateLabel";
			// 
			// mainTabControl
			// 
			resources.ApplyResources(this.mainTabControl, "mainTabControl");
			this.mainTabControl.Controls.Add(this.discountsTabPage);
			this.mainTabControl.Controls.Add(this.spotTypesTabpage);
			this.mainTabControl.Multiline = true;
			this.mainTabControl.Name = "mainTabControl";
			this.mainTabControl.SelectedIndex = 0;
			// 
			// spotTypesTabpage
			// 
			this.spotTypesTabpage.Controls.Add(this.SpotTypesTabControl);
			resources.ApplyResources(this.spotTypesTabpage, "spotTypesTabpage");
			this.spotTypesTabpage.Name = "spotTypesTabpage";
			this.spotTypesTabpage.UseVisualStyleBackColor = true;
			// 
			// SpotTypesTabControl
			// 
			resources.ApplyResources(this.SpotTypesTabControl, "SpotTypesTabControl");
			this.SpotTypesTabControl.Name = "SpotTypesTabControl";
			this.SpotTypesTabControl.SelectedIndex = 0;
			this.SpotTypesTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.SpotTypesTabControl_Selecting);
			this.SpotTypesTabControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SpotTypesTabControl_MouseDown);
			// 
			// endDateLabel
			// 
			resources.ApplyResources(this.endDateLabel, "endDateLabel");
			this.endDateLabel.Name = "endDateLabel";
			// 
			// endDatePicker
			// 
			resources.ApplyResources(this.endDatePicker, "endDatePicker");
			this.endDatePicker.Name = "endDatePicker";
			// 
			// scaleNameLabel
			// 
			resources.ApplyResources(this.scaleNameLabel, "scaleNameLabel");
			this.scaleNameLabel.Name = "scaleNameLabel";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// maxBonusSpotsTextBox
			// 
			resources.ApplyResources(this.maxBonusSpotsTextBox, "maxBonusSpotsTextBox");
			this.maxBonusSpotsTextBox.Name = "maxBonusSpotsTextBox";
			this.maxBonusSpotsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.maxBonusSpotsTextBox_Validating);
			this.maxBonusSpotsTextBox.Validated += new System.EventHandler(this.maxBonusSpotsTextBox_Validated);
			// 
			// maxBonusSpotsLabel
			// 
			resources.ApplyResources(this.maxBonusSpotsLabel, "maxBonusSpotsLabel");
			this.maxBonusSpotsLabel.Name = "maxBonusSpotsLabel";
			// 
			// unlimitedTariffScaleCheckBox
			// 
			resources.ApplyResources(this.unlimitedTariffScaleCheckBox, "unlimitedTariffScaleCheckBox");
			this.unlimitedTariffScaleCheckBox.Name = "unlimitedTariffScaleCheckBox";
			this.unlimitedTariffScaleCheckBox.UseVisualStyleBackColor = true;
			this.unlimitedTariffScaleCheckBox.Click += new System.EventHandler(this.OnCheckUnlimitedTariffScale);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			// 
			// SpotTypesTabContextMenuStrip
			// 
			this.SpotTypesTabContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem});
			this.SpotTypesTabContextMenuStrip.Name = "SpotTypesTabContextMenuStrip";
			resources.ApplyResources(this.SpotTypesTabContextMenuStrip, "SpotTypesTabContextMenuStrip");
			// 
			// removeToolStripMenuItem
			// 
			this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
			this.removeToolStripMenuItem.Click += new System.EventHandler(this.RemoveToolStripMenuItem_Click);
			// 
			// defaultPaymentTypeLabel
			// 
			resources.ApplyResources(this.defaultPaymentTypeLabel, "defaultPaymentTypeLabel");
			this.defaultPaymentTypeLabel.Name = "defaultPaymentTypeLabel";
			// 
			// defaultPaymentTypeComboBox
			// 
			this.defaultPaymentTypeComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.defaultPaymentTypeComboBox, "defaultPaymentTypeComboBox");
			this.defaultPaymentTypeComboBox.Name = "defaultPaymentTypeComboBox";
			// 
			// dataGridViewTextBoxColumn1
			// 
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ControlLight;
			this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			// 
			// dataGridViewTextBoxColumn3
			// 
			resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.ReadOnly = true;
			// 
			// dataGridViewComboBoxColumn1
			// 
			this.dataGridViewComboBoxColumn1.DataPropertyName = "ApplyMethod";
			this.dataGridViewComboBoxColumn1.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
			resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
			this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewComboBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.FillWeight = 143.6015F;
			resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			// 
			// dataGridViewTextBoxColumn5
			// 
			this.dataGridViewTextBoxColumn5.FillWeight = 76.14214F;
			resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			// 
			// dataGridViewTextBoxColumn6
			// 
			this.dataGridViewTextBoxColumn6.FillWeight = 89.31358F;
			resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
			this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			// 
			// TariffScaleForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.defaultPaymentTypeComboBox);
			this.Controls.Add(this.defaultPaymentTypeLabel);
			this.Controls.Add(this.unlimitedTariffScaleCheckBox);
			this.Controls.Add(this.maxBonusSpotsTextBox);
			this.Controls.Add(this.maxBonusSpotsLabel);
			this.Controls.Add(this.scaleNameLabel);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.endDateLabel);
			this.Controls.Add(this.endDatePicker);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.networkNameLabel);
			this.Controls.Add(this.mainTabControl);
			this.Controls.Add(this.frequencyLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.exchangeRateTextBox);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.exchangeRateLabel);
			this.Controls.Add(this.beginDateLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.beginDatePicker);
			this.Name = "TariffScaleForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.RateSheduleForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.eP)).EndInit();
			this.discountsTabPage.ResumeLayout(false);
			this.discountsTabPage.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.discountsGrid)).EndInit();
			this.mainTabControl.ResumeLayout(false);
			this.spotTypesTabpage.ResumeLayout(false);
			this.SpotTypesTabContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label beginDateLabel;
		private System.Windows.Forms.DateTimePicker beginDatePicker;
		private System.Windows.Forms.Label frequencyLabel;
		private System.Windows.Forms.Label networkNameLabel;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.ErrorProvider eP;
		private System.Windows.Forms.ContextMenuStrip gridSelectionMenuStrip;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TextBox exchangeRateTextBox;
        private System.Windows.Forms.Label exchangeRateLabel;
		private System.Windows.Forms.TabPage discountsTabPage;
		private System.Windows.Forms.DataGridView discountsGrid;
		private System.Windows.Forms.TextBox maxDiscountRateTextBox;
		private System.Windows.Forms.Label maxDiscountRateLabel;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton addDiscountButton;
		private System.Windows.Forms.ToolStripButton editDiscountBtn;
		private System.Windows.Forms.ToolStripButton deleteDiscountBtn;
		private System.Windows.Forms.Label endDateLabel;
		private System.Windows.Forms.DateTimePicker endDatePicker;
		private System.Windows.Forms.Label scaleNameLabel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox maxBonusSpotsTextBox;
		private System.Windows.Forms.Label maxBonusSpotsLabel;
		private System.Windows.Forms.CheckBox unlimitedTariffScaleCheckBox;
		private System.Windows.Forms.TabPage spotTypesTabpage;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ContextMenuStrip SpotTypesTabContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
		private System.Windows.Forms.TabControl SpotTypesTabControl;
		private System.Windows.Forms.ComboBox defaultPaymentTypeComboBox;
		private System.Windows.Forms.Label defaultPaymentTypeLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn discountNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DiscountType;
        private System.Windows.Forms.DataGridViewTextBoxColumn DiscountVolumeType;
        private System.Windows.Forms.DataGridViewTextBoxColumn discountApplyMethodColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn discountDefaultValueColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn discountMinValueColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn discountMaxValueColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn combinationNameColumn;
	}
}
