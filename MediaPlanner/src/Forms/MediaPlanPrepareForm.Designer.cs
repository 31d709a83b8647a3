namespace MediaPlanner.Forms
{
    partial class MediaPlanPrepareForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaPlanPrepareForm));
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.CommonGroupBox = new System.Windows.Forms.GroupBox();
            this.CommentButton = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.CommentTextBox = new System.Windows.Forms.TextBox();
            this.NameDetailedLabel = new System.Windows.Forms.Label();
            this.NameDetailedTextBox = new System.Windows.Forms.TextBox();
            this.CustomTextLabel = new System.Windows.Forms.Label();
            this.CustonTextTextBox = new System.Windows.Forms.TextBox();
            this.MediaplanTypes = new System.Windows.Forms.ComboBox();
            this.OwnersButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PeriodToDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.OwnersTextBox = new System.Windows.Forms.TextBox();
            this.PeriodFromDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.MediaplanNameTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.SchedulesScalesGroupBox = new System.Windows.Forms.GroupBox();
            this.TariffScalesComboBox = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.NetworksComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.AddScheduleButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveScheduleButton = new System.Windows.Forms.ToolStripButton();
            this.EditScheduleButton = new System.Windows.Forms.ToolStripButton();
            this.RefreshContentButton = new System.Windows.Forms.ToolStripButton();
            this.SchedulesDataGridView = new System.Windows.Forms.DataGridView();
            this.ScheduleName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TariffScaleName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CommonGroupBox.SuspendLayout();
            this.SchedulesScalesGroupBox.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SchedulesDataGridView)).BeginInit();
            this.SuspendLayout();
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
            // CommonGroupBox
            // 
            this.CommonGroupBox.Controls.Add(this.CommentButton);
            this.CommonGroupBox.Controls.Add(this.label9);
            this.CommonGroupBox.Controls.Add(this.CommentTextBox);
            this.CommonGroupBox.Controls.Add(this.NameDetailedLabel);
            this.CommonGroupBox.Controls.Add(this.NameDetailedTextBox);
            this.CommonGroupBox.Controls.Add(this.CustomTextLabel);
            this.CommonGroupBox.Controls.Add(this.CustonTextTextBox);
            this.CommonGroupBox.Controls.Add(this.MediaplanTypes);
            this.CommonGroupBox.Controls.Add(this.OwnersButton);
            this.CommonGroupBox.Controls.Add(this.label2);
            this.CommonGroupBox.Controls.Add(this.label1);
            this.CommonGroupBox.Controls.Add(this.PeriodToDateTimePicker);
            this.CommonGroupBox.Controls.Add(this.OwnersTextBox);
            this.CommonGroupBox.Controls.Add(this.PeriodFromDateTimePicker);
            this.CommonGroupBox.Controls.Add(this.label4);
            this.CommonGroupBox.Controls.Add(this.label6);
            this.CommonGroupBox.Controls.Add(this.label3);
            this.CommonGroupBox.Controls.Add(this.MediaplanNameTextBox);
            this.CommonGroupBox.Controls.Add(this.label5);
            resources.ApplyResources(this.CommonGroupBox, "CommonGroupBox");
            this.CommonGroupBox.Name = "CommonGroupBox";
            this.CommonGroupBox.TabStop = false;
            // 
            // CommentButton
            // 
            resources.ApplyResources(this.CommentButton, "CommentButton");
            this.CommentButton.Name = "CommentButton";
            this.CommentButton.UseVisualStyleBackColor = true;
            this.CommentButton.Click += new System.EventHandler(this.CommentButton_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // CommentTextBox
            // 
            resources.ApplyResources(this.CommentTextBox, "CommentTextBox");
            this.CommentTextBox.Name = "CommentTextBox";
            this.CommentTextBox.ReadOnly = true;
            // 
            // NameDetailedLabel
            // 
            resources.ApplyResources(this.NameDetailedLabel, "NameDetailedLabel");
            this.NameDetailedLabel.Name = "NameDetailedLabel";
            // 
            // NameDetailedTextBox
            // 
            resources.ApplyResources(this.NameDetailedTextBox, "NameDetailedTextBox");
            this.NameDetailedTextBox.Name = "NameDetailedTextBox";
            // 
            // CustomTextLabel
            // 
            resources.ApplyResources(this.CustomTextLabel, "CustomTextLabel");
            this.CustomTextLabel.Name = "CustomTextLabel";
            // 
            // CustonTextTextBox
            // 
            resources.ApplyResources(this.CustonTextTextBox, "CustonTextTextBox");
            this.CustonTextTextBox.Name = "CustonTextTextBox";
            this.CustonTextTextBox.TextChanged += new System.EventHandler(this.OnUserNameTextChanged);
            // 
            // MediaplanTypes
            // 
            this.MediaplanTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MediaplanTypes.FormattingEnabled = true;
            resources.ApplyResources(this.MediaplanTypes, "MediaplanTypes");
            this.MediaplanTypes.Name = "MediaplanTypes";
            this.MediaplanTypes.SelectedIndexChanged += new System.EventHandler(this.MediaplanTypes_SelectedIndexChanged);
            // 
            // OwnersButton
            // 
            resources.ApplyResources(this.OwnersButton, "OwnersButton");
            this.OwnersButton.Name = "OwnersButton";
            this.OwnersButton.UseVisualStyleBackColor = true;
            this.OwnersButton.Click += new System.EventHandler(this.EditOwnersButton_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // PeriodToDateTimePicker
            // 
            resources.ApplyResources(this.PeriodToDateTimePicker, "PeriodToDateTimePicker");
            this.PeriodToDateTimePicker.Name = "PeriodToDateTimePicker";
            // 
            // OwnersTextBox
            // 
            resources.ApplyResources(this.OwnersTextBox, "OwnersTextBox");
            this.OwnersTextBox.Name = "OwnersTextBox";
            this.OwnersTextBox.ReadOnly = true;
            // 
            // PeriodFromDateTimePicker
            // 
            resources.ApplyResources(this.PeriodFromDateTimePicker, "PeriodFromDateTimePicker");
            this.PeriodFromDateTimePicker.Name = "PeriodFromDateTimePicker";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // MediaplanNameTextBox
            // 
            resources.ApplyResources(this.MediaplanNameTextBox, "MediaplanNameTextBox");
            this.MediaplanNameTextBox.Name = "MediaplanNameTextBox";
            this.MediaplanNameTextBox.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // SchedulesScalesGroupBox
            // 
            this.SchedulesScalesGroupBox.Controls.Add(this.TariffScalesComboBox);
            this.SchedulesScalesGroupBox.Controls.Add(this.label8);
            this.SchedulesScalesGroupBox.Controls.Add(this.NetworksComboBox);
            this.SchedulesScalesGroupBox.Controls.Add(this.label7);
            this.SchedulesScalesGroupBox.Controls.Add(this.toolStrip1);
            this.SchedulesScalesGroupBox.Controls.Add(this.SchedulesDataGridView);
            resources.ApplyResources(this.SchedulesScalesGroupBox, "SchedulesScalesGroupBox");
            this.SchedulesScalesGroupBox.Name = "SchedulesScalesGroupBox";
            this.SchedulesScalesGroupBox.TabStop = false;
            // 
            // TariffScalesComboBox
            // 
            this.TariffScalesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TariffScalesComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.TariffScalesComboBox, "TariffScalesComboBox");
            this.TariffScalesComboBox.Name = "TariffScalesComboBox";
            this.TariffScalesComboBox.Sorted = true;
            this.TariffScalesComboBox.SelectedIndexChanged += new System.EventHandler(this.OnTariffScalesIndexChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // NetworksComboBox
            // 
            this.NetworksComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NetworksComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.NetworksComboBox, "NetworksComboBox");
            this.NetworksComboBox.Name = "NetworksComboBox";
            this.NetworksComboBox.Sorted = true;
            this.NetworksComboBox.SelectedIndexChanged += new System.EventHandler(this.OnNetworkIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddScheduleButton,
            this.RemoveScheduleButton,
            this.EditScheduleButton,
            this.RefreshContentButton});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // AddScheduleButton
            // 
            this.AddScheduleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddScheduleButton.Image = global::MediaPlanner.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddScheduleButton, "AddScheduleButton");
            this.AddScheduleButton.Name = "AddScheduleButton";
            this.AddScheduleButton.Click += new System.EventHandler(this.AddScheduleButton_Click);
            // 
            // RemoveScheduleButton
            // 
            this.RemoveScheduleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveScheduleButton.Image = global::MediaPlanner.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveScheduleButton, "RemoveScheduleButton");
            this.RemoveScheduleButton.Name = "RemoveScheduleButton";
            this.RemoveScheduleButton.Click += new System.EventHandler(this.RemoveScheduleButton_Click);
            // 
            // EditScheduleButton
            // 
            this.EditScheduleButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.EditScheduleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditScheduleButton.Image = global::MediaPlanner.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditScheduleButton, "EditScheduleButton");
            this.EditScheduleButton.Name = "EditScheduleButton";
            this.EditScheduleButton.Click += new System.EventHandler(this.EditScheduleButton_Click);
            // 
            // RefreshContentButton
            // 
            this.RefreshContentButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.RefreshContentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.RefreshContentButton, "RefreshContentButton");
            this.RefreshContentButton.Name = "RefreshContentButton";
            // 
            // SchedulesDataGridView
            // 
            this.SchedulesDataGridView.AllowUserToAddRows = false;
            this.SchedulesDataGridView.AllowUserToDeleteRows = false;
            this.SchedulesDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.SchedulesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SchedulesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ScheduleName,
            this.TariffScaleName});
            resources.ApplyResources(this.SchedulesDataGridView, "SchedulesDataGridView");
            this.SchedulesDataGridView.Name = "SchedulesDataGridView";
            this.SchedulesDataGridView.ReadOnly = true;
            this.SchedulesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SchedulesDataGridView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            // 
            // ScheduleName
            // 
            this.ScheduleName.DataPropertyName = "Name";
            resources.ApplyResources(this.ScheduleName, "ScheduleName");
            this.ScheduleName.Name = "ScheduleName";
            this.ScheduleName.ReadOnly = true;
            // 
            // TariffScaleName
            // 
            this.TariffScaleName.DataPropertyName = "TariffScaleName";
            resources.ApplyResources(this.TariffScaleName, "TariffScaleName");
            this.TariffScaleName.Name = "TariffScaleName";
            this.TariffScaleName.ReadOnly = true;
            // 
            // MediaPlanPrepareForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SchedulesScalesGroupBox);
            this.Controls.Add(this.CommonGroupBox);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.ApplyBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MediaPlanPrepareForm";
            this.ShowInTaskbar = false;
            this.CommonGroupBox.ResumeLayout(false);
            this.CommonGroupBox.PerformLayout();
            this.SchedulesScalesGroupBox.ResumeLayout(false);
            this.SchedulesScalesGroupBox.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SchedulesDataGridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Button ApplyBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.GroupBox CommonGroupBox;
        private System.Windows.Forms.ComboBox MediaplanTypes;
        private System.Windows.Forms.Button OwnersButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker PeriodToDateTimePicker;
        private System.Windows.Forms.TextBox OwnersTextBox;
        private System.Windows.Forms.DateTimePicker PeriodFromDateTimePicker;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox MediaplanNameTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox SchedulesScalesGroupBox;
        private System.Windows.Forms.ComboBox TariffScalesComboBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox NetworksComboBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton AddScheduleButton;
        private System.Windows.Forms.ToolStripButton RemoveScheduleButton;
        private System.Windows.Forms.ToolStripButton EditScheduleButton;
        private System.Windows.Forms.ToolStripButton RefreshContentButton;
        private System.Windows.Forms.DataGridView SchedulesDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScheduleName;
        private System.Windows.Forms.DataGridViewTextBoxColumn TariffScaleName;
        private System.Windows.Forms.Label CustomTextLabel;
        private System.Windows.Forms.TextBox CustonTextTextBox;
        private System.Windows.Forms.Label NameDetailedLabel;
        private System.Windows.Forms.TextBox NameDetailedTextBox;
        private System.Windows.Forms.Button CommentButton;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox CommentTextBox;
    }
}
