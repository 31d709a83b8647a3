namespace Solrovan.Plugins.ScheduledTasks
{
    partial class AutomatedReportEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomatedReportEditor));
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxReportSource = new System.Windows.Forms.ComboBox();
            this.comboBoxSyncronizationType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxReportTemplate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxReportEncoding = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.checkBoxOnAirOnly = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.listBoxSourceDirectories = new System.Windows.Forms.ListBox();
            this.buttonAddReportSource = new System.Windows.Forms.Button();
            this.buttonRemoveReportSource = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxPathMask = new System.Windows.Forms.TextBox();
            this.buttonBrowseForPathMask = new System.Windows.Forms.Button();
            this.buttonInsertMaskToPathMask = new System.Windows.Forms.Button();
            this.numericUpDownReportTimeShift = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownReportTimeLength = new System.Windows.Forms.NumericUpDown();
            this.textBoxFormattedPathMask = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReportTimeShift)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReportTimeLength)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxReportSource
            // 
            resources.ApplyResources(this.comboBoxReportSource, "comboBoxReportSource");
            this.comboBoxReportSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReportSource.FormattingEnabled = true;
            this.comboBoxReportSource.Name = "comboBoxReportSource";
            // 
            // comboBoxSyncronizationType
            // 
            resources.ApplyResources(this.comboBoxSyncronizationType, "comboBoxSyncronizationType");
            this.comboBoxSyncronizationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSyncronizationType.FormattingEnabled = true;
            this.comboBoxSyncronizationType.Name = "comboBoxSyncronizationType";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxReportTemplate
            // 
            resources.ApplyResources(this.comboBoxReportTemplate, "comboBoxReportTemplate");
            this.comboBoxReportTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReportTemplate.FormattingEnabled = true;
            this.comboBoxReportTemplate.Name = "comboBoxReportTemplate";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboBoxFilter
            // 
            resources.ApplyResources(this.comboBoxFilter, "comboBoxFilter");
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilter.FormattingEnabled = true;
            this.comboBoxFilter.Name = "comboBoxFilter";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxReportEncoding
            // 
            resources.ApplyResources(this.comboBoxReportEncoding, "comboBoxReportEncoding");
            this.comboBoxReportEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReportEncoding.FormattingEnabled = true;
            this.comboBoxReportEncoding.Name = "comboBoxReportEncoding";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // checkBoxOnAirOnly
            // 
            resources.ApplyResources(this.checkBoxOnAirOnly, "checkBoxOnAirOnly");
            this.checkBoxOnAirOnly.Name = "checkBoxOnAirOnly";
            this.checkBoxOnAirOnly.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // listBoxSourceDirectories
            // 
            resources.ApplyResources(this.listBoxSourceDirectories, "listBoxSourceDirectories");
            this.listBoxSourceDirectories.FormattingEnabled = true;
            this.listBoxSourceDirectories.Name = "listBoxSourceDirectories";
            this.listBoxSourceDirectories.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // buttonAddReportSource
            // 
            resources.ApplyResources(this.buttonAddReportSource, "buttonAddReportSource");
            this.buttonAddReportSource.Name = "buttonAddReportSource";
            this.buttonAddReportSource.UseVisualStyleBackColor = true;
            this.buttonAddReportSource.Click += new System.EventHandler(this.buttonAddReportSource_Click);
            // 
            // buttonRemoveReportSource
            // 
            resources.ApplyResources(this.buttonRemoveReportSource, "buttonRemoveReportSource");
            this.buttonRemoveReportSource.Name = "buttonRemoveReportSource";
            this.buttonRemoveReportSource.UseVisualStyleBackColor = true;
            this.buttonRemoveReportSource.Click += new System.EventHandler(this.buttonRemoveReportSource_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBoxPathMask
            // 
            resources.ApplyResources(this.textBoxPathMask, "textBoxPathMask");
            this.textBoxPathMask.Name = "textBoxPathMask";
            // 
            // buttonBrowseForPathMask
            // 
            resources.ApplyResources(this.buttonBrowseForPathMask, "buttonBrowseForPathMask");
            this.buttonBrowseForPathMask.Name = "buttonBrowseForPathMask";
            this.buttonBrowseForPathMask.UseVisualStyleBackColor = true;
            this.buttonBrowseForPathMask.Click += new System.EventHandler(this.buttonBrowseForPathMask_Click);
            // 
            // buttonInsertMaskToPathMask
            // 
            resources.ApplyResources(this.buttonInsertMaskToPathMask, "buttonInsertMaskToPathMask");
            this.buttonInsertMaskToPathMask.Name = "buttonInsertMaskToPathMask";
            this.buttonInsertMaskToPathMask.UseVisualStyleBackColor = true;
            this.buttonInsertMaskToPathMask.Click += new System.EventHandler(this.buttonInsertMaskToPathMask_Click);
            // 
            // numericUpDownReportTimeShift
            // 
            resources.ApplyResources(this.numericUpDownReportTimeShift, "numericUpDownReportTimeShift");
            this.numericUpDownReportTimeShift.Name = "numericUpDownReportTimeShift";
            // 
            // numericUpDownReportTimeLength
            // 
            resources.ApplyResources(this.numericUpDownReportTimeLength, "numericUpDownReportTimeLength");
            this.numericUpDownReportTimeLength.Name = "numericUpDownReportTimeLength";
            // 
            // textBoxFormattedPathMask
            // 
            resources.ApplyResources(this.textBoxFormattedPathMask, "textBoxFormattedPathMask");
            this.textBoxFormattedPathMask.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFormattedPathMask.Name = "textBoxFormattedPathMask";
            this.textBoxFormattedPathMask.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // AutomatedReportEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label11);
            this.Controls.Add(this.textBoxFormattedPathMask);
            this.Controls.Add(this.numericUpDownReportTimeLength);
            this.Controls.Add(this.numericUpDownReportTimeShift);
            this.Controls.Add(this.buttonInsertMaskToPathMask);
            this.Controls.Add(this.buttonBrowseForPathMask);
            this.Controls.Add(this.textBoxPathMask);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.buttonRemoveReportSource);
            this.Controls.Add(this.buttonAddReportSource);
            this.Controls.Add(this.listBoxSourceDirectories);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.checkBoxOnAirOnly);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.comboBoxReportEncoding);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBoxReportTemplate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxFilter);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxSyncronizationType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxReportSource);
            this.Controls.Add(this.label1);
            this.Name = "AutomatedReportEditor";
            this.Load += new System.EventHandler(this.AutomatedReportEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReportTimeShift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReportTimeLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxReportSource;
        private System.Windows.Forms.ComboBox comboBoxSyncronizationType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxReportTemplate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxFilter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxReportEncoding;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox checkBoxOnAirOnly;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ListBox listBoxSourceDirectories;
        private System.Windows.Forms.Button buttonAddReportSource;
        private System.Windows.Forms.Button buttonRemoveReportSource;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxPathMask;
        private System.Windows.Forms.Button buttonBrowseForPathMask;
        private System.Windows.Forms.Button buttonInsertMaskToPathMask;
        private System.Windows.Forms.NumericUpDown numericUpDownReportTimeShift;
        private System.Windows.Forms.NumericUpDown numericUpDownReportTimeLength;
        private System.Windows.Forms.TextBox textBoxFormattedPathMask;
        private System.Windows.Forms.Label label11;
    }
}
