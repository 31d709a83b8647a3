namespace D3API.Common.Forms
{
    partial class MultiplyPropertyEditorUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiplyPropertyEditorUserControl));
            this.PropertiesSplitContainer = new System.Windows.Forms.SplitContainer();
            this.gridItems = new System.Windows.Forms.DataGridView();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesSplitContainer)).BeginInit();
            this.PropertiesSplitContainer.Panel1.SuspendLayout();
            this.PropertiesSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridItems)).BeginInit();
            this.SuspendLayout();
            // 
            // PropertiesSplitContainer
            // 
            resources.ApplyResources(this.PropertiesSplitContainer, "PropertiesSplitContainer");
            this.PropertiesSplitContainer.Name = "PropertiesSplitContainer";
            // 
            // PropertiesSplitContainer.Panel1
            // 
            this.PropertiesSplitContainer.Panel1.Controls.Add(this.gridItems);
            // 
            // gridItems
            // 
            resources.ApplyResources(this.gridItems, "gridItems");
            this.gridItems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridItems.Name = "gridItems";
            this.gridItems.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            this.gridItems.CurrentCellChanged += new System.EventHandler(this.gridItems_CurrentCellChanged);
            this.gridItems.SelectionChanged += new System.EventHandler(this.gridItems_SelectionChanged);
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // MultiplyPropertyEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.PropertiesSplitContainer);
            this.Name = "MultiplyPropertyEditorUserControl";
            this.Load += new System.EventHandler(this.OnLoad);
            this.PropertiesSplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesSplitContainer)).EndInit();
            this.PropertiesSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridItems)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.SplitContainer PropertiesSplitContainer;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.DataGridView gridItems;
    }
}
