namespace RouterManualControl.Templates
{
    partial class PresetCtrl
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
        private void InitializeComponent()
        {
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetCtrl));
		    this.PresetsComboBox = new System.Windows.Forms.ComboBox();
		    this.label1 = new System.Windows.Forms.Label();
		    this.CreatePresetButton = new System.Windows.Forms.Button();
		    this.EditPresetButton = new System.Windows.Forms.Button();
		    this.SuspendLayout();
		    // 
		    // PresetsComboBox
		    // 
		    this.PresetsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.PresetsComboBox.FormattingEnabled = true;
		    resources.ApplyResources(this.PresetsComboBox, "PresetsComboBox");
		    this.PresetsComboBox.Name = "PresetsComboBox";
		    this.PresetsComboBox.Sorted = true;
		    this.PresetsComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectionIndexChanged);
		    // 
		    // label1
		    // 
		    resources.ApplyResources(this.label1, "label1");
		    this.label1.Name = "label1";
		    // 
		    // CreatePresetButton
		    // 
		    this.CreatePresetButton.FlatAppearance.BorderSize = 0;
		    resources.ApplyResources(this.CreatePresetButton, "CreatePresetButton");
		    this.CreatePresetButton.Image = global::RouterManualControl.Properties.Resources.add_mp;
		    this.CreatePresetButton.Name = "CreatePresetButton";
		    this.CreatePresetButton.UseVisualStyleBackColor = true;
		    this.CreatePresetButton.Click += new System.EventHandler(this.CreatePresetButton_Click);
		    // 
		    // EditPresetButton
		    // 
		    this.EditPresetButton.FlatAppearance.BorderSize = 0;
		    resources.ApplyResources(this.EditPresetButton, "EditPresetButton");
		    this.EditPresetButton.Image = global::RouterManualControl.Properties.Resources.edit_mp;
		    this.EditPresetButton.Name = "EditPresetButton";
		    this.EditPresetButton.UseVisualStyleBackColor = true;
		    this.EditPresetButton.Click += new System.EventHandler(this.EditPresetButton_Click);
		    // 
		    // PresetCtrl
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.EditPresetButton);
		    this.Controls.Add(this.CreatePresetButton);
		    this.Controls.Add(this.label1);
		    this.Controls.Add(this.PresetsComboBox);
		    this.Name = "PresetCtrl";
		    this.ResumeLayout(false);
		    this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox PresetsComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button CreatePresetButton;
        private System.Windows.Forms.Button EditPresetButton;

    }
}
