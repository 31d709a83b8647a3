namespace RouterManualControl.Templates
{
	partial class TaskEditor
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
                typeof(TaskEditor));
		    this.ApplyBtn = new System.Windows.Forms.Button();
		    this.button2 = new System.Windows.Forms.Button();
		    this.groupBox1 = new System.Windows.Forms.GroupBox();
		    this.TaskDescriptionTextBox = new System.Windows.Forms.TextBox();
		    this.groupBox2 = new System.Windows.Forms.GroupBox();
		    this.MacrosRadioButton = new System.Windows.Forms.RadioButton();
		    this.PresetRadioButton = new System.Windows.Forms.RadioButton();
		    this.CommutationRadioButton = new System.Windows.Forms.RadioButton();
		    this.ActionGroupBox = new System.Windows.Forms.GroupBox();
		    this.groupBox4 = new System.Windows.Forms.GroupBox();
		    this.StartTimePicker = new System.Windows.Forms.DateTimePicker();
		    this.groupBox1.SuspendLayout();
		    this.groupBox2.SuspendLayout();
		    this.groupBox4.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // ApplyBtn
		    // 
		    resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
		    this.ApplyBtn.Name = "ApplyBtn";
		    this.ApplyBtn.UseVisualStyleBackColor = true;
		    this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
		    // 
		    // button2
		    // 
		    resources.ApplyResources(this.button2, "button2");
		    this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.button2.Name = "button2";
		    this.button2.UseVisualStyleBackColor = true;
		    // 
		    // groupBox1
		    // 
		    this.groupBox1.Controls.Add(this.TaskDescriptionTextBox);
		    resources.ApplyResources(this.groupBox1, "groupBox1");
		    this.groupBox1.Name = "groupBox1";
		    this.groupBox1.TabStop = false;
		    // 
		    // TaskDescriptionTextBox
		    // 
		    resources.ApplyResources(this.TaskDescriptionTextBox, "TaskDescriptionTextBox");
		    this.TaskDescriptionTextBox.Name = "TaskDescriptionTextBox";
		    // 
		    // groupBox2
		    // 
		    this.groupBox2.Controls.Add(this.MacrosRadioButton);
		    this.groupBox2.Controls.Add(this.PresetRadioButton);
		    this.groupBox2.Controls.Add(this.CommutationRadioButton);
		    resources.ApplyResources(this.groupBox2, "groupBox2");
		    this.groupBox2.Name = "groupBox2";
		    this.groupBox2.TabStop = false;
		    // 
		    // MacrosRadioButton
		    // 
		    resources.ApplyResources(this.MacrosRadioButton, "MacrosRadioButton");
		    this.MacrosRadioButton.Name = "MacrosRadioButton";
		    this.MacrosRadioButton.TabStop = true;
		    this.MacrosRadioButton.Tag = "2";
		    this.MacrosRadioButton.UseVisualStyleBackColor = true;
		    this.MacrosRadioButton.Click += new System.EventHandler(this.OnActionTypeSelect);
		    // 
		    // PresetRadioButton
		    // 
		    resources.ApplyResources(this.PresetRadioButton, "PresetRadioButton");
		    this.PresetRadioButton.Name = "PresetRadioButton";
		    this.PresetRadioButton.TabStop = true;
		    this.PresetRadioButton.Tag = "1";
		    this.PresetRadioButton.UseVisualStyleBackColor = true;
		    this.PresetRadioButton.Click += new System.EventHandler(this.OnActionTypeSelect);
		    // 
		    // CommutationRadioButton
		    // 
		    resources.ApplyResources(this.CommutationRadioButton, "CommutationRadioButton");
		    this.CommutationRadioButton.Name = "CommutationRadioButton";
		    this.CommutationRadioButton.TabStop = true;
		    this.CommutationRadioButton.Tag = "0";
		    this.CommutationRadioButton.UseVisualStyleBackColor = true;
		    this.CommutationRadioButton.Click += new System.EventHandler(this.OnActionTypeSelect);
		    // 
		    // ActionGroupBox
		    // 
		    resources.ApplyResources(this.ActionGroupBox, "ActionGroupBox");
		    this.ActionGroupBox.Name = "ActionGroupBox";
		    this.ActionGroupBox.TabStop = false;
		    // 
		    // groupBox4
		    // 
		    resources.ApplyResources(this.groupBox4, "groupBox4");
		    this.groupBox4.Controls.Add(this.StartTimePicker);
		    this.groupBox4.Name = "groupBox4";
		    this.groupBox4.TabStop = false;
		    // 
		    // StartTimePicker
		    // 
		    resources.ApplyResources(this.StartTimePicker, "StartTimePicker");
		    this.StartTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
		    this.StartTimePicker.Name = "StartTimePicker";
		    this.StartTimePicker.ShowUpDown = true;
		    // 
		    // TaskEditor
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.groupBox4);
		    this.Controls.Add(this.ActionGroupBox);
		    this.Controls.Add(this.groupBox2);
		    this.Controls.Add(this.groupBox1);
		    this.Controls.Add(this.button2);
		    this.Controls.Add(this.ApplyBtn);
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "TaskEditor";
		    this.ShowIcon = false;
		    this.ShowInTaskbar = false;
		    this.groupBox1.ResumeLayout(false);
		    this.groupBox1.PerformLayout();
		    this.groupBox2.ResumeLayout(false);
		    this.groupBox2.PerformLayout();
		    this.groupBox4.ResumeLayout(false);
		    this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button ApplyBtn;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox TaskDescriptionTextBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton MacrosRadioButton;
        private System.Windows.Forms.RadioButton PresetRadioButton;
        private System.Windows.Forms.RadioButton CommutationRadioButton;
        private System.Windows.Forms.GroupBox ActionGroupBox;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.DateTimePicker StartTimePicker;
	}
}
