/*
 * Dialog listing discounts in a five-column grid whose cells can be edited but whose rows cannot
 * be added or deleted; Escape or the cancel button closes it with Cancel.
 */
namespace MediaPlanner.Forms
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class DiscountsForm : Form
    {
        private Button cancelButton;
        private IContainer components;
        private Button okButton;
        private DataGridView discountsGrid;
        /// <summary>
        /// In the grid's Fill mode each column gets its FillWeight's share of the width; the five
        /// weights sum to about 500, so this column gets about 9.5% and name and default value
        /// about 29% each.
        /// </summary>
        private DataGridViewTextBoxColumn selectionColumn;
        private DataGridViewTextBoxColumn nameColumn;
        private DataGridViewTextBoxColumn defaultValueColumn;
        private DataGridViewTextBoxColumn minColumn;
        private DataGridViewTextBoxColumn maxColumn;

        public DiscountsForm()
        {
            this.InitializeComponent();
        }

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
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DiscountsForm));
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.discountsGrid = new DataGridView();
            this.selectionColumn = new DataGridViewTextBoxColumn();
            this.nameColumn = new DataGridViewTextBoxColumn();
            this.defaultValueColumn = new DataGridViewTextBoxColumn();
            this.minColumn = new DataGridViewTextBoxColumn();
            this.maxColumn = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.discountsGrid)).BeginInit();
            SuspendLayout();
            this.cancelButton.AccessibleDescription = null;
            this.cancelButton.AccessibleName = null;
            componentResourceManager.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackgroundImage = null;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Font = null;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            componentResourceManager.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = null;
            this.okButton.Font = null;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.discountsGrid.AccessibleDescription = null;
            this.discountsGrid.AccessibleName = null;
            this.discountsGrid.AllowUserToAddRows = false;
            this.discountsGrid.AllowUserToDeleteRows = false;
            componentResourceManager.ApplyResources(this.discountsGrid, "discountsGrid");
            this.discountsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.discountsGrid.BackgroundImage = null;
            this.discountsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.discountsGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.selectionColumn,
            this.nameColumn,
            this.defaultValueColumn,
            this.minColumn,
            this.maxColumn});
            this.discountsGrid.Font = null;
            this.discountsGrid.Name = "discountsGrid";
            this.selectionColumn.FillWeight = 47.34117F;
            componentResourceManager.ApplyResources(this.selectionColumn, "selectionColumn");
            this.selectionColumn.Name = "selectionColumn";
            this.nameColumn.FillWeight = 143.6015F;
            componentResourceManager.ApplyResources(this.nameColumn, "nameColumn");
            this.nameColumn.Name = "nameColumn";
            this.defaultValueColumn.FillWeight = 143.6015F;
            componentResourceManager.ApplyResources(this.defaultValueColumn, "defaultValueColumn");
            this.defaultValueColumn.Name = "defaultValueColumn";
            this.minColumn.FillWeight = 76.14214F;
            componentResourceManager.ApplyResources(this.minColumn, "minColumn");
            this.minColumn.Name = "minColumn";
            this.maxColumn.FillWeight = 89.31358F;
            componentResourceManager.ApplyResources(this.maxColumn, "maxColumn");
            this.maxColumn.Name = "maxColumn";
            this.AcceptButton = this.okButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            componentResourceManager.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cancelButton;
            Controls.Add(this.discountsGrid);
            Controls.Add(this.okButton);
            Controls.Add(this.cancelButton);
            this.Font = null;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiscountsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            ((ISupportInitialize)(this.discountsGrid)).EndInit();
            ResumeLayout(false);
        }
    }
}
