using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace D3API.Common.Forms
{
    partial class EditProp
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditProp));
            this.controlsContainer = new System.Windows.Forms.SplitContainer();
            this.EditorGrid = new System.Windows.Forms.PropertyGrid();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOk = new System.Windows.Forms.Button();
            this.PropertyBox = new System.Windows.Forms.GroupBox();
            this.TitleEdit = new System.Windows.Forms.TextBox();
            this.TitleLabel = new System.Windows.Forms.GroupBox();
            this.ExternalButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.controlsContainer)).BeginInit();
            this.controlsContainer.Panel1.SuspendLayout();
            this.controlsContainer.SuspendLayout();
            this.PropertyBox.SuspendLayout();
            this.TitleLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlsContainer
            // 
            resources.ApplyResources(this.controlsContainer, "controlsContainer");
            this.controlsContainer.Name = "controlsContainer";
            // 
            // controlsContainer.Panel1
            // 
            this.controlsContainer.Panel1.Controls.Add(this.EditorGrid);
            // 
            // EditorGrid
            // 
            resources.ApplyResources(this.EditorGrid, "EditorGrid");
            this.EditorGrid.LineColor = System.Drawing.SystemColors.ControlDark;
            this.EditorGrid.Name = "EditorGrid";
            this.EditorGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.EditorGrid.ToolbarVisible = false;
            this.EditorGrid.PropertyValueChanged += EditorGrid_PropertyValueChanged;
            // 
            // BtnCancel
            // 
            resources.ApplyResources(this.BtnCancel, "BtnCancel");
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            // 
            // BtnOk
            // 
            resources.ApplyResources(this.BtnOk, "BtnOk");
            this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.UseVisualStyleBackColor = true;
            // 
            // PropertyBox
            // 
            resources.ApplyResources(this.PropertyBox, "PropertyBox");
            this.PropertyBox.Controls.Add(this.controlsContainer);
            this.PropertyBox.Name = "PropertyBox";
            this.PropertyBox.TabStop = false;
            // 
            // TitleEdit
            // 
            resources.ApplyResources(this.TitleEdit, "TitleEdit");
            this.TitleEdit.Name = "TitleEdit";
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.Controls.Add(this.TitleEdit);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.TabStop = false;
            // 
            // ExternalButton
            // 
            resources.ApplyResources(this.ExternalButton, "ExternalButton");
            this.ExternalButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ExternalButton.Name = "ExternalButton";
            this.ExternalButton.UseVisualStyleBackColor = true;
            this.ExternalButton.Click += new System.EventHandler(this.ExternalButton_Click);
            // 
            // EditProp
            // 
            this.AcceptButton = this.BtnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.Controls.Add(this.ExternalButton);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.PropertyBox);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.BtnCancel);
            this.Name = "EditProp";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditProp_FormClosing);
            this.controlsContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.controlsContainer)).EndInit();
            this.controlsContainer.ResumeLayout(false);
            this.PropertyBox.ResumeLayout(false);
            this.TitleLabel.ResumeLayout(false);
            this.TitleLabel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private Button BtnCancel;
        private Button BtnOk;
        private GroupBox PropertyBox;
        private System.Windows.Forms.PropertyGrid EditorGrid;
        private TextBox TitleEdit;
        private GroupBox TitleLabel;
        private SplitContainer controlsContainer;
        private Button ExternalButton;
    }
}
