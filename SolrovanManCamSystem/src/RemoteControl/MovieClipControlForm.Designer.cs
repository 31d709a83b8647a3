namespace Solrovan.ManCamSystem.RemoteControl
{
    partial class MovieClipControlForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MovieClipControlForm));
            this.ApplyButton = new System.Windows.Forms.Button();
            this.EditCancelButton = new System.Windows.Forms.Button();
            this.ActionsControlDataGridView = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.ControlName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ShowControl = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.ActionsControlDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // ApplyButton
            // 
            resources.ApplyResources(this.ApplyButton, "ApplyButton");
            this.ApplyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.UseVisualStyleBackColor = true;
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // EditCancelButton
            // 
            resources.ApplyResources(this.EditCancelButton, "EditCancelButton");
            this.EditCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.EditCancelButton.Name = "EditCancelButton";
            this.EditCancelButton.UseVisualStyleBackColor = true;
            // 
            // ActionsControlDataGridView
            // 
            resources.ApplyResources(this.ActionsControlDataGridView, "ActionsControlDataGridView");
            this.ActionsControlDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ActionsControlDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ActionsControlDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ControlName,
            this.ActionName,
            this.ShowControl});
            this.ActionsControlDataGridView.MultiSelect = false;
            this.ActionsControlDataGridView.Name = "ActionsControlDataGridView";
            this.ActionsControlDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ControlName
            // 
            resources.ApplyResources(this.ControlName, "ControlName");
            this.ControlName.Name = "ControlName";
            // 
            // ActionName
            // 
            resources.ApplyResources(this.ActionName, "ActionName");
            this.ActionName.Name = "ActionName";
            this.ActionName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ActionName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ShowControl
            // 
            resources.ApplyResources(this.ShowControl, "ShowControl");
            this.ShowControl.Name = "ShowControl";
            // 
            // MovieClipControlForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ActionsControlDataGridView);
            this.Controls.Add(this.EditCancelButton);
            this.Controls.Add(this.ApplyButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MovieClipControlForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ActionsControlDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.Button EditCancelButton;
        private System.Windows.Forms.DataGridView ActionsControlDataGridView;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ControlName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActionName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ShowControl;
    }
}
