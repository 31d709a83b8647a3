namespace Scheduler
{
    partial class SelectListForm<TType>
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The list is let go: Mono's DataGridView keeps following it after it is disposed,
            // and fails on the next item removed from it.
            if (disposing)
                ItemSelector.DataSource = null;
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ItemSelector = new System.Windows.Forms.DataGridView();
            this.ButtonPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.ItemSelector)).BeginInit();
            this.SuspendLayout();
            // 
            // ItemSelector
            // 
            this.ItemSelector.AllowUserToAddRows = false;
            this.ItemSelector.AllowUserToDeleteRows = false;
            this.ItemSelector.AllowUserToResizeRows = false;
            this.ItemSelector.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ItemSelector.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
            this.ItemSelector.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ItemSelector.Location = new System.Drawing.Point(12, 13);
            this.ItemSelector.Name = "ItemSelector";
            this.ItemSelector.ReadOnly = true;
            this.ItemSelector.RowHeadersVisible = false;
            this.ItemSelector.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ItemSelector.ShowEditingIcon = false;
            this.ItemSelector.Size = new System.Drawing.Size(860, 404);
            this.ItemSelector.TabIndex = 2;
            this.ItemSelector.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ItemSelector_CellContentClick);
            this.ItemSelector.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ItemSelector_CellContentDoubleClick);
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonPanel.Location = new System.Drawing.Point(12, 423);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(860, 33);
            this.ButtonPanel.TabIndex = 3;
            // 
            // SelectListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 462);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.ItemSelector);
            this.Name = "SelectListForm";
            this.Text = "Select items";
            ((System.ComponentModel.ISupportInitialize)(this.ItemSelector)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView ItemSelector;
        private System.Windows.Forms.Panel ButtonPanel;
    }
}
