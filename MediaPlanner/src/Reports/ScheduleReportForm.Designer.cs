namespace MediaPlanner.Reports
{
    partial class ScheduleReportForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ScheduleReportForm ) );
            this.acceptButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.endDatePicker = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.beginDatePicker = new System.Windows.Forms.DateTimePicker();
            this.frequencyLabel = new System.Windows.Forms.Label();
            this.schedulesComboBox = new System.Windows.Forms.ComboBox();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.eP = new System.Windows.Forms.ErrorProvider( this.components );
            this.NetworkLabel = new System.Windows.Forms.Label();
            this.networksСomboBox = new System.Windows.Forms.ComboBox();
            this.freeSecondsInfoCheck = new System.Windows.Forms.CheckBox();
            this.advertCheckBox = new System.Windows.Forms.CheckBox();
            this.newsCheckBox = new System.Windows.Forms.CheckBox();
            this.programCheckBox = new System.Windows.Forms.CheckBox();
            this.musicCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.begMinComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.begHourComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.endHourComboBox = new System.Windows.Forms.ComboBox();
            this.endMinComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.blockCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.eP ) ).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // acceptButton
            // 
            resources.ApplyResources( this.acceptButton, "acceptButton" );
            this.eP.SetError( this.acceptButton, resources.GetString( "acceptButton.Error" ) );
            this.eP.SetIconAlignment( this.acceptButton, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "acceptButton.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.acceptButton, ( (int)( resources.GetObject( "acceptButton.IconPadding" ) ) ) );
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler( this.acceptButton_Click );
            // 
            // groupBox1
            // 
            resources.ApplyResources( this.groupBox1, "groupBox1" );
            this.groupBox1.Controls.Add( this.endDatePicker );
            this.groupBox1.Controls.Add( this.label1 );
            this.groupBox1.Controls.Add( this.label2 );
            this.groupBox1.Controls.Add( this.beginDatePicker );
            this.eP.SetError( this.groupBox1, resources.GetString( "groupBox1.Error" ) );
            this.eP.SetIconAlignment( this.groupBox1, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "groupBox1.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.groupBox1, ( (int)( resources.GetObject( "groupBox1.IconPadding" ) ) ) );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // endDatePicker
            // 
            resources.ApplyResources( this.endDatePicker, "endDatePicker" );
            this.eP.SetError( this.endDatePicker, resources.GetString( "endDatePicker.Error" ) );
            this.endDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.eP.SetIconAlignment( this.endDatePicker, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "endDatePicker.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.endDatePicker, ( (int)( resources.GetObject( "endDatePicker.IconPadding" ) ) ) );
            this.endDatePicker.Name = "endDatePicker";
            this.endDatePicker.Value = new System.DateTime( 2007, 11, 5, 0, 0, 0, 0 );
            this.endDatePicker.ValueChanged += new System.EventHandler( this.endDatePicker_ValueChanged );
            // 
            // label1
            // 
            resources.ApplyResources( this.label1, "label1" );
            this.eP.SetError( this.label1, resources.GetString( "label1.Error" ) );
            this.eP.SetIconAlignment( this.label1, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "label1.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.label1, ( (int)( resources.GetObject( "label1.IconPadding" ) ) ) );
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources( this.label2, "label2" );
            this.eP.SetError( this.label2, resources.GetString( "label2.Error" ) );
            this.eP.SetIconAlignment( this.label2, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "label2.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.label2, ( (int)( resources.GetObject( "label2.IconPadding" ) ) ) );
            this.label2.Name = "label2";
            // 
            // beginDatePicker
            // 
            resources.ApplyResources( this.beginDatePicker, "beginDatePicker" );
            this.eP.SetError( this.beginDatePicker, resources.GetString( "beginDatePicker.Error" ) );
            this.beginDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.eP.SetIconAlignment( this.beginDatePicker, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "beginDatePicker.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.beginDatePicker, ( (int)( resources.GetObject( "beginDatePicker.IconPadding" ) ) ) );
            this.beginDatePicker.Name = "beginDatePicker";
            this.beginDatePicker.Value = new System.DateTime( 2007, 10, 30, 0, 0, 0, 0 );
            this.beginDatePicker.ValueChanged += new System.EventHandler( this.beginDatePicker_ValueChanged );
            // 
            // frequencyLabel
            // 
            resources.ApplyResources( this.frequencyLabel, "frequencyLabel" );
            this.eP.SetError( this.frequencyLabel, resources.GetString( "frequencyLabel.Error" ) );
            this.eP.SetIconAlignment( this.frequencyLabel, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "frequencyLabel.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.frequencyLabel, ( (int)( resources.GetObject( "frequencyLabel.IconPadding" ) ) ) );
            this.frequencyLabel.Name = "frequencyLabel";
            // 
            // schedulesComboBox
            // 
            resources.ApplyResources( this.schedulesComboBox, "schedulesComboBox" );
            this.schedulesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError( this.schedulesComboBox, resources.GetString( "schedulesComboBox.Error" ) );
            this.schedulesComboBox.FormattingEnabled = true;
            this.eP.SetIconAlignment( this.schedulesComboBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "schedulesComboBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.schedulesComboBox, ( (int)( resources.GetObject( "schedulesComboBox.IconPadding" ) ) ) );
            this.schedulesComboBox.Name = "schedulesComboBox";
            this.schedulesComboBox.SelectedIndexChanged += new System.EventHandler( this.schedulesComboBox_SelectedIndexChanged );
            // 
            // cancelBtn
            // 
            resources.ApplyResources( this.cancelBtn, "cancelBtn" );
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.eP.SetError( this.cancelBtn, resources.GetString( "cancelBtn.Error" ) );
            this.eP.SetIconAlignment( this.cancelBtn, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "cancelBtn.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.cancelBtn, ( (int)( resources.GetObject( "cancelBtn.IconPadding" ) ) ) );
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // eP
            // 
            this.eP.ContainerControl = this;
            resources.ApplyResources( this.eP, "eP" );
            // 
            // NetworkLabel
            // 
            resources.ApplyResources( this.NetworkLabel, "NetworkLabel" );
            this.eP.SetError( this.NetworkLabel, resources.GetString( "NetworkLabel.Error" ) );
            this.eP.SetIconAlignment( this.NetworkLabel, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "NetworkLabel.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.NetworkLabel, ( (int)( resources.GetObject( "NetworkLabel.IconPadding" ) ) ) );
            this.NetworkLabel.Name = "NetworkLabel";
            // 
            // networksСomboBox
            // 
            resources.ApplyResources( this.networksСomboBox, "networksСomboBox" );
            this.networksСomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError( this.networksСomboBox, resources.GetString( "networksСomboBox.Error" ) );
            this.networksСomboBox.FormattingEnabled = true;
            this.eP.SetIconAlignment( this.networksСomboBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "networksСomboBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.networksСomboBox, ( (int)( resources.GetObject( "networksСomboBox.IconPadding" ) ) ) );
            this.networksСomboBox.Name = "networksСomboBox";
            this.networksСomboBox.SelectedIndexChanged += new System.EventHandler( this.OnNetworkChanged );
            // 
            // freeSecondsInfoCheck
            // 
            resources.ApplyResources( this.freeSecondsInfoCheck, "freeSecondsInfoCheck" );
            this.eP.SetError( this.freeSecondsInfoCheck, resources.GetString( "freeSecondsInfoCheck.Error" ) );
            this.eP.SetIconAlignment( this.freeSecondsInfoCheck, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "freeSecondsInfoCheck.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.freeSecondsInfoCheck, ( (int)( resources.GetObject( "freeSecondsInfoCheck.IconPadding" ) ) ) );
            this.freeSecondsInfoCheck.Name = "freeSecondsInfoCheck";
            this.freeSecondsInfoCheck.UseVisualStyleBackColor = true;
            // 
            // advertCheckBox
            // 
            resources.ApplyResources( this.advertCheckBox, "advertCheckBox" );
            this.advertCheckBox.Checked = true;
            this.advertCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.eP.SetError( this.advertCheckBox, resources.GetString( "advertCheckBox.Error" ) );
            this.eP.SetIconAlignment( this.advertCheckBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "advertCheckBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.advertCheckBox, ( (int)( resources.GetObject( "advertCheckBox.IconPadding" ) ) ) );
            this.advertCheckBox.Name = "advertCheckBox";
            this.advertCheckBox.UseVisualStyleBackColor = true;
            // 
            // newsCheckBox
            // 
            resources.ApplyResources( this.newsCheckBox, "newsCheckBox" );
            this.newsCheckBox.Checked = true;
            this.newsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.eP.SetError( this.newsCheckBox, resources.GetString( "newsCheckBox.Error" ) );
            this.eP.SetIconAlignment( this.newsCheckBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "newsCheckBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.newsCheckBox, ( (int)( resources.GetObject( "newsCheckBox.IconPadding" ) ) ) );
            this.newsCheckBox.Name = "newsCheckBox";
            this.newsCheckBox.UseVisualStyleBackColor = true;
            // 
            // programCheckBox
            // 
            resources.ApplyResources( this.programCheckBox, "programCheckBox" );
            this.programCheckBox.Checked = true;
            this.programCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.eP.SetError( this.programCheckBox, resources.GetString( "programCheckBox.Error" ) );
            this.eP.SetIconAlignment( this.programCheckBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "programCheckBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.programCheckBox, ( (int)( resources.GetObject( "programCheckBox.IconPadding" ) ) ) );
            this.programCheckBox.Name = "programCheckBox";
            this.programCheckBox.UseVisualStyleBackColor = true;
            // 
            // musicCheckBox
            // 
            resources.ApplyResources( this.musicCheckBox, "musicCheckBox" );
            this.musicCheckBox.Checked = true;
            this.musicCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.eP.SetError( this.musicCheckBox, resources.GetString( "musicCheckBox.Error" ) );
            this.eP.SetIconAlignment( this.musicCheckBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "musicCheckBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.musicCheckBox, ( (int)( resources.GetObject( "musicCheckBox.IconPadding" ) ) ) );
            this.musicCheckBox.Name = "musicCheckBox";
            this.musicCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources( this.groupBox2, "groupBox2" );
            this.groupBox2.Controls.Add( this.begMinComboBox );
            this.groupBox2.Controls.Add( this.label5 );
            this.groupBox2.Controls.Add( this.begHourComboBox );
            this.groupBox2.Controls.Add( this.label4 );
            this.groupBox2.Controls.Add( this.endHourComboBox );
            this.groupBox2.Controls.Add( this.endMinComboBox );
            this.eP.SetError( this.groupBox2, resources.GetString( "groupBox2.Error" ) );
            this.eP.SetIconAlignment( this.groupBox2, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "groupBox2.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.groupBox2, ( (int)( resources.GetObject( "groupBox2.IconPadding" ) ) ) );
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // begMinComboBox
            // 
            resources.ApplyResources( this.begMinComboBox, "begMinComboBox" );
            this.begMinComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError( this.begMinComboBox, resources.GetString( "begMinComboBox.Error" ) );
            this.begMinComboBox.FormattingEnabled = true;
            this.eP.SetIconAlignment( this.begMinComboBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "begMinComboBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.begMinComboBox, ( (int)( resources.GetObject( "begMinComboBox.IconPadding" ) ) ) );
            this.begMinComboBox.Name = "begMinComboBox";
            // 
            // label5
            // 
            resources.ApplyResources( this.label5, "label5" );
            this.eP.SetError( this.label5, resources.GetString( "label5.Error" ) );
            this.eP.SetIconAlignment( this.label5, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "label5.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.label5, ( (int)( resources.GetObject( "label5.IconPadding" ) ) ) );
            this.label5.Name = "label5";
            // 
            // begHourComboBox
            // 
            resources.ApplyResources( this.begHourComboBox, "begHourComboBox" );
            this.begHourComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError( this.begHourComboBox, resources.GetString( "begHourComboBox.Error" ) );
            this.begHourComboBox.FormattingEnabled = true;
            this.eP.SetIconAlignment( this.begHourComboBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "begHourComboBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.begHourComboBox, ( (int)( resources.GetObject( "begHourComboBox.IconPadding" ) ) ) );
            this.begHourComboBox.Name = "begHourComboBox";
            // 
            // label4
            // 
            resources.ApplyResources( this.label4, "label4" );
            this.eP.SetError( this.label4, resources.GetString( "label4.Error" ) );
            this.eP.SetIconAlignment( this.label4, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "label4.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.label4, ( (int)( resources.GetObject( "label4.IconPadding" ) ) ) );
            this.label4.Name = "label4";
            // 
            // endHourComboBox
            // 
            resources.ApplyResources( this.endHourComboBox, "endHourComboBox" );
            this.endHourComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError( this.endHourComboBox, resources.GetString( "endHourComboBox.Error" ) );
            this.endHourComboBox.FormattingEnabled = true;
            this.eP.SetIconAlignment( this.endHourComboBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "endHourComboBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.endHourComboBox, ( (int)( resources.GetObject( "endHourComboBox.IconPadding" ) ) ) );
            this.endHourComboBox.Name = "endHourComboBox";
            // 
            // endMinComboBox
            // 
            resources.ApplyResources( this.endMinComboBox, "endMinComboBox" );
            this.endMinComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eP.SetError( this.endMinComboBox, resources.GetString( "endMinComboBox.Error" ) );
            this.endMinComboBox.FormattingEnabled = true;
            this.eP.SetIconAlignment( this.endMinComboBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "endMinComboBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.endMinComboBox, ( (int)( resources.GetObject( "endMinComboBox.IconPadding" ) ) ) );
            this.endMinComboBox.Name = "endMinComboBox";
            // 
            // groupBox3
            // 
            resources.ApplyResources( this.groupBox3, "groupBox3" );
            this.groupBox3.Controls.Add( this.blockCheckBox );
            this.groupBox3.Controls.Add( this.advertCheckBox );
            this.groupBox3.Controls.Add( this.musicCheckBox );
            this.groupBox3.Controls.Add( this.newsCheckBox );
            this.groupBox3.Controls.Add( this.programCheckBox );
            this.eP.SetError( this.groupBox3, resources.GetString( "groupBox3.Error" ) );
            this.eP.SetIconAlignment( this.groupBox3, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "groupBox3.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.groupBox3, ( (int)( resources.GetObject( "groupBox3.IconPadding" ) ) ) );
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // blockCheckBox
            // 
            resources.ApplyResources( this.blockCheckBox, "blockCheckBox" );
            this.blockCheckBox.Checked = true;
            this.blockCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.eP.SetError( this.blockCheckBox, resources.GetString( "blockCheckBox.Error" ) );
            this.eP.SetIconAlignment( this.blockCheckBox, ( (System.Windows.Forms.ErrorIconAlignment)( resources.GetObject( "blockCheckBox.IconAlignment" ) ) ) );
            this.eP.SetIconPadding( this.blockCheckBox, ( (int)( resources.GetObject( "blockCheckBox.IconPadding" ) ) ) );
            this.blockCheckBox.Name = "blockCheckBox";
            this.blockCheckBox.UseVisualStyleBackColor = true;
            // 
            // ScheduleReportForm
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.Controls.Add( this.groupBox3 );
            this.Controls.Add( this.groupBox2 );
            this.Controls.Add( this.freeSecondsInfoCheck );
            this.Controls.Add( this.networksСomboBox );
            this.Controls.Add( this.NetworkLabel );
            this.Controls.Add( this.cancelBtn );
            this.Controls.Add( this.frequencyLabel );
            this.Controls.Add( this.schedulesComboBox );
            this.Controls.Add( this.acceptButton );
            this.Controls.Add( this.groupBox1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScheduleReportForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler( this.ScheduleReportForm_Load );
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.eP ) ).EndInit();
            this.groupBox2.ResumeLayout( false );
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout( false );
            this.groupBox3.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DateTimePicker endDatePicker;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker beginDatePicker;
        private System.Windows.Forms.Label frequencyLabel;
        private System.Windows.Forms.ComboBox schedulesComboBox;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.ErrorProvider eP;
        private System.Windows.Forms.ComboBox networksСomboBox;
        private System.Windows.Forms.Label NetworkLabel;
        private System.Windows.Forms.CheckBox freeSecondsInfoCheck;
        private System.Windows.Forms.CheckBox musicCheckBox;
        private System.Windows.Forms.CheckBox programCheckBox;
        private System.Windows.Forms.CheckBox newsCheckBox;
        private System.Windows.Forms.CheckBox advertCheckBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox begMinComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox begHourComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox endHourComboBox;
        private System.Windows.Forms.ComboBox endMinComboBox;
        private System.Windows.Forms.CheckBox blockCheckBox;
    }
}
