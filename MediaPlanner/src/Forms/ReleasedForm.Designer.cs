using System.Windows.Forms;

namespace MediaPlanner.Forms
{
    partial class ReleasedForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReleasedForm));
            this.selectReleasedBtn = new System.Windows.Forms.Button();
            this.endLabel = new System.Windows.Forms.Label();
            this.beginLabel = new System.Windows.Forms.Label();
            this.endDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.beginDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.rangeBox = new System.Windows.Forms.GroupBox();
            this.releasedHistoryLabel = new System.Windows.Forms.Label();
            this.releasedGridView = new System.Windows.Forms.DataGridView();
            this.SpotId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SpotName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScheduledCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Released = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualRelease = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnScheduled = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsRelease = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label3 = new System.Windows.Forms.Label();
            this.NetworksList = new System.Windows.Forms.ComboBox();
            this.Apply = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.moreInfoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mediaplanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SchedulesList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rangeBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.releasedGridView)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectReleasedBtn
            // 
            resources.ApplyResources(this.selectReleasedBtn, "selectReleasedBtn");
            this.selectReleasedBtn.Name = "selectReleasedBtn";
            this.selectReleasedBtn.UseVisualStyleBackColor = true;
            this.selectReleasedBtn.Click += new System.EventHandler(this.selectReleasedBtn_Click);
            // 
            // endLabel
            // 
            resources.ApplyResources(this.endLabel, "endLabel");
            this.endLabel.Name = "endLabel";
            // 
            // beginLabel
            // 
            resources.ApplyResources(this.beginLabel, "beginLabel");
            this.beginLabel.Name = "beginLabel";
            // 
            // endDateTimePicker
            // 
            resources.ApplyResources(this.endDateTimePicker, "endDateTimePicker");
            this.endDateTimePicker.Name = "endDateTimePicker";
            // 
            // beginDateTimePicker
            // 
            resources.ApplyResources(this.beginDateTimePicker, "beginDateTimePicker");
            this.beginDateTimePicker.Name = "beginDateTimePicker";
            // 
            // rangeBox
            // 
            resources.ApplyResources(this.rangeBox, "rangeBox");
            this.rangeBox.Controls.Add(this.selectReleasedBtn);
            this.rangeBox.Controls.Add(this.endLabel);
            this.rangeBox.Controls.Add(this.beginLabel);
            this.rangeBox.Controls.Add(this.endDateTimePicker);
            this.rangeBox.Controls.Add(this.beginDateTimePicker);
            this.rangeBox.Name = "rangeBox";
            this.rangeBox.TabStop = false;
            // 
            // releasedHistoryLabel
            // 
            resources.ApplyResources(this.releasedHistoryLabel, "releasedHistoryLabel");
            this.releasedHistoryLabel.Name = "releasedHistoryLabel";
            // 
            // releasedGridView
            // 
            this.releasedGridView.AllowUserToAddRows = false;
            this.releasedGridView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.releasedGridView, "releasedGridView");
            this.releasedGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.releasedGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.releasedGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.releasedGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SpotId,
            this.SpotName,
            this.ScheduledCount,
            this.Released,
            this.ActualRelease,
            this.UnScheduled,
            this.Count,
            this.IsRelease});
            this.releasedGridView.MultiSelect = false;
            this.releasedGridView.Name = "releasedGridView";
            this.releasedGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.releasedGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnCellMouseClick);
            this.releasedGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.OnCellFormatting);
            // 
            // SpotId
            // 
            this.SpotId.DataPropertyName = "Id";
            resources.ApplyResources(this.SpotId, "SpotId");
            this.SpotId.Name = "SpotId";
            this.SpotId.ReadOnly = true;
            // 
            // SpotName
            // 
            this.SpotName.DataPropertyName = "Name";
            resources.ApplyResources(this.SpotName, "SpotName");
            this.SpotName.Name = "SpotName";
            this.SpotName.ReadOnly = true;
            // 
            // ScheduledCount
            // 
            this.ScheduledCount.DataPropertyName = "ScheduledCount";
            resources.ApplyResources(this.ScheduledCount, "ScheduledCount");
            this.ScheduledCount.Name = "ScheduledCount";
            this.ScheduledCount.ReadOnly = true;
            // 
            // Released
            // 
            this.Released.DataPropertyName = "ReleasedCount";
            resources.ApplyResources(this.Released, "Released");
            this.Released.Name = "Released";
            this.Released.ReadOnly = true;
            // 
            // ActualRelease
            // 
            this.ActualRelease.DataPropertyName = "UnReleasedCount";
            resources.ApplyResources(this.ActualRelease, "ActualRelease");
            this.ActualRelease.Name = "ActualRelease";
            this.ActualRelease.ReadOnly = true;
            // 
            // UnScheduled
            // 
            this.UnScheduled.DataPropertyName = "UnScheduledCount";
            resources.ApplyResources(this.UnScheduled, "UnScheduled");
            this.UnScheduled.Name = "UnScheduled";
            this.UnScheduled.ReadOnly = true;
            // 
            // Count
            // 
            this.Count.DataPropertyName = "CommonCount";
            resources.ApplyResources(this.Count, "Count");
            this.Count.Name = "Count";
            this.Count.ReadOnly = true;
            // 
            // IsRelease
            // 
            this.IsRelease.DataPropertyName = "IsRelease";
            resources.ApplyResources(this.IsRelease, "IsRelease");
            this.IsRelease.Name = "IsRelease";
            this.IsRelease.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Id";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Name";
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "ReleasedCount";
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "UnReleasedCount";
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "UnScheduledCount";
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "Count";
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // NetworksList
            // 
            this.NetworksList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NetworksList.FormattingEnabled = true;
            resources.ApplyResources(this.NetworksList, "NetworksList");
            this.NetworksList.Name = "NetworksList";
            this.NetworksList.SelectedIndexChanged += new System.EventHandler(this.OnNetworkChanged);
            // 
            // Apply
            // 
            resources.ApplyResources(this.Apply, "Apply");
            this.Apply.Name = "Apply";
            this.Apply.UseVisualStyleBackColor = true;
            this.Apply.Click += new System.EventHandler(this.Apply_Click);
            // 
            // Cancel
            // 
            resources.ApplyResources(this.Cancel, "Cancel");
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Name = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moreInfoMenuItem,
            this.mediaplanMenuItem});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // moreInfoMenuItem
            // 
            this.moreInfoMenuItem.Name = "moreInfoMenuItem";
            resources.ApplyResources(this.moreInfoMenuItem, "moreInfoMenuItem");
            this.moreInfoMenuItem.Click += new System.EventHandler(this.OnShowMoreInfo);
            // 
            // mediaplanMenuItem
            // 
            this.mediaplanMenuItem.Name = "mediaplanMenuItem";
            resources.ApplyResources(this.mediaplanMenuItem, "mediaplanMenuItem");
            // 
            // SchedulesList
            // 
            this.SchedulesList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SchedulesList.FormattingEnabled = true;
            resources.ApplyResources(this.SchedulesList, "SchedulesList");
            this.SchedulesList.Name = "SchedulesList";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ReleasedForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SchedulesList);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Apply);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.NetworksList);
            this.Controls.Add(this.releasedGridView);
            this.Controls.Add(this.rangeBox);
            this.Controls.Add(this.releasedHistoryLabel);
            this.Name = "ReleasedForm";
            this.ShowInTaskbar = false;
            this.rangeBox.ResumeLayout(false);
            this.rangeBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.releasedGridView)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
