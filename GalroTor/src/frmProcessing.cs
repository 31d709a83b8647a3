using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using GalroTor.XMLRemoting;

namespace GalroTor
{
    public class frmProcessing : Form
    {
        private XmlRemotingHost _clientHost;
        private string _wait_rec_command;
        private XElement _result;

        private IContainer components;
        private Button btnCancel;
        private Label lblProcessName;
        private ProgressBar progressBar;

        public frmProcessing(XmlRemotingHost clientHost, string wait_rec_command)
        {
            InitializeComponent();

            _wait_rec_command = wait_rec_command;
            _clientHost = clientHost;
            _clientHost.EventReceived += new XmlRemotingHost.HostEventHandler(clientHost_EventReceived);
        }

        private void clientHost_EventReceived(XElement xmlevent, out bool remove)
        {
            remove = true;

            if (remove)
            {
                _result = xmlevent;

                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)delegate ()
                    {
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        Close();
                    });
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                }
            }
        }

        public XElement Result
        {
            get { return _result; }
        }

        private void frmProcessing_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_clientHost != null)
            {
                _clientHost.EventReceived -= new XmlRemotingHost.HostEventHandler(clientHost_EventReceived);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.lblProcessName = new Label();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new Point(293, 54);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblProcessName
            // 
            this.lblProcessName.AutoSize = true;
            this.lblProcessName.Location = new Point(12, 9);
            this.lblProcessName.Name = "lblProcessName";
            this.lblProcessName.Size = new Size(16, 13);
            this.lblProcessName.TabIndex = 1;
            this.lblProcessName.Text = "...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(12, 25);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(356, 23);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 2;
            // 
            // frmProcessing
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 89);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblProcessName);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "frmProcessing";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Processing";
            this.FormClosed += new FormClosedEventHandler(this.frmProcessing_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
