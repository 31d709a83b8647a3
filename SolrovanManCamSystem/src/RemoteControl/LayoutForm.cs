/*
 * A settings dialog that exposes three values through properties: a maximum button count typed as
 * text and two view check boxes. The caller sets the properties, shows the form, and reads them
 * back; the designer assigns OK and Cancel as the buttons' DialogResult values.
 */
using System;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.RemoteControl
{
    public partial class LayoutForm : Form
    {
        public LayoutForm()
        {
            InitializeComponent();
        }

        public int MaxButtonsCount
        {
            get
            {
                try
                {
                    // The text is trimmed before parsing, so " 12 " reads as 12; a negative entry
                    // such as "-3" parses and is returned unchanged.
                    return Convert.ToInt32(MaxButtonsCountTextBox.Text.Trim());
                }
                catch
                {
                    // Empty, non-numeric or out-of-range text falls back to 4 rather than
                    // throwing.
                    return 4;
                }
            }
            set
            {
                MaxButtonsCountTextBox.Text = value.ToString();
            }
        }

        public bool UseAutomaticView
        {
            get { return AutomaticViewCheckBox.Checked; }
            set { AutomaticViewCheckBox.Checked = value; }
        }

        public bool UseClipControlView
        {
            get { return ClipControlViewCheckBox.Checked; }
            set { ClipControlViewCheckBox.Checked = value; }
        }
    }
}
