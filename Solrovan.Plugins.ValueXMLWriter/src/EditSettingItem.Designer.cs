using Solrovan.Plugins.Properties;

namespace Solrovan.Plugins
{
    partial class EditSettingItem
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSettingItem));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtArguments = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtValueName = new System.Windows.Forms.TextBox();
            this.txtSaveFilename = new System.Windows.Forms.TextBox();
            this.txtExecute = new System.Windows.Forms.TextBox();
            this.cmbCodepage = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtWorkPath = new System.Windows.Forms.TextBox();
            this.rbtDoNotWait = new System.Windows.Forms.RadioButton();
            this.rbtWaitindefinitely = new System.Windows.Forms.RadioButton();
            this.rbtWait = new System.Windows.Forms.RadioButton();
            this.numWait = new System.Windows.Forms.NumericUpDown();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.btnSaveFilename = new System.Windows.Forms.Button();
            this.btnWorkPath = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWait)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.txtArguments, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtValueName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtSaveFilename, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtExecute, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.cmbCodepage, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.txtWorkPath, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.rbtDoNotWait, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.rbtWaitindefinitely, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.rbtWait, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.numWait, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.txtHost, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.btnSaveFilename, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnWorkPath, 3, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // txtArguments
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtArguments, 3);
            resources.ApplyResources(this.txtArguments, "txtArguments");
            this.txtArguments.Name = "txtArguments";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtValueName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtValueName, 3);
            resources.ApplyResources(this.txtValueName, "txtValueName");
            this.txtValueName.Name = "txtValueName";
            // 
            // txtSaveFilename
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtSaveFilename, 2);
            resources.ApplyResources(this.txtSaveFilename, "txtSaveFilename");
            this.txtSaveFilename.Name = "txtSaveFilename";
            // 
            // txtExecute
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtExecute, 3);
            resources.ApplyResources(this.txtExecute, "txtExecute");
            this.txtExecute.Name = "txtExecute";
            // 
            // cmbCodepage
            // 
            this.cmbCodepage.FormattingEnabled = true;
            this.cmbCodepage.Items.AddRange(new object[] {
            resources.GetString("cmbCodepage.Items"),
            resources.GetString("cmbCodepage.Items1")});
            resources.ApplyResources(this.cmbCodepage, "cmbCodepage");
            this.cmbCodepage.Name = "cmbCodepage";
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
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // txtWorkPath
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtWorkPath, 2);
            resources.ApplyResources(this.txtWorkPath, "txtWorkPath");
            this.txtWorkPath.Name = "txtWorkPath";
            // 
            // rbtDoNotWait
            // 
            resources.ApplyResources(this.rbtDoNotWait, "rbtDoNotWait");
            this.rbtDoNotWait.Checked = true;
            this.tableLayoutPanel1.SetColumnSpan(this.rbtDoNotWait, 2);
            this.rbtDoNotWait.Name = "rbtDoNotWait";
            this.rbtDoNotWait.TabStop = true;
            this.rbtDoNotWait.UseVisualStyleBackColor = true;
            // 
            // rbtWaitindefinitely
            // 
            resources.ApplyResources(this.rbtWaitindefinitely, "rbtWaitindefinitely");
            this.tableLayoutPanel1.SetColumnSpan(this.rbtWaitindefinitely, 2);
            this.rbtWaitindefinitely.Name = "rbtWaitindefinitely";
            this.rbtWaitindefinitely.UseVisualStyleBackColor = true;
            // 
            // rbtWait
            // 
            resources.ApplyResources(this.rbtWait, "rbtWait");
            this.rbtWait.Name = "rbtWait";
            this.rbtWait.UseVisualStyleBackColor = true;
            // 
            // numWait
            // 
            resources.ApplyResources(this.numWait, "numWait");
            this.numWait.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numWait.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numWait.Name = "numWait";
            this.numWait.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtHost
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtHost, 3);
            resources.ApplyResources(this.txtHost, "txtHost");
            this.txtHost.Name = "txtHost";
            // 
            // btnSaveFilename
            // 
            resources.ApplyResources(this.btnSaveFilename, "btnSaveFilename");
            this.btnSaveFilename.Name = "btnSaveFilename";
            this.btnSaveFilename.UseVisualStyleBackColor = true;
            this.btnSaveFilename.Click += new System.EventHandler(this.btnSaveFilename_Click);
            // 
            // btnWorkPath
            // 
            resources.ApplyResources(this.btnWorkPath, "btnWorkPath");
            this.btnWorkPath.Name = "btnWorkPath";
            this.btnWorkPath.UseVisualStyleBackColor = true;
            this.btnWorkPath.Click += new System.EventHandler(this.btnWorkPath_Click);
            // 
            // EditSettingItem
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "EditSettingItem";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditSettingItem_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWait)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtValueName;
        private System.Windows.Forms.TextBox txtSaveFilename;
        private System.Windows.Forms.TextBox txtExecute;
        private System.Windows.Forms.ComboBox cmbCodepage;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtArguments;
        private System.Windows.Forms.TextBox txtWorkPath;
        private System.Windows.Forms.RadioButton rbtDoNotWait;
        private System.Windows.Forms.RadioButton rbtWaitindefinitely;
        private System.Windows.Forms.RadioButton rbtWait;
        private System.Windows.Forms.NumericUpDown numWait;
        private System.Windows.Forms.TextBox txtHost;
        private System.Windows.Forms.Button btnSaveFilename;
        private System.Windows.Forms.Button btnWorkPath;
    }
}
