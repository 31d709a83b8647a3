/*
 * Builds the dialog's controls, applies their localized text and layout from the form's resources,
 * and hooks their events to the handlers in the other part of MainDialog. The constructor calls
 * InitializeComponent before filling the bitrate list, so the controls exist before they are used.
 * Layout is suspended while the controls are configured and resumed at the end. Dispose releases
 * the designer container before the base form.
 */
using Solrovan;
using TaskProgressIndication.Model;
using System.Windows.Forms;
using ClosedXML.Excel;
using Solrovan.Sys;
using static Solrovan.SolrovanEnvironment;
using FZ77.Properties;
using Solrovan.Plugins;
using TaskProgressIndication;

namespace FZ77
{
    partial class MainDialog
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
            // Only managed disposal releases the designer container; on the finalizer path
            // (disposing false) components may already be finalized, so it is left alone.
            if (disposing && (components != null))
            {
                // Releases only the components registered in this container; the controls added to
                // Controls are disposed by base.Dispose.
                components.Dispose();
            }
            // Runs last so the base Form tears down its own handle and controls after the designer
            // components.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            this.comboBoxSchedule = new System.Windows.Forms.ComboBox();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerUntil = new System.Windows.Forms.DateTimePicker();
            this.textBoxTemplatePath = new System.Windows.Forms.TextBox();
            this.labelSchedule = new System.Windows.Forms.Label();
            this.labelFromDate = new System.Windows.Forms.Label();
            this.labelToDate = new System.Windows.Forms.Label();
            this.labelTemplatePath = new System.Windows.Forms.Label();
            this.labelOutputFolder = new System.Windows.Forms.Label();
            this.textBoxOutputFolder = new System.Windows.Forms.TextBox();
            this.checkBoxUpdateFromMdb = new System.Windows.Forms.CheckBox();
            this.labelAudioLogPath = new System.Windows.Forms.Label();
            this.textBoxAudioLogPath = new System.Windows.Forms.TextBox();
            this.buttonAudioLogPath = new System.Windows.Forms.Button();
            this.buttonTemplatePath = new System.Windows.Forms.Button();
            this.buttonOutputFolder = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.labelDiskSize = new System.Windows.Forms.Label();
            this.comboBoxBitrate = new System.Windows.Forms.ComboBox();
            this.labelBitrate = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.textBoxCreatorAttribute = new System.Windows.Forms.TextBox();
            this.labelCreatorAttribute = new System.Windows.Forms.Label();
            this.textBoxOnairProperty = new System.Windows.Forms.TextBox();
            this.labelOnairProperty = new System.Windows.Forms.Label();
            this.dialogAudioLogPath = new System.Windows.Forms.FolderBrowserDialog();
            this.dialogTemplatePath = new System.Windows.Forms.OpenFileDialog();
            this.dialogOutputFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.textBoxDiskSize = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxSubmittedAttribute = new System.Windows.Forms.TextBox();
            this.labelSubmittedAttribute = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxSchedule
            // 
            resources.ApplyResources(this.comboBoxSchedule, "comboBoxSchedule");
            this.comboBoxSchedule.DisplayMember = "Name";
            this.comboBoxSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSchedule.FormattingEnabled = true;
            this.comboBoxSchedule.Name = "comboBoxSchedule";
            this.comboBoxSchedule.Sorted = true;
            this.comboBoxSchedule.SelectedIndexChanged += new System.EventHandler(this.comboBoxSchedule_SelectedIndexChanged);
            // 
            // dateTimePickerFrom
            // 
            resources.ApplyResources(this.dateTimePickerFrom, "dateTimePickerFrom");
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.ValueChanged += new System.EventHandler(this.dateTimePickerFrom_ValueChanged);
            // 
            // dateTimePickerUntil
            // 
            resources.ApplyResources(this.dateTimePickerUntil, "dateTimePickerUntil");
            this.dateTimePickerUntil.Name = "dateTimePickerUntil";
            this.dateTimePickerUntil.ValueChanged += new System.EventHandler(this.dateTimePickerUntil_ValueChanged);
            // 
            // textBoxTemplatePath
            // 
            resources.ApplyResources(this.textBoxTemplatePath, "textBoxTemplatePath");
            this.textBoxTemplatePath.Name = "textBoxTemplatePath";
            // 
            // labelSchedule
            // 
            resources.ApplyResources(this.labelSchedule, "labelSchedule");
            this.labelSchedule.BackColor = System.Drawing.Color.Transparent;
            this.labelSchedule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelSchedule.Name = "labelSchedule";
            // 
            // labelFromDate
            // 
            resources.ApplyResources(this.labelFromDate, "labelFromDate");
            this.labelFromDate.BackColor = System.Drawing.Color.Transparent;
            this.labelFromDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelFromDate.Name = "labelFromDate";
            // 
            // labelToDate
            // 
            resources.ApplyResources(this.labelToDate, "labelToDate");
            this.labelToDate.BackColor = System.Drawing.Color.Transparent;
            this.labelToDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelToDate.Name = "labelToDate";
            // 
            // labelTemplatePath
            // 
            resources.ApplyResources(this.labelTemplatePath, "labelTemplatePath");
            this.labelTemplatePath.BackColor = System.Drawing.Color.Transparent;
            this.labelTemplatePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelTemplatePath.Name = "labelTemplatePath";
            // 
            // labelOutputFolder
            // 
            resources.ApplyResources(this.labelOutputFolder, "labelOutputFolder");
            this.labelOutputFolder.BackColor = System.Drawing.Color.Transparent;
            this.labelOutputFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelOutputFolder.Name = "labelOutputFolder";
            // 
            // textBoxOutputFolder
            // 
            resources.ApplyResources(this.textBoxOutputFolder, "textBoxOutputFolder");
            this.textBoxOutputFolder.Name = "textBoxOutputFolder";
            // 
            // checkBoxUpdateFromMdb
            // 
            resources.ApplyResources(this.checkBoxUpdateFromMdb, "checkBoxUpdateFromMdb");
            this.checkBoxUpdateFromMdb.Checked = true;
            this.checkBoxUpdateFromMdb.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUpdateFromMdb.Name = "checkBoxUpdateFromMdb";
            this.checkBoxUpdateFromMdb.UseVisualStyleBackColor = true;
            // 
            // labelAudioLogPath
            // 
            resources.ApplyResources(this.labelAudioLogPath, "labelAudioLogPath");
            this.labelAudioLogPath.BackColor = System.Drawing.Color.Transparent;
            this.labelAudioLogPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelAudioLogPath.Name = "labelAudioLogPath";
            // 
            // textBoxAudioLogPath
            // 
            resources.ApplyResources(this.textBoxAudioLogPath, "textBoxAudioLogPath");
            this.textBoxAudioLogPath.Name = "textBoxAudioLogPath";
            // 
            // buttonAudioLogPath
            // 
            resources.ApplyResources(this.buttonAudioLogPath, "buttonAudioLogPath");
            this.buttonAudioLogPath.Name = "buttonAudioLogPath";
            this.buttonAudioLogPath.TabStop = false;
            this.buttonAudioLogPath.UseVisualStyleBackColor = true;
            this.buttonAudioLogPath.Click += new System.EventHandler(this.buttonAudioLogPath_Click);
            // 
            // buttonTemplatePath
            // 
            resources.ApplyResources(this.buttonTemplatePath, "buttonTemplatePath");
            this.buttonTemplatePath.Name = "buttonTemplatePath";
            this.buttonTemplatePath.TabStop = false;
            this.buttonTemplatePath.UseVisualStyleBackColor = true;
            this.buttonTemplatePath.Click += new System.EventHandler(this.buttonTemplatePath_Click);
            // 
            // buttonOutputFolder
            // 
            resources.ApplyResources(this.buttonOutputFolder, "buttonOutputFolder");
            this.buttonOutputFolder.Name = "buttonOutputFolder";
            this.buttonOutputFolder.TabStop = false;
            this.buttonOutputFolder.UseVisualStyleBackColor = true;
            this.buttonOutputFolder.Click += new System.EventHandler(this.buttonOutputFolder_Click);
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // labelDiskSize
            // 
            resources.ApplyResources(this.labelDiskSize, "labelDiskSize");
            this.labelDiskSize.BackColor = System.Drawing.Color.Transparent;
            this.labelDiskSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelDiskSize.Name = "labelDiskSize";
            // 
            // comboBoxBitrate
            // 
            resources.ApplyResources(this.comboBoxBitrate, "comboBoxBitrate");
            this.comboBoxBitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBitrate.FormatString = "N0";
            this.comboBoxBitrate.FormattingEnabled = true;
            this.comboBoxBitrate.Name = "comboBoxBitrate";
            // 
            // labelBitrate
            // 
            resources.ApplyResources(this.labelBitrate, "labelBitrate");
            this.labelBitrate.BackColor = System.Drawing.Color.Transparent;
            this.labelBitrate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelBitrate.Name = "labelBitrate";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // textBoxCreatorAttribute
            // 
            resources.ApplyResources(this.textBoxCreatorAttribute, "textBoxCreatorAttribute");
            this.textBoxCreatorAttribute.Name = "textBoxCreatorAttribute";
            // 
            // labelCreatorAttribute
            // 
            resources.ApplyResources(this.labelCreatorAttribute, "labelCreatorAttribute");
            this.labelCreatorAttribute.BackColor = System.Drawing.Color.Transparent;
            this.labelCreatorAttribute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelCreatorAttribute.Name = "labelCreatorAttribute";
            // 
            // textBoxOnairProperty
            // 
            resources.ApplyResources(this.textBoxOnairProperty, "textBoxOnairProperty");
            this.textBoxOnairProperty.Name = "textBoxOnairProperty";
            // 
            // labelOnairProperty
            // 
            resources.ApplyResources(this.labelOnairProperty, "labelOnairProperty");
            this.labelOnairProperty.BackColor = System.Drawing.Color.Transparent;
            this.labelOnairProperty.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelOnairProperty.Name = "labelOnairProperty";
            // 
            // dialogAudioLogPath
            // 
            this.dialogAudioLogPath.ShowNewFolderButton = false;
            // 
            // dialogTemplatePath
            // 
            this.dialogTemplatePath.DefaultExt = "*.xlsx";
            this.dialogTemplatePath.FileName = "Template.xlsx";
            // 
            // textBoxDiskSize
            // 
            resources.ApplyResources(this.textBoxDiskSize, "textBoxDiskSize");
            this.textBoxDiskSize.Name = "textBoxDiskSize";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textBoxSubmittedAttribute
            // 
            resources.ApplyResources(this.textBoxSubmittedAttribute, "textBoxSubmittedAttribute");
            this.textBoxSubmittedAttribute.Name = "textBoxSubmittedAttribute";
            // 
            // labelSubmittedAttribute
            // 
            resources.ApplyResources(this.labelSubmittedAttribute, "labelSubmittedAttribute");
            this.labelSubmittedAttribute.BackColor = System.Drawing.Color.Transparent;
            this.labelSubmittedAttribute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelSubmittedAttribute.Name = "labelSubmittedAttribute";
            // 
            // MainDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxSubmittedAttribute);
            this.Controls.Add(this.labelSubmittedAttribute);
            this.Controls.Add(this.textBoxDiskSize);
            this.Controls.Add(this.textBoxOnairProperty);
            this.Controls.Add(this.labelOnairProperty);
            this.Controls.Add(this.textBoxCreatorAttribute);
            this.Controls.Add(this.labelCreatorAttribute);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.comboBoxBitrate);
            this.Controls.Add(this.labelBitrate);
            this.Controls.Add(this.labelDiskSize);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonOutputFolder);
            this.Controls.Add(this.buttonTemplatePath);
            this.Controls.Add(this.buttonAudioLogPath);
            this.Controls.Add(this.textBoxAudioLogPath);
            this.Controls.Add(this.checkBoxUpdateFromMdb);
            this.Controls.Add(this.textBoxOutputFolder);
            this.Controls.Add(this.textBoxTemplatePath);
            this.Controls.Add(this.dateTimePickerUntil);
            this.Controls.Add(this.dateTimePickerFrom);
            this.Controls.Add(this.comboBoxSchedule);
            this.Controls.Add(this.labelAudioLogPath);
            this.Controls.Add(this.labelOutputFolder);
            this.Controls.Add(this.labelTemplatePath);
            this.Controls.Add(this.labelToDate);
            this.Controls.Add(this.labelFromDate);
            this.Controls.Add(this.labelSchedule);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainDialog";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainDialog_FormClosed);
            this.Load += new System.EventHandler(this.MainDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
