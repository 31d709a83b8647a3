namespace MediaPlanner.Forms
{
    partial class TarificationControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TarificationControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.TariffTypesList = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.setTariffPropertyButton = new System.Windows.Forms.Button();
            this.baseCostsGrid = new System.Windows.Forms.DataGridView();
            this.baseCostTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.removeDayButton = new System.Windows.Forms.Button();
            this.addDayButton = new System.Windows.Forms.Button();
            this.gridSelectionMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.eP = new System.Windows.Forms.ErrorProvider(this.components);
            this.tarifPerSecondsPanel = new System.Windows.Forms.Panel();
            this.defaultSpotDurationEdit = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BroadcastList = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.dayPropertiesMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.WeekDayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HolidayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.baseCostsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eP)).BeginInit();
            this.tarifPerSecondsPanel.SuspendLayout();
            this.dayPropertiesMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // TariffTypesList
            // 
            resources.ApplyResources(this.TariffTypesList, "TariffTypesList");
            this.TariffTypesList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError(this.TariffTypesList, resources.GetString("TariffTypesList.Error"));
            this.TariffTypesList.FormattingEnabled = true;
            this.eP.SetIconAlignment(this.TariffTypesList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("TariffTypesList.IconAlignment"))));
            this.eP.SetIconPadding(this.TariffTypesList, ((int)(resources.GetObject("TariffTypesList.IconPadding"))));
            this.TariffTypesList.Name = "TariffTypesList";
            this.TariffTypesList.SelectedIndexChanged += new System.EventHandler(this.OnTariffTypeIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.eP.SetError(this.label2, resources.GetString("label2.Error"));
            this.eP.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.eP.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
            this.label2.Name = "label2";
            // 
            // setTariffPropertyButton
            // 
            resources.ApplyResources(this.setTariffPropertyButton, "setTariffPropertyButton");
            this.eP.SetError(this.setTariffPropertyButton, resources.GetString("setTariffPropertyButton.Error"));
            this.eP.SetIconAlignment(this.setTariffPropertyButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("setTariffPropertyButton.IconAlignment"))));
            this.eP.SetIconPadding(this.setTariffPropertyButton, ((int)(resources.GetObject("setTariffPropertyButton.IconPadding"))));
            this.setTariffPropertyButton.Name = "setTariffPropertyButton";
            this.setTariffPropertyButton.UseVisualStyleBackColor = true;
            this.setTariffPropertyButton.Click += new System.EventHandler(this.setTariffPropertyButton_Click);
            // 
            // baseCostsGrid
            // 
            resources.ApplyResources(this.baseCostsGrid, "baseCostsGrid");
            this.baseCostsGrid.AllowUserToAddRows = false;
            this.baseCostsGrid.AllowUserToDeleteRows = false;
            this.baseCostsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.baseCostsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.baseCostsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.baseCostTimeColumn});
            this.eP.SetError(this.baseCostsGrid, resources.GetString("baseCostsGrid.Error"));
            this.eP.SetIconAlignment(this.baseCostsGrid, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("baseCostsGrid.IconAlignment"))));
            this.eP.SetIconPadding(this.baseCostsGrid, ((int)(resources.GetObject("baseCostsGrid.IconPadding"))));
            this.baseCostsGrid.Name = "baseCostsGrid";
            this.baseCostsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.baseCostsGrid.VirtualMode = true;
            this.baseCostsGrid.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.baseCostsGrid_CellContextMenuStripNeeded);
            this.baseCostsGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.baseCostsGrid_CellValidating);
            this.baseCostsGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.baseCostsGrid_CellValueChanged);
            this.baseCostsGrid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.baseCostsGrid_CellValueNeeded);
            this.baseCostsGrid.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.baseCostsGrid_CellValuePushed);
            this.baseCostsGrid.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnHeaderMouseClick);
            this.baseCostsGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.baseCostsGrid_DataError);
            // 
            // baseCostTimeColumn
            // 
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.baseCostTimeColumn.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.baseCostTimeColumn, "baseCostTimeColumn");
            this.baseCostTimeColumn.Name = "baseCostTimeColumn";
            this.baseCostTimeColumn.ReadOnly = true;
            // 
            // removeDayButton
            // 
            resources.ApplyResources(this.removeDayButton, "removeDayButton");
            this.eP.SetError(this.removeDayButton, resources.GetString("removeDayButton.Error"));
            this.eP.SetIconAlignment(this.removeDayButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("removeDayButton.IconAlignment"))));
            this.eP.SetIconPadding(this.removeDayButton, ((int)(resources.GetObject("removeDayButton.IconPadding"))));
            this.removeDayButton.Name = "removeDayButton";
            this.removeDayButton.UseVisualStyleBackColor = true;
            this.removeDayButton.Click += new System.EventHandler(this.removeDayButton_Click);
            // 
            // addDayButton
            // 
            resources.ApplyResources(this.addDayButton, "addDayButton");
            this.eP.SetError(this.addDayButton, resources.GetString("addDayButton.Error"));
            this.eP.SetIconAlignment(this.addDayButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("addDayButton.IconAlignment"))));
            this.eP.SetIconPadding(this.addDayButton, ((int)(resources.GetObject("addDayButton.IconPadding"))));
            this.addDayButton.Name = "addDayButton";
            this.addDayButton.UseVisualStyleBackColor = true;
            this.addDayButton.Click += new System.EventHandler(this.addDayButton_Click);
            // 
            // gridSelectionMenuStrip
            // 
            resources.ApplyResources(this.gridSelectionMenuStrip, "gridSelectionMenuStrip");
            this.eP.SetError(this.gridSelectionMenuStrip, resources.GetString("gridSelectionMenuStrip.Error"));
            this.eP.SetIconAlignment(this.gridSelectionMenuStrip, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("gridSelectionMenuStrip.IconAlignment"))));
            this.eP.SetIconPadding(this.gridSelectionMenuStrip, ((int)(resources.GetObject("gridSelectionMenuStrip.IconPadding"))));
            this.gridSelectionMenuStrip.Name = "gridSelectionMenuStrip";
            // 
            // eP
            // 
            this.eP.ContainerControl = this;
            resources.ApplyResources(this.eP, "eP");
            // 
            // tarifPerSecondsPanel
            // 
            resources.ApplyResources(this.tarifPerSecondsPanel, "tarifPerSecondsPanel");
            this.tarifPerSecondsPanel.Controls.Add(this.defaultSpotDurationEdit);
            this.tarifPerSecondsPanel.Controls.Add(this.label1);
            this.eP.SetError(this.tarifPerSecondsPanel, resources.GetString("tarifPerSecondsPanel.Error"));
            this.eP.SetIconAlignment(this.tarifPerSecondsPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tarifPerSecondsPanel.IconAlignment"))));
            this.eP.SetIconPadding(this.tarifPerSecondsPanel, ((int)(resources.GetObject("tarifPerSecondsPanel.IconPadding"))));
            this.tarifPerSecondsPanel.Name = "tarifPerSecondsPanel";
            // 
            // defaultSpotDurationEdit
            // 
            resources.ApplyResources(this.defaultSpotDurationEdit, "defaultSpotDurationEdit");
            this.eP.SetError(this.defaultSpotDurationEdit, resources.GetString("defaultSpotDurationEdit.Error"));
            this.eP.SetIconAlignment(this.defaultSpotDurationEdit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("defaultSpotDurationEdit.IconAlignment"))));
            this.eP.SetIconPadding(this.defaultSpotDurationEdit, ((int)(resources.GetObject("defaultSpotDurationEdit.IconPadding"))));
            this.defaultSpotDurationEdit.Name = "defaultSpotDurationEdit";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.eP.SetError(this.label1, resources.GetString("label1.Error"));
            this.eP.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            this.eP.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
            this.label1.Name = "label1";
            // 
            // BroadcastList
            // 
            resources.ApplyResources(this.BroadcastList, "BroadcastList");
            this.BroadcastList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError(this.BroadcastList, resources.GetString("BroadcastList.Error"));
            this.BroadcastList.FormattingEnabled = true;
            this.eP.SetIconAlignment(this.BroadcastList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("BroadcastList.IconAlignment"))));
            this.eP.SetIconPadding(this.BroadcastList, ((int)(resources.GetObject("BroadcastList.IconPadding"))));
            this.BroadcastList.Name = "BroadcastList";
            this.BroadcastList.Sorted = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.eP.SetError(this.label3, resources.GetString("label3.Error"));
            this.eP.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
            this.eP.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
            this.label3.Name = "label3";
            // 
            // dayPropertiesMenuStrip
            // 
            resources.ApplyResources(this.dayPropertiesMenuStrip, "dayPropertiesMenuStrip");
            this.eP.SetError(this.dayPropertiesMenuStrip, resources.GetString("dayPropertiesMenuStrip.Error"));
            this.eP.SetIconAlignment(this.dayPropertiesMenuStrip, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dayPropertiesMenuStrip.IconAlignment"))));
            this.eP.SetIconPadding(this.dayPropertiesMenuStrip, ((int)(resources.GetObject("dayPropertiesMenuStrip.IconPadding"))));
            this.dayPropertiesMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.WeekDayMenuItem,
            this.HolidayMenuItem});
            this.dayPropertiesMenuStrip.Name = "dayPropertiesMenuStrip";
            this.dayPropertiesMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnDayPropertiesMenuOpening);
            // 
            // WeekDayMenuItem
            // 
            resources.ApplyResources(this.WeekDayMenuItem, "WeekDayMenuItem");
            this.WeekDayMenuItem.Name = "WeekDayMenuItem";
            this.WeekDayMenuItem.Click += new System.EventHandler(this.WeekDayMenuItem_Click);
            // 
            // HolidayMenuItem
            // 
            resources.ApplyResources(this.HolidayMenuItem, "HolidayMenuItem");
            this.HolidayMenuItem.Name = "HolidayMenuItem";
            this.HolidayMenuItem.Click += new System.EventHandler(this.HolidayMenuItem_Click);
            // 
            // TarificationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BroadcastList);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tarifPerSecondsPanel);
            this.Controls.Add(this.TariffTypesList);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.setTariffPropertyButton);
            this.Controls.Add(this.baseCostsGrid);
            this.Controls.Add(this.removeDayButton);
            this.Controls.Add(this.addDayButton);
            this.eP.SetError(this, resources.GetString("$this.Error"));
            this.eP.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.eP.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
            this.Name = "TarificationControl";
            ((System.ComponentModel.ISupportInitialize)(this.baseCostsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eP)).EndInit();
            this.tarifPerSecondsPanel.ResumeLayout(false);
            this.tarifPerSecondsPanel.PerformLayout();
            this.dayPropertiesMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox TariffTypesList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button setTariffPropertyButton;
        private System.Windows.Forms.DataGridView baseCostsGrid;
        private System.Windows.Forms.Button removeDayButton;
        private System.Windows.Forms.Button addDayButton;
        private System.Windows.Forms.ContextMenuStrip gridSelectionMenuStrip;
        private System.Windows.Forms.DataGridViewTextBoxColumn baseCostTimeColumn;
        private System.Windows.Forms.ErrorProvider eP;
        private System.Windows.Forms.Panel tarifPerSecondsPanel;
        private System.Windows.Forms.TextBox defaultSpotDurationEdit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox BroadcastList;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ContextMenuStrip dayPropertiesMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem WeekDayMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HolidayMenuItem;
    }
}
