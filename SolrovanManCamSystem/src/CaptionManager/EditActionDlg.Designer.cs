namespace Solrovan.ManCamSystem.CaptionManager
{
    partial class EditActionDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditActionDlg));
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.simpleActionsGridView = new System.Windows.Forms.DataGridView();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActionCmd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Params = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ApplyButton = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.ValueSignLabel = new System.Windows.Forms.Label();
            this.DevicesComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.CheckActionBtn = new System.Windows.Forms.Button();
            this.simpleActionsToolbar = new System.Windows.Forms.ToolStrip();
            this.addSimpleAction = new System.Windows.Forms.ToolStripButton();
            this.editSimpleAction = new System.Windows.Forms.ToolStripButton();
            this.deleteSimpleAction = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.simpleActionsGridView)).BeginInit();
            this.simpleActionsToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // NameTextBox
            // 
            resources.ApplyResources(this.NameTextBox, "NameTextBox");
            this.NameTextBox.Name = "NameTextBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // simpleActionsGridView
            // 
            this.simpleActionsGridView.AllowDrop = true;
            this.simpleActionsGridView.AllowUserToAddRows = false;
            this.simpleActionsGridView.AllowUserToDeleteRows = false;
            this.simpleActionsGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.simpleActionsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.simpleActionsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.ActionName,
            this.ActionCmd,
            this.DeviceId,
            this.Params});
            resources.ApplyResources(this.simpleActionsGridView, "simpleActionsGridView");
            this.simpleActionsGridView.MultiSelect = false;
            this.simpleActionsGridView.Name = "simpleActionsGridView";
            this.simpleActionsGridView.ReadOnly = true;
            this.simpleActionsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.simpleActionsGridView.SelectionChanged += new System.EventHandler(this.OnSimpleActionsDataGridSelectionChanged);
            this.simpleActionsGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnSimpleActionsDragDrop);
            this.simpleActionsGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.OnSimpleActionsDragOver);
            this.simpleActionsGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnSimpleActionsGridMouseMove);
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            resources.ApplyResources(this.Id, "Id");
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            // 
            // ActionName
            // 
            this.ActionName.DataPropertyName = "Name";
            resources.ApplyResources(this.ActionName, "ActionName");
            this.ActionName.Name = "ActionName";
            this.ActionName.ReadOnly = true;
            // 
            // ActionCmd
            // 
            this.ActionCmd.DataPropertyName = "Cmd";
            resources.ApplyResources(this.ActionCmd, "ActionCmd");
            this.ActionCmd.Name = "ActionCmd";
            this.ActionCmd.ReadOnly = true;
            // 
            // DeviceId
            // 
            this.DeviceId.DataPropertyName = "DeviceId";
            resources.ApplyResources(this.DeviceId, "DeviceId");
            this.DeviceId.Name = "DeviceId";
            this.DeviceId.ReadOnly = true;
            // 
            // Params
            // 
            this.Params.DataPropertyName = "Params";
            resources.ApplyResources(this.Params, "Params");
            this.Params.Name = "Params";
            this.Params.ReadOnly = true;
            // 
            // ApplyButton
            // 
            resources.ApplyResources(this.ApplyButton, "ApplyButton");
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.UseVisualStyleBackColor = true;
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // ValueSignLabel
            // 
            resources.ApplyResources(this.ValueSignLabel, "ValueSignLabel");
            this.ValueSignLabel.Name = "ValueSignLabel";
            // 
            // DevicesComboBox
            // 
            this.DevicesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DevicesComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.DevicesComboBox, "DevicesComboBox");
            this.DevicesComboBox.Name = "DevicesComboBox";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // CheckActionBtn
            // 
            resources.ApplyResources(this.CheckActionBtn, "CheckActionBtn");
            this.CheckActionBtn.Name = "CheckActionBtn";
            this.CheckActionBtn.UseVisualStyleBackColor = true;
            this.CheckActionBtn.Click += new System.EventHandler(this.CheckActionBtn_Click);
            // 
            // simpleActionsToolbar
            // 
            resources.ApplyResources(this.simpleActionsToolbar, "simpleActionsToolbar");
            this.simpleActionsToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSimpleAction,
            this.editSimpleAction,
            this.deleteSimpleAction});
            this.simpleActionsToolbar.Name = "simpleActionsToolbar";
            // 
            // addSimpleAction
            // 
            this.addSimpleAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addSimpleAction.Image = global::Solrovan.ManCamSystem.Properties.Resources.add_mp;
            resources.ApplyResources(this.addSimpleAction, "addSimpleAction");
            this.addSimpleAction.Name = "addSimpleAction";
            this.addSimpleAction.Click += new System.EventHandler(this.addSimpleAction_Click);
            // 
            // editSimpleAction
            // 
            this.editSimpleAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.editSimpleAction, "editSimpleAction");
            this.editSimpleAction.Image = global::Solrovan.ManCamSystem.Properties.Resources.edit_mp;
            this.editSimpleAction.Name = "editSimpleAction";
            this.editSimpleAction.Click += new System.EventHandler(this.editSimpleAction_Click);
            // 
            // deleteSimpleAction
            // 
            this.deleteSimpleAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.deleteSimpleAction, "deleteSimpleAction");
            this.deleteSimpleAction.Image = global::Solrovan.ManCamSystem.Properties.Resources.delete_mp;
            this.deleteSimpleAction.Name = "deleteSimpleAction";
            this.deleteSimpleAction.Click += new System.EventHandler(this.deleteSimpleAction_Click);
            // 
            // EditActionDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleActionsToolbar);
            this.Controls.Add(this.CheckActionBtn);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.DevicesComboBox);
            this.Controls.Add(this.ValueSignLabel);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.simpleActionsGridView);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.NameTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditActionDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.simpleActionsGridView)).EndInit();
            this.simpleActionsToolbar.ResumeLayout(false);
            this.simpleActionsToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox NameTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridView simpleActionsGridView;
        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Label ValueSignLabel;
        private System.Windows.Forms.ComboBox DevicesComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button CheckActionBtn;
        private System.Windows.Forms.ToolStrip simpleActionsToolbar;
        private System.Windows.Forms.ToolStripButton addSimpleAction;
        private System.Windows.Forms.ToolStripButton editSimpleAction;
        private System.Windows.Forms.ToolStripButton deleteSimpleAction;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActionName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActionCmd;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceId;
        private System.Windows.Forms.DataGridViewTextBoxColumn Params;
    }
}
