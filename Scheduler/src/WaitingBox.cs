/*
 * Wait window that shows a message and, when given a CancellationTokenSource, a cancel button.
 * When a source is given, an attempt by the user to close the window becomes a cancel request
 * instead; only CloseWait, callable from any thread, actually closes the window, marshalling to
 * the thread that built it.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Scheduler
{
    public partial class WaitingBox : Form
    {
        private System.Windows.Threading.Dispatcher uiDispatcher;
        private CancellationTokenSource cancelTokenSource;
        private bool UserCanCloseForm = false;
       public WaitingBox(string msg, CancellationTokenSource cts)
        {
            this.cancelTokenSource = cts;
            // Captured on the constructing thread so CloseWait can marshal back to it.
            this.uiDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            InitializeComponent();
            if (!String.IsNullOrEmpty(msg))
                textWaitingMessage.Text = msg;
        }

        private void WaitingBox_Load(object sender, EventArgs e)
        {
            if (cancelTokenSource == null)
                btnCancel.Visible = false;
        }

        /// <summary>
        /// On the form's own thread it closes directly; otherwise it queues close asynchronously on
        /// that dispatcher and returns without waiting.
        /// </summary>
        public void CloseWait()
        {
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher == uiDispatcher)
            {
                close();
                return;
            }
            uiDispatcher.BeginInvoke(new Action(() => {
                close();
                return;
            }));
        }
        void close()
        {
            // Set first so FormClosing lets this close through.
            UserCanCloseForm = true;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (cancelTokenSource != null)
                cancelTokenSource.Cancel();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }


        private void WaitingBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While a cancel source exists, any close not started by close() only requests
            // cancellation and keeps the form open; without a source the form closes normally.
            if (cancelTokenSource != null && !UserCanCloseForm)
            {
                cancelTokenSource.Cancel();
                e.Cancel = true;
            }
        }

        private void WaitingBox_FormClosed(object sender, FormClosedEventArgs e)
        {

        }
    }
}
