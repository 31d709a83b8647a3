/*
 * Modal dialog that edits one setting item in four text boxes and checks it before an OK close.
 * The caller passes the current item array and the item being edited, or null for a new one.
 * Source fills the boxes, Data builds a fresh item from their trimmed text, and the FormClosing
 * handler checks Data against the array. If a check fails, the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Solrovan.Plugins
{
    /// <summary>
    /// 設定値の追加・編集
    /// </summary>
    public class EditSettingItem : Form
    {
        // 編集中の配列データ
        private SettingItem[] Items;

        // 編集開始時のデータ
        private SettingItem source;

        /// <summary>
        /// 設定値を編集する（取得・設定）
        /// </summary>
        public SettingItem Source
        {
            get
            {
                return this.source;
            }

            set
            {
                this.source = value;

                // A null source leaves all four boxes empty, which is the new-item case.
                txtValueName.Text = ((this.source == null) ? null : this.source.ValueName);
                txtSchedule.Text = ((this.source == null) ? null : this.source.Schedule);
                txtPlayerAddress.Text = ((this.source == null) ? null : this.source.PlayerAddress);
                txtValueServerAddress.Text = ((this.source == null) ? null : this.source.ValueServerAddress);
            }
        }

        /// <summary>
        /// 値が編集された設定値
        /// </summary>
        public SettingItem Data
        {
            get
            {
                // Each read returns a new instance, so callers match it by value name rather than
                // by reference. FromVid is carried over from Source and is false for a new item.
                return new SettingItem
                {
                    FromVid = ((this.Source != null) && this.Source.FromVid),
                    ValueName = txtValueName.Text.Trim(),
                    Schedule = txtSchedule.Text.Trim(),
                    PlayerAddress = txtPlayerAddress.Text.Trim(),
                    ValueServerAddress = txtValueServerAddress.Text.Trim(),
                };
            }
        }

        /// <summary>
        /// 新規の追加時は、source には null を指定
        /// </summary>
        /// <param name="items">編集中の配列データ</param>
        /// <param name="source">編集開始時のデータ</param>
        public EditSettingItem(SettingItem[] items, SettingItem source)
        {
            // The controls must exist before Source is set, because its setter writes into the
            // text boxes.
            this.InitializeComponent();
            this.Items = items;
            this.Source = source;
        }

        /// <summary>
        /// 設定値の保存に関するエラーチェック (OnClosing だと Cancel 時も使われるので注意)
        /// </summary>
        private void EditSettingItem_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel は不要
            if (this.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            // Checks run on the trimmed values, so a name made only of spaces counts as empty.
            var data = this.Data;

            // 設定値名・スケジュールは必須
            if (string.IsNullOrEmpty(data.ValueName) || string.IsNullOrEmpty(data.Schedule))
            {
                MessageBox.Show(Properties.Resources.msg_ParamsIsNotSet, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancelling the close keeps the dialog open with the entered text so the user can
                // correct it; ShowDialog does not return yet.
                e.Cancel = true;
                return;
            }

            if (this.Items != null)
            {
                // 追加時・登録値よりも、編集元の値とは異なる別のレコードの値と重複していたら保存 NG
                var found = this.Items.Where(n => n.ValueName == data.ValueName).FirstOrDefault();
                // Reference comparison lets an edited item keep its own name: editing item A
                // without renaming finds A itself and passes. A copied item is a clone outside the
                // array, so it must get a new name. The match is case-sensitive, and only the
                // first hit is checked.
                if (found != null && found != this.Source)
                {
                    MessageBox.Show(Properties.Resources.msg_ValueNameIsUsed, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        // 基本部分のコード　変更禁止

        private Button btnCancel;
        private Button btnOK;
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox txtValueName;
        private TextBox txtSchedule;
        private TextBox txtPlayerAddress;
        private TextBox txtValueServerAddress;

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSettingItem));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtValueName = new System.Windows.Forms.TextBox();
            this.txtSchedule = new System.Windows.Forms.TextBox();
            this.txtPlayerAddress = new System.Windows.Forms.TextBox();
            this.txtValueServerAddress = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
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
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtValueName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtSchedule, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtPlayerAddress, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtValueServerAddress, 1, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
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
            resources.ApplyResources(this.txtValueName, "txtValueName");
            this.txtValueName.Name = "txtValueName";
            // 
            // txtSchedule
            // 
            resources.ApplyResources(this.txtSchedule, "txtSchedule");
            this.txtSchedule.Name = "txtSchedule";
            // 
            // txtPlayerAddress
            // 
            resources.ApplyResources(this.txtPlayerAddress, "txtPlayerAddress");
            this.txtPlayerAddress.Name = "txtPlayerAddress";
            // 
            // txtValueServerAddress
            // 
            resources.ApplyResources(this.txtValueServerAddress, "txtValueServerAddress");
            this.txtValueServerAddress.Name = "txtValueServerAddress";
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
            this.ResumeLayout(false);

        }

        #endregion
    }
}
