namespace MediaPlanner.Forms
{
    partial class DaypartEditForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DaypartEditForm));
            this._nameLabel = new System.Windows.Forms.Label();
            this._nameTextBox = new System.Windows.Forms.TextBox();
            this._endTimeLabel = new System.Windows.Forms.Label();
            this._beginTimeLabel = new System.Windows.Forms.Label();
            this._mondayCheckBox = new System.Windows.Forms.CheckBox();
            this._tuesdayCheckBox = new System.Windows.Forms.CheckBox();
            this._wednesdayCheckBox = new System.Windows.Forms.CheckBox();
            this._thursdayCheckBox = new System.Windows.Forms.CheckBox();
            this._fridayCheckBox = new System.Windows.Forms.CheckBox();
            this._saturdayCheckBox = new System.Windows.Forms.CheckBox();
            this._sundayCheckBox = new System.Windows.Forms.CheckBox();
            this._workdaysCheckBox = new System.Windows.Forms.CheckBox();
            this._weekendsCheckBox = new System.Windows.Forms.CheckBox();
            this._dayOfWeekGroupBox = new System.Windows.Forms.GroupBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._advertisingBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this._newsBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this._showBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this._musicBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this._untypedBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this._onlyFilledRowsBtn = new System.Windows.Forms.ToolStripButton();
            this._onlyFilledColumnsBtn = new System.Windows.Forms.ToolStripButton();
            this._showBlocksLabel = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._startTimeHourComboBox = new System.Windows.Forms.ComboBox();
            this._startTimeMinuteComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this._endTimeMinuteComboBox = new System.Windows.Forms.ComboBox();
            this._endTimeHourComboBox = new System.Windows.Forms.ComboBox();
            this._dayOfWeekGroupBox.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _nameLabel
            // 
            resources.ApplyResources(this._nameLabel, "_nameLabel");
            this._nameLabel.Name = "_nameLabel";
            // 
            // _nameTextBox
            // 
            resources.ApplyResources(this._nameTextBox, "_nameTextBox");
            this._nameTextBox.Name = "_nameTextBox";
            // 
            // _endTimeLabel
            // 
            resources.ApplyResources(this._endTimeLabel, "_endTimeLabel");
            this._endTimeLabel.Name = "_endTimeLabel";
            // 
            // _beginTimeLabel
            // 
            resources.ApplyResources(this._beginTimeLabel, "_beginTimeLabel");
            this._beginTimeLabel.Name = "_beginTimeLabel";
            // 
            // _mondayCheckBox
            // 
            resources.ApplyResources(this._mondayCheckBox, "_mondayCheckBox");
            this._mondayCheckBox.Name = "_mondayCheckBox";
            this._mondayCheckBox.UseVisualStyleBackColor = true;
            this._mondayCheckBox.CheckedChanged += new System.EventHandler(this.AnyWorkDayCheckBox_CheckedChanged);
            // 
            // _tuesdayCheckBox
            // 
            resources.ApplyResources(this._tuesdayCheckBox, "_tuesdayCheckBox");
            this._tuesdayCheckBox.Name = "_tuesdayCheckBox";
            this._tuesdayCheckBox.UseVisualStyleBackColor = true;
            this._tuesdayCheckBox.CheckedChanged += new System.EventHandler(this.AnyWorkDayCheckBox_CheckedChanged);
            // 
            // _wednesdayCheckBox
            // 
            resources.ApplyResources(this._wednesdayCheckBox, "_wednesdayCheckBox");
            this._wednesdayCheckBox.Name = "_wednesdayCheckBox";
            this._wednesdayCheckBox.UseVisualStyleBackColor = true;
            this._wednesdayCheckBox.CheckedChanged += new System.EventHandler(this.AnyWorkDayCheckBox_CheckedChanged);
            // 
            // _thursdayCheckBox
            // 
            resources.ApplyResources(this._thursdayCheckBox, "_thursdayCheckBox");
            this._thursdayCheckBox.Name = "_thursdayCheckBox";
            this._thursdayCheckBox.UseVisualStyleBackColor = true;
            this._thursdayCheckBox.CheckedChanged += new System.EventHandler(this.AnyWorkDayCheckBox_CheckedChanged);
            // 
            // _fridayCheckBox
            // 
            resources.ApplyResources(this._fridayCheckBox, "_fridayCheckBox");
            this._fridayCheckBox.Name = "_fridayCheckBox";
            this._fridayCheckBox.UseVisualStyleBackColor = true;
            this._fridayCheckBox.CheckedChanged += new System.EventHandler(this.AnyWorkDayCheckBox_CheckedChanged);
            // 
            // _saturdayCheckBox
            // 
            resources.ApplyResources(this._saturdayCheckBox, "_saturdayCheckBox");
            this._saturdayCheckBox.Name = "_saturdayCheckBox";
            this._saturdayCheckBox.UseVisualStyleBackColor = true;
            this._saturdayCheckBox.CheckedChanged += new System.EventHandler(this.AnyWeekendCheckBox_CheckedChanged);
            // 
            // _sundayCheckBox
            // 
            resources.ApplyResources(this._sundayCheckBox, "_sundayCheckBox");
            this._sundayCheckBox.Name = "_sundayCheckBox";
            this._sundayCheckBox.UseVisualStyleBackColor = true;
            this._sundayCheckBox.CheckedChanged += new System.EventHandler(this.AnyWeekendCheckBox_CheckedChanged);
            // 
            // _workdaysCheckBox
            // 
            resources.ApplyResources(this._workdaysCheckBox, "_workdaysCheckBox");
            this._workdaysCheckBox.Name = "_workdaysCheckBox";
            this._workdaysCheckBox.UseVisualStyleBackColor = true;
            this._workdaysCheckBox.CheckedChanged += new System.EventHandler(this.WorkdaysCheckBox_CheckedChanged);
            // 
            // _weekendsCheckBox
            // 
            resources.ApplyResources(this._weekendsCheckBox, "_weekendsCheckBox");
            this._weekendsCheckBox.Name = "_weekendsCheckBox";
            this._weekendsCheckBox.UseVisualStyleBackColor = true;
            this._weekendsCheckBox.CheckedChanged += new System.EventHandler(this.WeekendsCheckBox_CheckedChanged);
            // 
            // _dayOfWeekGroupBox
            // 
            this._dayOfWeekGroupBox.Controls.Add(this._weekendsCheckBox);
            this._dayOfWeekGroupBox.Controls.Add(this._mondayCheckBox);
            this._dayOfWeekGroupBox.Controls.Add(this._workdaysCheckBox);
            this._dayOfWeekGroupBox.Controls.Add(this._sundayCheckBox);
            this._dayOfWeekGroupBox.Controls.Add(this._saturdayCheckBox);
            this._dayOfWeekGroupBox.Controls.Add(this._fridayCheckBox);
            this._dayOfWeekGroupBox.Controls.Add(this._thursdayCheckBox);
            this._dayOfWeekGroupBox.Controls.Add(this._wednesdayCheckBox);
            this._dayOfWeekGroupBox.Controls.Add(this._tuesdayCheckBox);
            resources.ApplyResources(this._dayOfWeekGroupBox, "_dayOfWeekGroupBox");
            this._dayOfWeekGroupBox.Name = "_dayOfWeekGroupBox";
            this._dayOfWeekGroupBox.TabStop = false;
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._advertisingBlocksBtn,
            this._newsBlocksBtn,
            this._showBlocksBtn,
            this._musicBlocksBtn,
            this._untypedBlocksBtn,
            this._onlyFilledRowsBtn,
            this._onlyFilledColumnsBtn});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // _advertisingBlocksBtn
            // 
            this._advertisingBlocksBtn.Checked = true;
            this._advertisingBlocksBtn.CheckOnClick = true;
            this._advertisingBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this._advertisingBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._advertisingBlocksBtn.Image = global::MediaPlanner.Properties.Resources.advertisment_ru;
            resources.ApplyResources(this._advertisingBlocksBtn, "_advertisingBlocksBtn");
            this._advertisingBlocksBtn.Name = "_advertisingBlocksBtn";
            // 
            // _newsBlocksBtn
            // 
            this._newsBlocksBtn.Checked = true;
            this._newsBlocksBtn.CheckOnClick = true;
            this._newsBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this._newsBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._newsBlocksBtn.Image = global::MediaPlanner.Properties.Resources.news_ru;
            resources.ApplyResources(this._newsBlocksBtn, "_newsBlocksBtn");
            this._newsBlocksBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this._newsBlocksBtn.Name = "_newsBlocksBtn";
            // 
            // _showBlocksBtn
            // 
            this._showBlocksBtn.Checked = true;
            this._showBlocksBtn.CheckOnClick = true;
            this._showBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this._showBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._showBlocksBtn.Image = global::MediaPlanner.Properties.Resources.blab_ru;
            resources.ApplyResources(this._showBlocksBtn, "_showBlocksBtn");
            this._showBlocksBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this._showBlocksBtn.Name = "_showBlocksBtn";
            // 
            // _musicBlocksBtn
            // 
            this._musicBlocksBtn.Checked = true;
            this._musicBlocksBtn.CheckOnClick = true;
            this._musicBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this._musicBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._musicBlocksBtn.Image = global::MediaPlanner.Properties.Resources.music_ru;
            resources.ApplyResources(this._musicBlocksBtn, "_musicBlocksBtn");
            this._musicBlocksBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this._musicBlocksBtn.Name = "_musicBlocksBtn";
            // 
            // _untypedBlocksBtn
            // 
            this._untypedBlocksBtn.Checked = true;
            this._untypedBlocksBtn.CheckOnClick = true;
            this._untypedBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this._untypedBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this._untypedBlocksBtn, "_untypedBlocksBtn");
            this._untypedBlocksBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this._untypedBlocksBtn.Name = "_untypedBlocksBtn";
            // 
            // _onlyFilledRowsBtn
            // 
            this._onlyFilledRowsBtn.CheckOnClick = true;
            this._onlyFilledRowsBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this._onlyFilledRowsBtn, "_onlyFilledRowsBtn");
            this._onlyFilledRowsBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this._onlyFilledRowsBtn.Name = "_onlyFilledRowsBtn";
            // 
            // _onlyFilledColumnsBtn
            // 
            this._onlyFilledColumnsBtn.CheckOnClick = true;
            this._onlyFilledColumnsBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this._onlyFilledColumnsBtn, "_onlyFilledColumnsBtn");
            this._onlyFilledColumnsBtn.Name = "_onlyFilledColumnsBtn";
            // 
            // _showBlocksLabel
            // 
            resources.ApplyResources(this._showBlocksLabel, "_showBlocksLabel");
            this._showBlocksLabel.Name = "_showBlocksLabel";
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _startTimeHourComboBox
            // 
            this._startTimeHourComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._startTimeHourComboBox, "_startTimeHourComboBox");
            this._startTimeHourComboBox.Name = "_startTimeHourComboBox";
            // 
            // _startTimeMinuteComboBox
            // 
            this._startTimeMinuteComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._startTimeMinuteComboBox, "_startTimeMinuteComboBox");
            this._startTimeMinuteComboBox.Name = "_startTimeMinuteComboBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _endTimeMinuteComboBox
            // 
            this._endTimeMinuteComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._endTimeMinuteComboBox, "_endTimeMinuteComboBox");
            this._endTimeMinuteComboBox.Name = "_endTimeMinuteComboBox";
            // 
            // _endTimeHourComboBox
            // 
            this._endTimeHourComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._endTimeHourComboBox, "_endTimeHourComboBox");
            this._endTimeHourComboBox.Name = "_endTimeHourComboBox";
            // 
            // DaypartEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._endTimeMinuteComboBox);
            this.Controls.Add(this._endTimeHourComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._startTimeMinuteComboBox);
            this.Controls.Add(this._startTimeHourComboBox);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._showBlocksLabel);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this._dayOfWeekGroupBox);
            this.Controls.Add(this._nameLabel);
            this.Controls.Add(this._nameTextBox);
            this.Controls.Add(this._endTimeLabel);
            this.Controls.Add(this._beginTimeLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DaypartEditForm";
            this._dayOfWeekGroupBox.ResumeLayout(false);
            this._dayOfWeekGroupBox.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label _nameLabel;
        private System.Windows.Forms.TextBox _nameTextBox;
        private System.Windows.Forms.Label _endTimeLabel;
        private System.Windows.Forms.Label _beginTimeLabel;
        private System.Windows.Forms.CheckBox _mondayCheckBox;
        private System.Windows.Forms.CheckBox _tuesdayCheckBox;
        private System.Windows.Forms.CheckBox _wednesdayCheckBox;
        private System.Windows.Forms.CheckBox _thursdayCheckBox;
        private System.Windows.Forms.CheckBox _fridayCheckBox;
        private System.Windows.Forms.CheckBox _saturdayCheckBox;
        private System.Windows.Forms.CheckBox _sundayCheckBox;
        private System.Windows.Forms.CheckBox _workdaysCheckBox;
        private System.Windows.Forms.CheckBox _weekendsCheckBox;
        private System.Windows.Forms.GroupBox _dayOfWeekGroupBox;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton _advertisingBlocksBtn;
        private System.Windows.Forms.ToolStripButton _newsBlocksBtn;
        private System.Windows.Forms.ToolStripButton _showBlocksBtn;
        private System.Windows.Forms.ToolStripButton _musicBlocksBtn;
        private System.Windows.Forms.ToolStripButton _untypedBlocksBtn;
        private System.Windows.Forms.Label _showBlocksLabel;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.ComboBox _startTimeHourComboBox;
        private System.Windows.Forms.ComboBox _startTimeMinuteComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox _endTimeMinuteComboBox;
        private System.Windows.Forms.ComboBox _endTimeHourComboBox;
        private System.Windows.Forms.ToolStripButton _onlyFilledRowsBtn;
        private System.Windows.Forms.ToolStripButton _onlyFilledColumnsBtn;
    }
}
