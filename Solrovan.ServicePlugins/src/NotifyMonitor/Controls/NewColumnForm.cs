/*
 * Dialog that asks for a new column name and value path. Both fields are checked on every edit and
 * again on Save, and an invalid field turns light pink. It returns the values in RetName and
 * RetValuePath, with DialogResult.OK only when both checks pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Solrovan.ServicePlugins.NotifyMonitor.Controls
{
    partial class NewColumnForm : Form
    {
        public string RetName { get; set; }
        public string RetValuePath { get; set; }
        private List<ValueColumnSettings> OldColumns;

        public NewColumnForm(List<ValueColumnSettings> oldColumns)
        {
            InitializeComponent();
            OldColumns = oldColumns;
        }

        private bool CheckName()
        {
            RetName = NameTb.Text;
            // A name is accepted when it is non-empty, has no spaces and differs,
            // case-sensitively, from every name in OldColumns.
            var retVal = !string.IsNullOrEmpty(RetName) && !RetName.Contains(" ")
                && !OldColumns.Exists(x => x.Name == RetName);
            
            if (retVal)
            {
                NameTb.BackColor = SystemColors.Window;
            }
            else
            {
                NameTb.BackColor = Color.LightPink;
            }
            return retVal;
        }

        private bool CheckPath()
        {
            RetValuePath = ValuePathTb.Text;
            var retVal = !string.IsNullOrEmpty(RetValuePath);

            if (retVal)
            {
                ValuePathTb.BackColor = SystemColors.Window;
            }
            else
            {
                ValuePathTb.BackColor = Color.LightPink;
            }
            return retVal;
        }

        private bool CheckValues()
        {
            // The non-short-circuit & runs both checks, so both fields are colored even when the
            // name already fails.
            return CheckName() & CheckPath();
        }

        private void NameTb_TextChanged(object sender, EventArgs e)
        {
            CheckName();
        }

        private void ValuePathTb_TextChanged(object sender, EventArgs e)
        {
            CheckPath();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult Cancel, so the caller sees Cancel.
            Close();
        }

        private void SaveBtn_Click(object sender, EventArgs e)
        {
            if (CheckValues())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
