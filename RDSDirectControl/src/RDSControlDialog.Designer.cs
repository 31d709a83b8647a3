namespace RDSDirectControl
{
    partial class RDSControlDialog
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
            this.ControlStateGroup = new System.Windows.Forms.GroupBox();
            this.ControlInfoLabel = new System.Windows.Forms.Label();
            this.ControlReleaseBtn = new System.Windows.Forms.Button();
            this.ControlTakeBtn = new System.Windows.Forms.Button();
            this.PSGroupBox = new System.Windows.Forms.GroupBox();
            this.PSDurationUD = new System.Windows.Forms.NumericUpDown();
            this.PSClearBtn = new System.Windows.Forms.Button();
            this.PSSendBtn = new System.Windows.Forms.Button();
            this.PSRepeatUD = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.PSText3TB = new System.Windows.Forms.TextBox();
            this.PSText2TB = new System.Windows.Forms.TextBox();
            this.PSText1TB = new System.Windows.Forms.TextBox();
            this.PSDataTB = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.PSStateTB = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.RTGroupBox = new System.Windows.Forms.GroupBox();
            this.RTDurationUD = new System.Windows.Forms.NumericUpDown();
            this.RTClearTB = new System.Windows.Forms.Button();
            this.RTSendBtn = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.RTTextTB = new System.Windows.Forms.TextBox();
            this.RTDataTB = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.RTStateTB = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.CommandsPanel = new System.Windows.Forms.Panel();
            this.ControlStateGroup.SuspendLayout();
            this.PSGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PSDurationUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PSRepeatUD)).BeginInit();
            this.RTGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RTDurationUD)).BeginInit();
            this.CommandsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ControlStateGroup
            // 
            this.ControlStateGroup.Controls.Add(this.ControlInfoLabel);
            this.ControlStateGroup.Controls.Add(this.ControlReleaseBtn);
            this.ControlStateGroup.Controls.Add(this.ControlTakeBtn);
            this.ControlStateGroup.Location = new System.Drawing.Point(13, 13);
            this.ControlStateGroup.Name = "ControlStateGroup";
            this.ControlStateGroup.Size = new System.Drawing.Size(558, 55);
            this.ControlStateGroup.TabIndex = 0;
            this.ControlStateGroup.TabStop = false;
            this.ControlStateGroup.Text = "Control State";
            // 
            // ControlInfoLabel
            // 
            this.ControlInfoLabel.Location = new System.Drawing.Point(176, 20);
            this.ControlInfoLabel.Name = "ControlInfoLabel";
            this.ControlInfoLabel.Size = new System.Drawing.Size(376, 23);
            this.ControlInfoLabel.TabIndex = 2;
            this.ControlInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ControlReleaseBtn
            // 
            this.ControlReleaseBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ControlReleaseBtn.Location = new System.Drawing.Point(92, 20);
            this.ControlReleaseBtn.Name = "ControlReleaseBtn";
            this.ControlReleaseBtn.Size = new System.Drawing.Size(75, 23);
            this.ControlReleaseBtn.TabIndex = 1;
            this.ControlReleaseBtn.Text = "Release";
            this.ControlReleaseBtn.UseVisualStyleBackColor = true;
            this.ControlReleaseBtn.Click += new System.EventHandler(this.ControlReleaseBtn_Click);
            // 
            // ControlTakeBtn
            // 
            this.ControlTakeBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ControlTakeBtn.Location = new System.Drawing.Point(10, 20);
            this.ControlTakeBtn.Name = "ControlTakeBtn";
            this.ControlTakeBtn.Size = new System.Drawing.Size(75, 23);
            this.ControlTakeBtn.TabIndex = 0;
            this.ControlTakeBtn.Text = "Take";
            this.ControlTakeBtn.UseVisualStyleBackColor = true;
            this.ControlTakeBtn.Click += new System.EventHandler(this.ControlTakeBtn_Click);
            // 
            // PSGroupBox
            // 
            this.PSGroupBox.Controls.Add(this.PSDurationUD);
            this.PSGroupBox.Controls.Add(this.PSClearBtn);
            this.PSGroupBox.Controls.Add(this.PSSendBtn);
            this.PSGroupBox.Controls.Add(this.PSRepeatUD);
            this.PSGroupBox.Controls.Add(this.label4);
            this.PSGroupBox.Controls.Add(this.label3);
            this.PSGroupBox.Controls.Add(this.PSText3TB);
            this.PSGroupBox.Controls.Add(this.PSText2TB);
            this.PSGroupBox.Controls.Add(this.PSText1TB);
            this.PSGroupBox.Controls.Add(this.PSDataTB);
            this.PSGroupBox.Controls.Add(this.label2);
            this.PSGroupBox.Controls.Add(this.PSStateTB);
            this.PSGroupBox.Controls.Add(this.label1);
            this.PSGroupBox.Location = new System.Drawing.Point(3, 3);
            this.PSGroupBox.Name = "PSGroupBox";
            this.PSGroupBox.Size = new System.Drawing.Size(556, 184);
            this.PSGroupBox.TabIndex = 1;
            this.PSGroupBox.TabStop = false;
            this.PSGroupBox.Text = "PS";
            // 
            // PSDurationUD
            // 
            this.PSDurationUD.Location = new System.Drawing.Point(372, 57);
            this.PSDurationUD.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.PSDurationUD.Name = "PSDurationUD";
            this.PSDurationUD.Size = new System.Drawing.Size(120, 20);
            this.PSDurationUD.TabIndex = 14;
            // 
            // PSClearBtn
            // 
            this.PSClearBtn.Location = new System.Drawing.Point(92, 153);
            this.PSClearBtn.Name = "PSClearBtn";
            this.PSClearBtn.Size = new System.Drawing.Size(75, 23);
            this.PSClearBtn.TabIndex = 13;
            this.PSClearBtn.Text = "Clear";
            this.PSClearBtn.UseVisualStyleBackColor = true;
            this.PSClearBtn.Click += new System.EventHandler(this.PSClearBtn_Click);
            // 
            // PSSendBtn
            // 
            this.PSSendBtn.Location = new System.Drawing.Point(10, 153);
            this.PSSendBtn.Name = "PSSendBtn";
            this.PSSendBtn.Size = new System.Drawing.Size(75, 23);
            this.PSSendBtn.TabIndex = 12;
            this.PSSendBtn.Text = "Send";
            this.PSSendBtn.UseVisualStyleBackColor = true;
            this.PSSendBtn.Click += new System.EventHandler(this.PSSendBtn_Click);
            // 
            // PSRepeatUD
            // 
            this.PSRepeatUD.Location = new System.Drawing.Point(372, 82);
            this.PSRepeatUD.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.PSRepeatUD.Name = "PSRepeatUD";
            this.PSRepeatUD.Size = new System.Drawing.Size(120, 20);
            this.PSRepeatUD.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(264, 85);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Repeat Count:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(265, 59);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Field Duration (sec):";
            // 
            // PSText3TB
            // 
            this.PSText3TB.Location = new System.Drawing.Point(10, 108);
            this.PSText3TB.MaxLength = 8;
            this.PSText3TB.Name = "PSText3TB";
            this.PSText3TB.Size = new System.Drawing.Size(138, 20);
            this.PSText3TB.TabIndex = 6;
            // 
            // PSText2TB
            // 
            this.PSText2TB.Location = new System.Drawing.Point(10, 82);
            this.PSText2TB.MaxLength = 8;
            this.PSText2TB.Name = "PSText2TB";
            this.PSText2TB.Size = new System.Drawing.Size(138, 20);
            this.PSText2TB.TabIndex = 5;
            // 
            // PSText1TB
            // 
            this.PSText1TB.Location = new System.Drawing.Point(10, 56);
            this.PSText1TB.MaxLength = 8;
            this.PSText1TB.Name = "PSText1TB";
            this.PSText1TB.Size = new System.Drawing.Size(138, 20);
            this.PSText1TB.TabIndex = 4;
            // 
            // PSDataTB
            // 
            this.PSDataTB.Location = new System.Drawing.Point(306, 17);
            this.PSDataTB.Name = "PSDataTB";
            this.PSDataTB.ReadOnly = true;
            this.PSDataTB.Size = new System.Drawing.Size(202, 20);
            this.PSDataTB.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(265, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Data:";
            // 
            // PSStateTB
            // 
            this.PSStateTB.Location = new System.Drawing.Point(48, 17);
            this.PSStateTB.Name = "PSStateTB";
            this.PSStateTB.ReadOnly = true;
            this.PSStateTB.Size = new System.Drawing.Size(202, 20);
            this.PSStateTB.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "State:";
            // 
            // RTGroupBox
            // 
            this.RTGroupBox.Controls.Add(this.RTDurationUD);
            this.RTGroupBox.Controls.Add(this.RTClearTB);
            this.RTGroupBox.Controls.Add(this.RTSendBtn);
            this.RTGroupBox.Controls.Add(this.label7);
            this.RTGroupBox.Controls.Add(this.RTTextTB);
            this.RTGroupBox.Controls.Add(this.RTDataTB);
            this.RTGroupBox.Controls.Add(this.label5);
            this.RTGroupBox.Controls.Add(this.RTStateTB);
            this.RTGroupBox.Controls.Add(this.label6);
            this.RTGroupBox.Location = new System.Drawing.Point(3, 194);
            this.RTGroupBox.Name = "RTGroupBox";
            this.RTGroupBox.Size = new System.Drawing.Size(556, 170);
            this.RTGroupBox.TabIndex = 2;
            this.RTGroupBox.TabStop = false;
            this.RTGroupBox.Text = "RT";
            // 
            // RTDurationUD
            // 
            this.RTDurationUD.Location = new System.Drawing.Point(372, 57);
            this.RTDurationUD.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.RTDurationUD.Name = "RTDurationUD";
            this.RTDurationUD.Size = new System.Drawing.Size(120, 20);
            this.RTDurationUD.TabIndex = 16;
            // 
            // RTClearTB
            // 
            this.RTClearTB.Location = new System.Drawing.Point(92, 138);
            this.RTClearTB.Name = "RTClearTB";
            this.RTClearTB.Size = new System.Drawing.Size(75, 23);
            this.RTClearTB.TabIndex = 15;
            this.RTClearTB.Text = "Clear";
            this.RTClearTB.UseVisualStyleBackColor = true;
            this.RTClearTB.Click += new System.EventHandler(this.RTClearTB_Click);
            // 
            // RTSendBtn
            // 
            this.RTSendBtn.Location = new System.Drawing.Point(10, 138);
            this.RTSendBtn.Name = "RTSendBtn";
            this.RTSendBtn.Size = new System.Drawing.Size(75, 23);
            this.RTSendBtn.TabIndex = 14;
            this.RTSendBtn.Text = "Send";
            this.RTSendBtn.UseVisualStyleBackColor = true;
            this.RTSendBtn.Click += new System.EventHandler(this.RTSendBtn_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(265, 59);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(101, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Field Duration (sec):";
            // 
            // RTTextTB
            // 
            this.RTTextTB.Location = new System.Drawing.Point(10, 49);
            this.RTTextTB.Multiline = true;
            this.RTTextTB.Name = "RTTextTB";
            this.RTTextTB.Size = new System.Drawing.Size(240, 82);
            this.RTTextTB.TabIndex = 8;
            // 
            // RTDataTB
            // 
            this.RTDataTB.Location = new System.Drawing.Point(306, 19);
            this.RTDataTB.Name = "RTDataTB";
            this.RTDataTB.ReadOnly = true;
            this.RTDataTB.Size = new System.Drawing.Size(202, 20);
            this.RTDataTB.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(265, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(33, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Data:";
            // 
            // RTStateTB
            // 
            this.RTStateTB.Location = new System.Drawing.Point(48, 19);
            this.RTStateTB.Name = "RTStateTB";
            this.RTStateTB.ReadOnly = true;
            this.RTStateTB.Size = new System.Drawing.Size(202, 20);
            this.RTStateTB.TabIndex = 5;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "State:";
            // 
            // CommandsPanel
            // 
            this.CommandsPanel.Controls.Add(this.PSGroupBox);
            this.CommandsPanel.Controls.Add(this.RTGroupBox);
            this.CommandsPanel.Location = new System.Drawing.Point(12, 75);
            this.CommandsPanel.Name = "CommandsPanel";
            this.CommandsPanel.Size = new System.Drawing.Size(563, 369);
            this.CommandsPanel.TabIndex = 3;
            // 
            // RDSControlDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 457);
            this.Controls.Add(this.CommandsPanel);
            this.Controls.Add(this.ControlStateGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RDSControlDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RDS Direct Control";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RDSControlDialog_FormClosed);
            this.Load += new System.EventHandler(this.RDSControlDialog_Load);
            this.ControlStateGroup.ResumeLayout(false);
            this.PSGroupBox.ResumeLayout(false);
            this.PSGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PSDurationUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PSRepeatUD)).EndInit();
            this.RTGroupBox.ResumeLayout(false);
            this.RTGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RTDurationUD)).EndInit();
            this.CommandsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox ControlStateGroup;
        private System.Windows.Forms.GroupBox PSGroupBox;
        private System.Windows.Forms.GroupBox RTGroupBox;
        private System.Windows.Forms.TextBox PSStateTB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox PSDataTB;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox PSText3TB;
        private System.Windows.Forms.TextBox PSText2TB;
        private System.Windows.Forms.TextBox PSText1TB;
        private System.Windows.Forms.Button PSClearBtn;
        private System.Windows.Forms.Button PSSendBtn;
        private System.Windows.Forms.NumericUpDown PSRepeatUD;
        private System.Windows.Forms.Button RTClearTB;
        private System.Windows.Forms.Button RTSendBtn;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox RTTextTB;
        private System.Windows.Forms.TextBox RTDataTB;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox RTStateTB;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label ControlInfoLabel;
        private System.Windows.Forms.Button ControlReleaseBtn;
        private System.Windows.Forms.Button ControlTakeBtn;
        private System.Windows.Forms.NumericUpDown PSDurationUD;
        private System.Windows.Forms.NumericUpDown RTDurationUD;
        private System.Windows.Forms.Panel CommandsPanel;
    }
}
