namespace ImportFromSynadyn
{
    partial class ImportFromSynadynForm
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox txtDirectory;
        private System.Windows.Forms.Button btnDirectory;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbMdbType;
        private System.Windows.Forms.ProgressBar progressBar;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportFromSynadynForm));
            this.txtDirectory = new System.Windows.Forms.TextBox();
            this.btnDirectory = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbMdbType = new System.Windows.Forms.ComboBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.tlpData = new System.Windows.Forms.TableLayoutPanel();
            this.txtCategory = new System.Windows.Forms.TextBox();
            this.btnSelectCategory = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbGenreAttribute = new System.Windows.Forms.ComboBox();
            this.chkWithoutDIG = new System.Windows.Forms.CheckBox();
            this.tlpData.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtDirectory
            // 
            resources.ApplyResources(this.txtDirectory, "txtDirectory");
            this.tlpData.SetColumnSpan(this.txtDirectory, 2);
            this.txtDirectory.Name = "txtDirectory";
            // 
            // btnDirectory
            // 
            resources.ApplyResources(this.btnDirectory, "btnDirectory");
            this.btnDirectory.Name = "btnDirectory";
            this.btnDirectory.UseVisualStyleBackColor = true;
            this.btnDirectory.Click += new System.EventHandler(this.btnDirectory_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.tlpData.SetColumnSpan(this.label1, 3);
            this.label1.Name = "label1";
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tlpData.SetColumnSpan(this.label2, 3);
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.tlpData.SetColumnSpan(this.label3, 3);
            this.label3.Name = "label3";
            // 
            // cmbMdbType
            // 
            resources.ApplyResources(this.cmbMdbType, "cmbMdbType");
            this.cmbMdbType.DisplayMember = "value";
            this.cmbMdbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMdbType.FormattingEnabled = true;
            this.cmbMdbType.Name = "cmbMdbType";
            this.cmbMdbType.ValueMember = "key";
            this.cmbMdbType.SelectedIndexChanged += new System.EventHandler(this.cmbMdbType_SelectedIndexChanged);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // tlpData
            // 
            resources.ApplyResources(this.tlpData, "tlpData");
            this.tlpData.Controls.Add(this.btnDirectory, 2, 1);
            this.tlpData.Controls.Add(this.txtDirectory, 0, 1);
            this.tlpData.Controls.Add(this.cmbMdbType, 0, 4);
            this.tlpData.Controls.Add(this.label2, 0, 5);
            this.tlpData.Controls.Add(this.label1, 0, 0);
            this.tlpData.Controls.Add(this.label3, 0, 3);
            this.tlpData.Controls.Add(this.txtCategory, 0, 6);
            this.tlpData.Controls.Add(this.btnSelectCategory, 2, 6);
            this.tlpData.Controls.Add(this.label4, 0, 7);
            this.tlpData.Controls.Add(this.cmbGenreAttribute, 1, 7);
            this.tlpData.Controls.Add(this.chkWithoutDIG, 0, 2);
            this.tlpData.Name = "tlpData";
            // 
            // txtCategory
            // 
            resources.ApplyResources(this.txtCategory, "txtCategory");
            this.tlpData.SetColumnSpan(this.txtCategory, 2);
            this.txtCategory.Name = "txtCategory";
            // 
            // btnSelectCategory
            // 
            resources.ApplyResources(this.btnSelectCategory, "btnSelectCategory");
            this.btnSelectCategory.Name = "btnSelectCategory";
            this.btnSelectCategory.UseVisualStyleBackColor = true;
            this.btnSelectCategory.Click += new System.EventHandler(this.btnSelectCategory_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cmbGenreAttribute
            // 
            resources.ApplyResources(this.cmbGenreAttribute, "cmbGenreAttribute");
            this.cmbGenreAttribute.DisplayMember = "value";
            this.cmbGenreAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGenreAttribute.FormattingEnabled = true;
            this.cmbGenreAttribute.Name = "cmbGenreAttribute";
            this.cmbGenreAttribute.ValueMember = "key";
            // 
            // chkWithoutDIG
            // 
            resources.ApplyResources(this.chkWithoutDIG, "chkWithoutDIG");
            this.tlpData.SetColumnSpan(this.chkWithoutDIG, 3);
            this.chkWithoutDIG.Name = "chkWithoutDIG";
            this.chkWithoutDIG.UseVisualStyleBackColor = true;
            // 
            // ImportFromSynadynForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tlpData);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportFromSynadynForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImportFromSynadynForm_FormClosing);
            this.tlpData.ResumeLayout(false);
            this.tlpData.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tlpData;
        private System.Windows.Forms.TextBox txtCategory;
        private System.Windows.Forms.Button btnSelectCategory;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbGenreAttribute;
        private System.Windows.Forms.CheckBox chkWithoutDIG;
    }
}
