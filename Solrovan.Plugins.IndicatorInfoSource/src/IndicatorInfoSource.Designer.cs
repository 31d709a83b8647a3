using System.ComponentModel;
using System.Windows.Forms;
using System;

namespace Solrovan.Plugins
{
    partial class IndicatorInfoSource
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DataGridView gridSettings;
        private LRWaveIndicator lrWaveIndicator;
        private BindingSource itemsSettingsCollectionBindingSource;
        private System.ComponentModel.BackgroundWorker bkgIfError;
        private LRWaveIndicatorDataGridViewColumn lrWaveIndicatorDataGridViewColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewNumericColumn dataGridViewNumericColumn1;
        private DataGridViewNumericColumn dataGridViewNumericColumn2;
        private DataGridViewNumericColumn dataGridViewNumericColumn3;
        private DataGridViewNumericColumn dataGridViewNumericColumn4;
        private DataGridViewNumericColumn dataGridViewNumericColumn5;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem toolStripMenuAdd;
        private ToolStripMenuItem toolStripMenuEdit;
        private ToolStripMenuItem toolStripMenuDel;
        private LRWaveIndicatorDataGridViewColumn colIndicator;
        private DataGridViewTextBoxColumn colMeterID;
        private DataGridViewTextBoxColumn valueNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn SourceType;
        private DataGridViewTextBoxColumn SourceAddress;
        private DataGridViewTextBoxColumn ValueServerAddress;
        private DataGridViewNumericColumn colReleaseMlt;
        private DataGridViewNumericColumn colPeakHoldTime;
        private DataGridViewNumericColumn colPeakFallDbSec;
        private DataGridViewNumericColumn colRateHz;
        private DataGridViewNumericColumn colLowestDbfs;
        private ToolStripMenuItem toolStripMenuCopy;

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorInfoSource));
            this.bkgIfError = new System.ComponentModel.BackgroundWorker();
            this.itemsSettingsCollectionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gridSettings = new System.Windows.Forms.DataGridView();
            this.colIndicator = new LRWaveIndicatorDataGridViewColumn();
            this.colMeterID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SourceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SourceAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValueServerAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReleaseMlt = new System.Windows.Forms.DataGridViewNumericColumn();
            this.colPeakHoldTime = new System.Windows.Forms.DataGridViewNumericColumn();
            this.colPeakFallDbSec = new System.Windows.Forms.DataGridViewNumericColumn();
            this.colRateHz = new System.Windows.Forms.DataGridViewNumericColumn();
            this.colLowestDbfs = new System.Windows.Forms.DataGridViewNumericColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuDel = new System.Windows.Forms.ToolStripMenuItem();
            this.lrWaveIndicatorDataGridViewColumn1 = new LRWaveIndicatorDataGridViewColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewNumericColumn1 = new System.Windows.Forms.DataGridViewNumericColumn();
            this.dataGridViewNumericColumn2 = new System.Windows.Forms.DataGridViewNumericColumn();
            this.dataGridViewNumericColumn3 = new System.Windows.Forms.DataGridViewNumericColumn();
            this.dataGridViewNumericColumn4 = new System.Windows.Forms.DataGridViewNumericColumn();
            this.dataGridViewNumericColumn5 = new System.Windows.Forms.DataGridViewNumericColumn();
            this.lrWaveIndicator = new LRWaveIndicator();
            ((System.ComponentModel.ISupportInitialize)(this.itemsSettingsCollectionBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSettings)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // bkgIfError
            // 
            this.bkgIfError.WorkerSupportsCancellation = true;
            this.bkgIfError.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkgIfError_DoWork);
            // 
            // itemsSettingsCollectionBindingSource
            // 
            this.itemsSettingsCollectionBindingSource.DataSource = typeof(D3API.Generic.SettingItemCollection<Solrovan.Plugins.SettingItem>);
            // 
            // gridSettings
            // 
            this.gridSettings.AllowUserToAddRows = false;
            this.gridSettings.AllowUserToDeleteRows = false;
            this.gridSettings.AutoGenerateColumns = false;
            this.gridSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSettings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndicator,
            this.colMeterID,
            this.valueNameDataGridViewTextBoxColumn,
            this.SourceType,
            this.SourceAddress,
            this.ValueServerAddress,
            this.colReleaseMlt,
            this.colPeakHoldTime,
            this.colPeakFallDbSec,
            this.colRateHz,
            this.colLowestDbfs});
            this.gridSettings.ContextMenuStrip = this.contextMenuStrip;
            this.gridSettings.DataSource = this.itemsSettingsCollectionBindingSource;
            resources.ApplyResources(this.gridSettings, "gridSettings");
            this.gridSettings.Name = "gridSettings";
            this.gridSettings.ReadOnly = true;
            this.gridSettings.RowTemplate.Height = 30;
            this.gridSettings.RowTemplate.ReadOnly = true;
            this.gridSettings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridSettings.RowContextMenuStripNeeded += new System.Windows.Forms.DataGridViewRowContextMenuStripNeededEventHandler(this.gridSettings_RowContextMenuStripNeeded);
            this.gridSettings.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridSettings_RowEnter);
            // 
            // colIndicator
            // 
            resources.ApplyResources(this.colIndicator, "colIndicator");
            this.colIndicator.Name = "colIndicator";
            this.colIndicator.ReadOnly = true;
            // 
            // colMeterID
            // 
            this.colMeterID.DataPropertyName = "MeterID";
            resources.ApplyResources(this.colMeterID, "colMeterID");
            this.colMeterID.Name = "colMeterID";
            this.colMeterID.ReadOnly = true;
            // 
            // valueNameDataGridViewTextBoxColumn
            // 
            this.valueNameDataGridViewTextBoxColumn.DataPropertyName = "ValueName";
            resources.ApplyResources(this.valueNameDataGridViewTextBoxColumn, "valueNameDataGridViewTextBoxColumn");
            this.valueNameDataGridViewTextBoxColumn.Name = "valueNameDataGridViewTextBoxColumn";
            this.valueNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // SourceType
            // 
            this.SourceType.DataPropertyName = "SourceType";
            resources.ApplyResources(this.SourceType, "SourceType");
            this.SourceType.Name = "SourceType";
            this.SourceType.ReadOnly = true;
            // 
            // SourceAddress
            // 
            this.SourceAddress.DataPropertyName = "SourceAddress";
            resources.ApplyResources(this.SourceAddress, "SourceAddress");
            this.SourceAddress.Name = "SourceAddress";
            this.SourceAddress.ReadOnly = true;
            // 
            // ValueServerAddress
            // 
            this.ValueServerAddress.DataPropertyName = "ValueServerAddress";
            resources.ApplyResources(this.ValueServerAddress, "ValueServerAddress");
            this.ValueServerAddress.Name = "ValueServerAddress";
            this.ValueServerAddress.ReadOnly = true;              
            // 
            // colReleaseMlt
            // 
            this.colReleaseMlt.DataPropertyName = "ReleaseMlt";
            this.colReleaseMlt.DecimalPlaces = 0;
            resources.ApplyResources(this.colReleaseMlt, "colReleaseMlt");
            this.colReleaseMlt.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.colReleaseMlt.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.colReleaseMlt.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.colReleaseMlt.Name = "colReleaseMlt";
            this.colReleaseMlt.ReadOnly = true;
            // 
            // colPeakHoldTime
            // 
            this.colPeakHoldTime.DataPropertyName = "PeakHoldTime";
            this.colPeakHoldTime.DecimalPlaces = 0;
            resources.ApplyResources(this.colPeakHoldTime, "colPeakHoldTime");
            this.colPeakHoldTime.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.colPeakHoldTime.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.colPeakHoldTime.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.colPeakHoldTime.Name = "colPeakHoldTime";
            this.colPeakHoldTime.ReadOnly = true;
            // 
            // colPeakFallDbSec
            // 
            this.colPeakFallDbSec.DataPropertyName = "PeakFallDbSec";
            this.colPeakFallDbSec.DecimalPlaces = 0;
            resources.ApplyResources(this.colPeakFallDbSec, "colPeakFallDbSec");
            this.colPeakFallDbSec.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.colPeakFallDbSec.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.colPeakFallDbSec.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.colPeakFallDbSec.Name = "colPeakFallDbSec";
            this.colPeakFallDbSec.ReadOnly = true;
            // 
            // colRateHz
            // 
            this.colRateHz.DataPropertyName = "RateHz";
            this.colRateHz.DecimalPlaces = 0;
            resources.ApplyResources(this.colRateHz, "colRateHz");
            this.colRateHz.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.colRateHz.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.colRateHz.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.colRateHz.Name = "colRateHz";
            this.colRateHz.ReadOnly = true;
            // 
            // colLowestDbfs
            // 
            this.colLowestDbfs.DataPropertyName = "LowestDbfs";
            this.colLowestDbfs.DecimalPlaces = 0;
            resources.ApplyResources(this.colLowestDbfs, "colLowestDbfs");
            this.colLowestDbfs.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.colLowestDbfs.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.colLowestDbfs.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.colLowestDbfs.Name = "colLowestDbfs";
            this.colLowestDbfs.ReadOnly = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuAdd,
            this.toolStripMenuEdit,
            this.toolStripMenuCopy,
            this.toolStripMenuDel});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // toolStripMenuAdd
            // 
            this.toolStripMenuAdd.Name = "toolStripMenuAdd";
            resources.ApplyResources(this.toolStripMenuAdd, "toolStripMenuAdd");
            this.toolStripMenuAdd.Click += new System.EventHandler(this.toolStripMenuAdd_Click);
            // 
            // toolStripMenuEdit
            // 
            resources.ApplyResources(this.toolStripMenuEdit, "toolStripMenuEdit");
            this.toolStripMenuEdit.Name = "toolStripMenuEdit";
            this.toolStripMenuEdit.Click += new System.EventHandler(this.toolStripMenuEdit_Click);
            // 
            // toolStripMenuCopy
            // 
            resources.ApplyResources(this.toolStripMenuCopy, "toolStripMenuCopy");
            this.toolStripMenuCopy.Name = "toolStripMenuCopy";
            this.toolStripMenuCopy.Click += new System.EventHandler(this.toolStripMenuCopy_Click);             
            // 
            // toolStripMenuDel
            // 
            resources.ApplyResources(this.toolStripMenuDel, "toolStripMenuDel");
            this.toolStripMenuDel.Name = "toolStripMenuDel";
            this.toolStripMenuDel.Click += new System.EventHandler(this.toolStripMenuDel_Click);    
            // 
            // lrWaveIndicatorDataGridViewColumn1
            // 
            resources.ApplyResources(this.lrWaveIndicatorDataGridViewColumn1, "lrWaveIndicatorDataGridViewColumn1");
            this.lrWaveIndicatorDataGridViewColumn1.Name = "lrWaveIndicatorDataGridViewColumn1";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "ValueName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "MeterID";
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Sender";
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "SourceAddress";
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "ValueServerAddress";
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // dataGridViewNumericColumn1
            // 
            this.dataGridViewNumericColumn1.DataPropertyName = "ReleaseMlt";
            this.dataGridViewNumericColumn1.DecimalPlaces = 0;
            resources.ApplyResources(this.dataGridViewNumericColumn1, "dataGridViewNumericColumn1");
            this.dataGridViewNumericColumn1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dataGridViewNumericColumn1.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.dataGridViewNumericColumn1.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.dataGridViewNumericColumn1.Name = "dataGridViewNumericColumn1";
            // 
            // dataGridViewNumericColumn2
            // 
            this.dataGridViewNumericColumn2.DataPropertyName = "PeakHoldTime";
            this.dataGridViewNumericColumn2.DecimalPlaces = 0;
            resources.ApplyResources(this.dataGridViewNumericColumn2, "dataGridViewNumericColumn2");
            this.dataGridViewNumericColumn2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dataGridViewNumericColumn2.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.dataGridViewNumericColumn2.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.dataGridViewNumericColumn2.Name = "dataGridViewNumericColumn2";
            // 
            // dataGridViewNumericColumn3
            // 
            this.dataGridViewNumericColumn3.DataPropertyName = "PeakFallDbSec";
            this.dataGridViewNumericColumn3.DecimalPlaces = 0;
            resources.ApplyResources(this.dataGridViewNumericColumn3, "dataGridViewNumericColumn3");
            this.dataGridViewNumericColumn3.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dataGridViewNumericColumn3.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.dataGridViewNumericColumn3.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.dataGridViewNumericColumn3.Name = "dataGridViewNumericColumn3";
            // 
            // dataGridViewNumericColumn4
            // 
            this.dataGridViewNumericColumn4.DataPropertyName = "RateHz";
            this.dataGridViewNumericColumn4.DecimalPlaces = 0;
            resources.ApplyResources(this.dataGridViewNumericColumn4, "dataGridViewNumericColumn4");
            this.dataGridViewNumericColumn4.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dataGridViewNumericColumn4.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.dataGridViewNumericColumn4.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.dataGridViewNumericColumn4.Name = "dataGridViewNumericColumn4";
            // 
            // dataGridViewNumericColumn5
            // 
            this.dataGridViewNumericColumn5.DataPropertyName = "LowestDbfs";
            this.dataGridViewNumericColumn5.DecimalPlaces = 0;
            resources.ApplyResources(this.dataGridViewNumericColumn5, "dataGridViewNumericColumn5");
            this.dataGridViewNumericColumn5.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dataGridViewNumericColumn5.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.dataGridViewNumericColumn5.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.dataGridViewNumericColumn5.Name = "dataGridViewNumericColumn5";
            // 
            // lrWaveIndicator
            // 
            this.lrWaveIndicator.Active = false;
            resources.ApplyResources(this.lrWaveIndicator, "lrWaveIndicator");
            this.lrWaveIndicator.EmptyLeft = true;
            this.lrWaveIndicator.EmptyRight = true;
            this.lrWaveIndicator.Error = false;
            this.lrWaveIndicator.LevelMargin = 60F;
            this.lrWaveIndicator.Name = "lrWaveIndicator";
            // 
            // IndicatorInfoSource
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridSettings);
            this.Controls.Add(this.lrWaveIndicator);
            this.Name = "IndicatorInfoSource";
            ((System.ComponentModel.ISupportInitialize)(this.itemsSettingsCollectionBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSettings)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
