using NetHelpers;

namespace Scheduler
{
    partial class PeriodicTimeEditor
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeriodicTimeEditor));
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.panWeekDays = new System.Windows.Forms.Panel();
        this.chkSu = new System.Windows.Forms.CheckBox();
        this.chkSa = new System.Windows.Forms.CheckBox();
        this.chkFr = new System.Windows.Forms.CheckBox();
        this.chkTh = new System.Windows.Forms.CheckBox();
        this.chkWe = new System.Windows.Forms.CheckBox();
        this.chkTu = new System.Windows.Forms.CheckBox();
        this.chkMo = new System.Windows.Forms.CheckBox();
        this.cmbPeriodicityStartingMethod = new System.Windows.Forms.ComboBox();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.panel2 = new System.Windows.Forms.Panel();
        this.panOneTime = new System.Windows.Forms.Panel();
        this.lblTime = new System.Windows.Forms.Label();
        this.tStartTime = new System.Windows.Forms.DateTimePicker();
        this.panEvery = new System.Windows.Forms.Panel();
        this.label3 = new System.Windows.Forms.Label();
        this.cmbCount = new System.Windows.Forms.ComboBox();
        this.numCount = new System.Windows.Forms.NumericUpDown();
        this.panTimerange = new System.Windows.Forms.Panel();
        this.chkAllDay = new System.Windows.Forms.CheckBox();
        this.label5 = new System.Windows.Forms.Label();
        this.tPeriodTo = new System.Windows.Forms.DateTimePicker();
        this.tPeriodWith = new System.Windows.Forms.DateTimePicker();
        this.lblPeriod = new System.Windows.Forms.Label();
        this.cmbDuringTheDayStartingMethod = new System.Windows.Forms.ComboBox();
        this.chkCheckMissedEvents = new System.Windows.Forms.CheckBox();
        this.groupBox3 = new System.Windows.Forms.GroupBox();
        this.label6 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.dPeriodTo = new System.Windows.Forms.DateTimePicker();
        this.dPeriodWith = new System.Windows.Forms.DateTimePicker();
        this.lblInfo = new System.Windows.Forms.Label();
        this.tmrInfo = new System.Windows.Forms.Timer(this.components);
        this.label1 = new System.Windows.Forms.Label();
        this.WaitAfterProgramStart = new System.Windows.Forms.DateTimePicker();
        this.groupBox1.SuspendLayout();
        this.panWeekDays.SuspendLayout();
        this.groupBox2.SuspendLayout();
        this.panel2.SuspendLayout();
        this.panOneTime.SuspendLayout();
        this.panEvery.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numCount)).BeginInit();
        this.panTimerange.SuspendLayout();
        this.groupBox3.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox1
        // 
        resources.ApplyResources(this.groupBox1, "groupBox1");
        this.groupBox1.Controls.Add(this.panWeekDays);
        this.groupBox1.Controls.Add(this.cmbPeriodicityStartingMethod);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabStop = false;
        // 
        // panWeekDays
        // 
        resources.ApplyResources(this.panWeekDays, "panWeekDays");
        this.panWeekDays.Controls.Add(this.chkSu);
        this.panWeekDays.Controls.Add(this.chkSa);
        this.panWeekDays.Controls.Add(this.chkFr);
        this.panWeekDays.Controls.Add(this.chkTh);
        this.panWeekDays.Controls.Add(this.chkWe);
        this.panWeekDays.Controls.Add(this.chkTu);
        this.panWeekDays.Controls.Add(this.chkMo);
        this.panWeekDays.Name = "panWeekDays";
        // 
        // chkSu
        // 
        resources.ApplyResources(this.chkSu, "chkSu");
        this.chkSu.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.chkSu.Name = "chkSu";
        this.chkSu.UseVisualStyleBackColor = true;
        // 
        // chkSa
        // 
        resources.ApplyResources(this.chkSa, "chkSa");
        this.chkSa.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.chkSa.Name = "chkSa";
        this.chkSa.UseVisualStyleBackColor = true;
        // 
        // chkFr
        // 
        resources.ApplyResources(this.chkFr, "chkFr");
        this.chkFr.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.chkFr.Name = "chkFr";
        this.chkFr.UseVisualStyleBackColor = true;
        // 
        // chkTh
        // 
        resources.ApplyResources(this.chkTh, "chkTh");
        this.chkTh.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.chkTh.Name = "chkTh";
        this.chkTh.UseVisualStyleBackColor = true;
        // 
        // chkWe
        // 
        resources.ApplyResources(this.chkWe, "chkWe");
        this.chkWe.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.chkWe.Name = "chkWe";
        this.chkWe.UseVisualStyleBackColor = true;
        // 
        // chkTu
        // 
        resources.ApplyResources(this.chkTu, "chkTu");
        this.chkTu.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.chkTu.Name = "chkTu";
        this.chkTu.UseVisualStyleBackColor = true;
        // 
        // chkMo
        // 
        resources.ApplyResources(this.chkMo, "chkMo");
        this.chkMo.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.chkMo.Name = "chkMo";
        this.chkMo.UseVisualStyleBackColor = true;
        // 
        // cmbPeriodicityStartingMethod
        // 
        resources.ApplyResources(this.cmbPeriodicityStartingMethod, "cmbPeriodicityStartingMethod");
        this.cmbPeriodicityStartingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbPeriodicityStartingMethod.FormattingEnabled = true;
        this.cmbPeriodicityStartingMethod.Items.AddRange(new object[] {
            resources.GetString("cmbPeriodicityStartingMethod.Items"),
            resources.GetString("cmbPeriodicityStartingMethod.Items1")});
        this.cmbPeriodicityStartingMethod.Name = "cmbPeriodicityStartingMethod";
        this.cmbPeriodicityStartingMethod.SelectedIndexChanged += new System.EventHandler(this.cmbPeriodicityStartingMethod_SelectedIndexChanged);
        // 
        // groupBox2
        // 
        resources.ApplyResources(this.groupBox2, "groupBox2");
        this.groupBox2.Controls.Add(this.panel2);
        this.groupBox2.Controls.Add(this.panTimerange);
        this.groupBox2.Controls.Add(this.cmbDuringTheDayStartingMethod);
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.TabStop = false;
        // 
        // panel2
        // 
        resources.ApplyResources(this.panel2, "panel2");
        this.panel2.Controls.Add(this.panOneTime);
        this.panel2.Controls.Add(this.panEvery);
        this.panel2.Name = "panel2";
        // 
        // panOneTime
        // 
        resources.ApplyResources(this.panOneTime, "panOneTime");
        this.panOneTime.Controls.Add(this.lblTime);
        this.panOneTime.Controls.Add(this.tStartTime);
        this.panOneTime.Name = "panOneTime";
        // 
        // lblTime
        // 
        resources.ApplyResources(this.lblTime, "lblTime");
        this.lblTime.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.lblTime.Name = "lblTime";
        this.lblTime.Click += new System.EventHandler(this.lblTime_Click);
        // 
        // tStartTime
        // 
        resources.ApplyResources(this.tStartTime, "tStartTime");
        this.tStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
        this.tStartTime.Name = "tStartTime";
        this.tStartTime.ShowUpDown = true;
        // 
        // panEvery
        // 
        resources.ApplyResources(this.panEvery, "panEvery");
        this.panEvery.Controls.Add(this.label3);
        this.panEvery.Controls.Add(this.cmbCount);
        this.panEvery.Controls.Add(this.numCount);
        this.panEvery.Name = "panEvery";
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.label3.Name = "label3";
        // 
        // cmbCount
        // 
        resources.ApplyResources(this.cmbCount, "cmbCount");
        this.cmbCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbCount.FormattingEnabled = true;
        this.cmbCount.Items.AddRange(new object[] {
            resources.GetString("cmbCount.Items"),
            resources.GetString("cmbCount.Items1"),
            resources.GetString("cmbCount.Items2")});
        this.cmbCount.Name = "cmbCount";
        this.cmbCount.SelectedIndexChanged += new System.EventHandler(this.cmbCount_SelectedIndexChanged);
        // 
        // numCount
        // 
        resources.ApplyResources(this.numCount, "numCount");
        this.numCount.Name = "numCount";
        // 
        // panTimerange
        // 
        resources.ApplyResources(this.panTimerange, "panTimerange");
        this.panTimerange.Controls.Add(this.chkAllDay);
        this.panTimerange.Controls.Add(this.label5);
        this.panTimerange.Controls.Add(this.tPeriodTo);
        this.panTimerange.Controls.Add(this.tPeriodWith);
        this.panTimerange.Controls.Add(this.lblPeriod);
        this.panTimerange.Name = "panTimerange";
        // 
        // chkAllDay
        // 
        resources.ApplyResources(this.chkAllDay, "chkAllDay");
        this.chkAllDay.Checked = true;
        this.chkAllDay.CheckState = System.Windows.Forms.CheckState.Checked;
        this.chkAllDay.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.chkAllDay.Name = "chkAllDay";
        this.chkAllDay.UseVisualStyleBackColor = true;
        this.chkAllDay.CheckedChanged += new System.EventHandler(this.chkAllDay_CheckedChanged);
        // 
        // label5
        // 
        resources.ApplyResources(this.label5, "label5");
        this.label5.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.label5.Name = "label5";
        // 
        // tPeriodTo
        // 
        resources.ApplyResources(this.tPeriodTo, "tPeriodTo");
        this.tPeriodTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
        this.tPeriodTo.Name = "tPeriodTo";
        this.tPeriodTo.ShowUpDown = true;
        this.tPeriodTo.Value = new System.DateTime(2013, 3, 5, 0, 0, 0, 0);
        // 
        // tPeriodWith
        // 
        resources.ApplyResources(this.tPeriodWith, "tPeriodWith");
        this.tPeriodWith.Format = System.Windows.Forms.DateTimePickerFormat.Time;
        this.tPeriodWith.Name = "tPeriodWith";
        this.tPeriodWith.ShowUpDown = true;
        this.tPeriodWith.Value = new System.DateTime(2013, 3, 5, 0, 0, 0, 0);
        this.tPeriodWith.ValueChanged += new System.EventHandler(this.tPeriodWith_ValueChanged);
        // 
        // lblPeriod
        // 
        resources.ApplyResources(this.lblPeriod, "lblPeriod");
        this.lblPeriod.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.lblPeriod.Name = "lblPeriod";
        // 
        // cmbDuringTheDayStartingMethod
        // 
        resources.ApplyResources(this.cmbDuringTheDayStartingMethod, "cmbDuringTheDayStartingMethod");
        this.cmbDuringTheDayStartingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbDuringTheDayStartingMethod.FormattingEnabled = true;
        this.cmbDuringTheDayStartingMethod.Items.AddRange(new object[] {
            resources.GetString("cmbDuringTheDayStartingMethod.Items"),
            resources.GetString("cmbDuringTheDayStartingMethod.Items1")});
        this.cmbDuringTheDayStartingMethod.Name = "cmbDuringTheDayStartingMethod";
        this.cmbDuringTheDayStartingMethod.SelectedIndexChanged += new System.EventHandler(this.cmbDuringTheDayStartingMethod_SelectedIndexChanged);
        // 
        // chkCheckMissedEvents
        // 
        resources.ApplyResources(this.chkCheckMissedEvents, "chkCheckMissedEvents");
        this.chkCheckMissedEvents.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.chkCheckMissedEvents.Name = "chkCheckMissedEvents";
        this.chkCheckMissedEvents.UseVisualStyleBackColor = true;
        // 
        // groupBox3
        // 
        resources.ApplyResources(this.groupBox3, "groupBox3");
        this.groupBox3.Controls.Add(this.label6);
        this.groupBox3.Controls.Add(this.label4);
        this.groupBox3.Controls.Add(this.dPeriodTo);
        this.groupBox3.Controls.Add(this.dPeriodWith);
        this.groupBox3.Name = "groupBox3";
        this.groupBox3.TabStop = false;
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.label6.Name = "label6";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.label4.Name = "label4";
        // 
        // dPeriodTo
        // 
        resources.ApplyResources(this.dPeriodTo, "dPeriodTo");
        this.dPeriodTo.Checked = false;
        this.dPeriodTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        this.dPeriodTo.Name = "dPeriodTo";
        this.dPeriodTo.ShowCheckBox = true;
        // 
        // dPeriodWith
        // 
        resources.ApplyResources(this.dPeriodWith, "dPeriodWith");
        this.dPeriodWith.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        this.dPeriodWith.Name = "dPeriodWith";
        this.dPeriodWith.ValueChanged += new System.EventHandler(this.dPeriodWith_ValueChanged);
        // 
        // lblInfo
        // 
        resources.ApplyResources(this.lblInfo, "lblInfo");
        this.lblInfo.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.lblInfo.Name = "lblInfo";
        // 
        // tmrInfo
        // 
        this.tmrInfo.Enabled = true;
        this.tmrInfo.Interval = 1000;
        this.tmrInfo.Tick += new System.EventHandler(this.tmrInfo_Tick);
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.ImageKey = Scheduler.Properties.Scheduler.txt_EveryCount;
        this.label1.Name = "label1";
        // 
        // WaitAfterProgramStart
        // 
        resources.ApplyResources(this.WaitAfterProgramStart, "WaitAfterProgramStart");
        this.WaitAfterProgramStart.Format = System.Windows.Forms.DateTimePickerFormat.Time;
        this.WaitAfterProgramStart.Name = "WaitAfterProgramStart";
        this.WaitAfterProgramStart.ShowUpDown = true;
        this.WaitAfterProgramStart.Value = new System.DateTime(2013, 3, 5, 0, 0, 0, 0);
        this.WaitAfterProgramStart.ValueChanged += new System.EventHandler(this.tPeriodWith_ValueChanged);
        // 
        // PeriodicTimeEditor
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.chkCheckMissedEvents);
        this.Controls.Add(this.lblInfo);
        this.Controls.Add(this.groupBox3);
        this.Controls.Add(this.WaitAfterProgramStart);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.groupBox2);
        this.Controls.Add(this.groupBox1);
        this.MinimumSize = new System.Drawing.Size(500, 0);
        this.Name = "PeriodicTimeEditor";
        this.groupBox1.ResumeLayout(false);
        this.panWeekDays.ResumeLayout(false);
        this.panWeekDays.PerformLayout();
        this.groupBox2.ResumeLayout(false);
        this.panel2.ResumeLayout(false);
        this.panOneTime.ResumeLayout(false);
        this.panOneTime.PerformLayout();
        this.panEvery.ResumeLayout(false);
        this.panEvery.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numCount)).EndInit();
        this.panTimerange.ResumeLayout(false);
        this.panTimerange.PerformLayout();
        this.groupBox3.ResumeLayout(false);
        this.groupBox3.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panWeekDays;
        private System.Windows.Forms.CheckBox chkSa;
        private System.Windows.Forms.CheckBox chkFr;
        private System.Windows.Forms.CheckBox chkTh;
        private System.Windows.Forms.CheckBox chkWe;
        private System.Windows.Forms.CheckBox chkTu;
        private System.Windows.Forms.CheckBox chkMo;
        private System.Windows.Forms.CheckBox chkSu;
        
        private System.Windows.Forms.ComboBox cmbPeriodicityStartingMethod;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cmbDuringTheDayStartingMethod;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.DateTimePicker tStartTime;
        private System.Windows.Forms.Panel panTimerange;
        private System.Windows.Forms.Label lblPeriod;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker tPeriodTo;
        private System.Windows.Forms.DateTimePicker tPeriodWith;
        private System.Windows.Forms.CheckBox chkAllDay;
        private System.Windows.Forms.CheckBox chkCheckMissedEvents;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dPeriodTo;
        private System.Windows.Forms.DateTimePicker dPeriodWith;
        private System.Windows.Forms.Panel panEvery;
        private System.Windows.Forms.ComboBox cmbCount;
        private System.Windows.Forms.NumericUpDown numCount;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Timer tmrInfo;
        private System.Windows.Forms.Panel panOneTime;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker WaitAfterProgramStart;

    }
}
