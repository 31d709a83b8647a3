namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
    partial class TunableEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TunableEditor));
            this.TabControl = new System.Windows.Forms.TabControl();
            this.ProcessingPage = new System.Windows.Forms.TabPage();
            this.DaysAheadNud = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.ParametersBox = new System.Windows.Forms.GroupBox();
            this.DeleteZeroBlocksCheck = new System.Windows.Forms.CheckBox();
            this.FillinTypeCombo = new System.Windows.Forms.ComboBox();
            this.ProcessingTitleLabel = new System.Windows.Forms.Label();
            this.ModifyBlockPlanSizeCheck = new System.Windows.Forms.CheckBox();
            this.IncreaseBlockDurWItemsCheck = new System.Windows.Forms.CheckBox();
            this.MainScheduleCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.AuxiliarySchedulesPage = new System.Windows.Forms.TabPage();
            this.AuxiliarySchedulesLabel = new System.Windows.Forms.Label();
            this.SchedulesList = new System.Windows.Forms.CheckedListBox();
            this.TabControl.SuspendLayout();
            this.ProcessingPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DaysAheadNud)).BeginInit();
            this.ParametersBox.SuspendLayout();
            this.AuxiliarySchedulesPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabControl
            // 
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Controls.Add(this.ProcessingPage);
            this.TabControl.Controls.Add(this.AuxiliarySchedulesPage);
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            // 
            // ProcessingPage
            // 
            resources.ApplyResources(this.ProcessingPage, "ProcessingPage");
            this.ProcessingPage.Controls.Add(this.DaysAheadNud);
            this.ProcessingPage.Controls.Add(this.label4);
            this.ProcessingPage.Controls.Add(this.ParametersBox);
            this.ProcessingPage.Controls.Add(this.MainScheduleCombo);
            this.ProcessingPage.Controls.Add(this.label1);
            this.ProcessingPage.Name = "ProcessingPage";
            this.ProcessingPage.UseVisualStyleBackColor = true;
            // 
            // DaysAheadNud
            // 
            resources.ApplyResources(this.DaysAheadNud, "DaysAheadNud");
            this.DaysAheadNud.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.DaysAheadNud.Name = "DaysAheadNud";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // ParametersBox
            // 
            resources.ApplyResources(this.ParametersBox, "ParametersBox");
            this.ParametersBox.Controls.Add(this.DeleteZeroBlocksCheck);
            this.ParametersBox.Controls.Add(this.FillinTypeCombo);
            this.ParametersBox.Controls.Add(this.ProcessingTitleLabel);
            this.ParametersBox.Controls.Add(this.ModifyBlockPlanSizeCheck);
            this.ParametersBox.Controls.Add(this.IncreaseBlockDurWItemsCheck);
            this.ParametersBox.Name = "ParametersBox";
            this.ParametersBox.TabStop = false;
            // 
            // DeleteZeroBlocksCheck
            // 
            resources.ApplyResources(this.DeleteZeroBlocksCheck, "DeleteZeroBlocksCheck");
            this.DeleteZeroBlocksCheck.Name = "DeleteZeroBlocksCheck";
            this.DeleteZeroBlocksCheck.UseVisualStyleBackColor = true;
            // 
            // FillinTypeCombo
            // 
            resources.ApplyResources(this.FillinTypeCombo, "FillinTypeCombo");
            this.FillinTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FillinTypeCombo.FormattingEnabled = true;
            this.FillinTypeCombo.Name = "FillinTypeCombo";
            // 
            // ProcessingTitleLabel
            // 
            resources.ApplyResources(this.ProcessingTitleLabel, "ProcessingTitleLabel");
            this.ProcessingTitleLabel.AutoEllipsis = true;
            this.ProcessingTitleLabel.Name = "ProcessingTitleLabel";
            // 
            // ModifyBlockPlanSizeCheck
            // 
            resources.ApplyResources(this.ModifyBlockPlanSizeCheck, "ModifyBlockPlanSizeCheck");
            this.ModifyBlockPlanSizeCheck.Name = "ModifyBlockPlanSizeCheck";
            this.ModifyBlockPlanSizeCheck.UseVisualStyleBackColor = true;
            // 
            // IncreaseBlockDurWItemsCheck
            // 
            resources.ApplyResources(this.IncreaseBlockDurWItemsCheck, "IncreaseBlockDurWItemsCheck");
            this.IncreaseBlockDurWItemsCheck.Name = "IncreaseBlockDurWItemsCheck";
            this.IncreaseBlockDurWItemsCheck.UseVisualStyleBackColor = true;
            // 
            // MainScheduleCombo
            // 
            resources.ApplyResources(this.MainScheduleCombo, "MainScheduleCombo");
            this.MainScheduleCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MainScheduleCombo.FormattingEnabled = true;
            this.MainScheduleCombo.Name = "MainScheduleCombo";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AuxiliarySchedulesPage
            // 
            resources.ApplyResources(this.AuxiliarySchedulesPage, "AuxiliarySchedulesPage");
            this.AuxiliarySchedulesPage.Controls.Add(this.AuxiliarySchedulesLabel);
            this.AuxiliarySchedulesPage.Controls.Add(this.SchedulesList);
            this.AuxiliarySchedulesPage.Name = "AuxiliarySchedulesPage";
            this.AuxiliarySchedulesPage.UseVisualStyleBackColor = true;
            // 
            // AuxiliarySchedulesLabel
            // 
            resources.ApplyResources(this.AuxiliarySchedulesLabel, "AuxiliarySchedulesLabel");
            this.AuxiliarySchedulesLabel.AutoEllipsis = true;
            this.AuxiliarySchedulesLabel.Name = "AuxiliarySchedulesLabel";
            // 
            // SchedulesList
            // 
            resources.ApplyResources(this.SchedulesList, "SchedulesList");
            this.SchedulesList.CheckOnClick = true;
            this.SchedulesList.FormattingEnabled = true;
            this.SchedulesList.MultiColumn = true;
            this.SchedulesList.Name = "SchedulesList";
            this.SchedulesList.Sorted = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TabControl);
            this.Name = "TunableEditor";
            this.TabControl.ResumeLayout(false);
            this.ProcessingPage.ResumeLayout(false);
            this.ProcessingPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DaysAheadNud)).EndInit();
            this.ParametersBox.ResumeLayout(false);
            this.ParametersBox.PerformLayout();
            this.AuxiliarySchedulesPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl TabControl;
        private System.Windows.Forms.TabPage ProcessingPage;
        private System.Windows.Forms.GroupBox ParametersBox;
        private System.Windows.Forms.Label ProcessingTitleLabel;
        private System.Windows.Forms.CheckBox ModifyBlockPlanSizeCheck;
        private System.Windows.Forms.CheckBox IncreaseBlockDurWItemsCheck;
        private System.Windows.Forms.ComboBox MainScheduleCombo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage AuxiliarySchedulesPage;
        private System.Windows.Forms.CheckedListBox SchedulesList;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown DaysAheadNud;
        private System.Windows.Forms.Label AuxiliarySchedulesLabel;
        private System.Windows.Forms.ComboBox FillinTypeCombo;
        private System.Windows.Forms.CheckBox DeleteZeroBlocksCheck;
    }
}
