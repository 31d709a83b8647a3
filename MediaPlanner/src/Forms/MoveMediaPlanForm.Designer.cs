namespace MediaPlanner.Forms
{
    partial class MoveMediaPlanForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MoveMediaPlanForm));
            this.covenanteeComboBox = new System.Windows.Forms.ComboBox();
            this.covenanteeLabel = new System.Windows.Forms.Label();
            this.scheduleLabel = new System.Windows.Forms.Label();
            this.channelsComboBox = new System.Windows.Forms.ComboBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.schedulesComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.MoveDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // covenanteeComboBox
            // 
            resources.ApplyResources(this.covenanteeComboBox, "covenanteeComboBox");
            this.covenanteeComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.covenanteeComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.covenanteeComboBox.FormattingEnabled = true;
            this.covenanteeComboBox.Name = "covenanteeComboBox";
            // 
            // covenanteeLabel
            // 
            resources.ApplyResources(this.covenanteeLabel, "covenanteeLabel");
            this.covenanteeLabel.Name = "covenanteeLabel";
            // 
            // scheduleLabel
            // 
            resources.ApplyResources(this.scheduleLabel, "scheduleLabel");
            this.scheduleLabel.Name = "scheduleLabel";
            // 
            // channelsComboBox
            // 
            resources.ApplyResources(this.channelsComboBox, "channelsComboBox");
            this.channelsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.channelsComboBox.FormattingEnabled = true;
            this.channelsComboBox.Name = "channelsComboBox";
            this.channelsComboBox.SelectedIndexChanged += new System.EventHandler(this.OnNetworkChanged);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // schedulesComboBox
            // 
            resources.ApplyResources(this.schedulesComboBox, "schedulesComboBox");
            this.schedulesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.schedulesComboBox.FormattingEnabled = true;
            this.schedulesComboBox.Name = "schedulesComboBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // MoveDateTimePicker
            // 
            resources.ApplyResources(this.MoveDateTimePicker, "MoveDateTimePicker");
            this.MoveDateTimePicker.Name = "MoveDateTimePicker";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // MoveMediaPlanForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.MoveDateTimePicker);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.schedulesComboBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.channelsComboBox);
            this.Controls.Add(this.scheduleLabel);
            this.Controls.Add(this.covenanteeLabel);
            this.Controls.Add(this.covenanteeComboBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MoveMediaPlanForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.MoveMediaPlanForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ComboBox covenanteeComboBox;
        private System.Windows.Forms.Label covenanteeLabel;
        private System.Windows.Forms.Label scheduleLabel;
        private System.Windows.Forms.ComboBox channelsComboBox;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ComboBox schedulesComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker MoveDateTimePicker;
        private System.Windows.Forms.Label label2;
    }
}
