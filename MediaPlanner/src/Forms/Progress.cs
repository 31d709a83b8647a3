/*
 * Runs a caller-supplied work method on a background thread while a modal dialog shows its
 * progress. The caller subscribes OnUpdateStep, optionally sets UserObject, Culture and CultureUI,
 * and shows the form; OnFormShown then starts a fast UI timer and the worker thread. The worker
 * does not touch controls directly: it queues UiEventMeta items through PushUpdateEvent or the
 * Safe helpers, and each timer tick on the UI thread has the queue dispatch them to the handlers
 * registered in the constructor. When the work returns without a cancel the dialog result becomes
 * OK, and the worker can poll IsProgressCancel to stop early.
 */
namespace MediaPlanner.Forms
{
    using MediaPlanner.ObjectModel;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    public class Progress : Form
    {
        private CultureInfo _cultureInfo;
        private CultureInfo _cultureUIInfo;
        private System.Windows.Forms.Timer _updateUITimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Created in the constructor and started in OnFormShown; a thread can be started only
        /// once, so each instance runs the work once.
        /// </summary>
        private readonly Thread _processThread;
        private UpdateUIEvents _updateUIEvents = new UpdateUIEvents();
        private object _userObject;
        private IContainer components;
        private ProgressBar ProcessProgress;
        private Button CancelBtn;
        private Label ProgressTextLabel;

        public event UpdateStep OnUpdateStep;

        public Progress()
        {
            this.InitializeComponent();
            // A 1 ms interval makes the timer fire as often as the UI message loop allows, so
            // queued updates appear promptly.
            this._updateUITimer.Interval = 1;
            this._updateUITimer.Tick += new EventHandler(this.updateUITimer_Tick);
            this._processThread = new Thread(new ThreadStart(this.ProgressProc)) {
                Priority = ThreadPriority.Normal,
                Name = "ProgressBar_ProgressProc"
            };
            // Each event kind maps to one handler. The handlers cast Meta, so UpdateStep and
            // UpdateMaximum need an int and UpdateTitle a string.
            this._updateUIEvents.RegisterFunction(UiEvents.UpdateStep, new Action<UiEventMeta>(this.UpdateProgressStep));
            this._updateUIEvents.RegisterFunction(UiEvents.UpdateMaximum, new Action<UiEventMeta>(this.UpdateProgressMaximum));
            this._updateUIEvents.RegisterFunction(UiEvents.UpdateTitle, new Action<UiEventMeta>(this.UpdateProgressText));
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            // Waits up to 3000 ms for the worker, but only when its state is exactly Running; a
            // worker that is sleeping or blocked is not waited for. The timer is then stopped, so
            // no further queued updates are applied.
            if (this._processThread.ThreadState == ThreadState.Running)
            {
                this._processThread.Join(0xbb8);
            }
            this._updateUITimer.Stop();
        }

        /// <summary>
        /// Hides Form.Dispose rather than overriding it. The timer is also stopped and released
        /// by Dispose(bool), so calls through any reference release it.
        /// </summary>
        public void Dispose()
        {
            base.Dispose();
            if (this._updateUITimer != null)
            {
                this._updateUITimer.Stop();
                this._updateUITimer.Dispose();
                this._updateUITimer = null;
            }
        }

        /// <summary>
        /// Stopping the timer here keeps ticks from dispatching queued updates into controls that
        /// are being disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing && (this._updateUITimer != null))
            {
                this._updateUITimer.Stop();
                this._updateUITimer.Dispose();
                this._updateUITimer = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Progress));
            this.ProcessProgress = new ProgressBar();
            this.CancelBtn = new Button();
            this.ProgressTextLabel = new Label();
            base.SuspendLayout();
            resources.ApplyResources(this.ProcessProgress, "ProcessProgress");
            this.ProcessProgress.Name = "ProcessProgress";
            this.ProcessProgress.Style = ProgressBarStyle.Continuous;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new EventHandler(this.CancelBtn_Click);
            resources.ApplyResources(this.ProgressTextLabel, "ProgressTextLabel");
            this.ProgressTextLabel.Name = "ProgressTextLabel";
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.ProgressTextLabel);
            base.Controls.Add(this.CancelBtn);
            base.Controls.Add(this.ProcessProgress);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Progress";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.Shown += new EventHandler(this.OnFormShown);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void OnFormShown(object sender, EventArgs e)
        {
            // Cultures are copied onto the worker only when Culture is set, and CultureUI is
            // applied in the same step.
            if (this._cultureInfo != null)
            {
                this._processThread.CurrentCulture = this._cultureInfo;
                this._processThread.CurrentUICulture = this._cultureUIInfo;
            }
            // The timer starts before the worker, so updates the worker queues right away are
            // picked up.
            this._updateUITimer.Start();
            this._processThread.Start();
        }

        private void ProgressProc()
        {
            // With no subscriber the thread ends at once and the dialog closes with OK.
            if (this.OnUpdateStep != null)
            {
                this.OnUpdateStep(this, this._userObject);
            }
            // A Cancel set by the button while the work ran is kept; only a run that was not
            // cancelled becomes OK.
            if (!this.IsProgressCancel)
            {
                base.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        public void PushUpdateEvent(UiEventMeta evtMeta)
        {
            this._updateUIEvents.PushEvent(evtMeta);
        }

        /// <summary>
        /// These helpers wrap a value in the matching event kind and queue it; the control itself
        /// changes later, on a timer tick.
        /// </summary>
        public static void SafeUpdateMaximum(Progress progress, int maximum)
        {
            progress.PushUpdateEvent(new UiEventMeta(UiEvents.UpdateMaximum, maximum));
        }

        public static void SafeUpdateStep(Progress progress, int step)
        {
            progress.PushUpdateEvent(new UiEventMeta(UiEvents.UpdateStep, step));
        }

        public static void SafeUpdateText(Progress progress, string text)
        {
            progress.PushUpdateEvent(new UiEventMeta(UiEvents.UpdateTitle, text));
        }

        private void updateUITimer_Tick(object sender, EventArgs e)
        {
            this._updateUIEvents.Update();
        }

        private void UpdateProgressMaximum(UiEventMeta evtMeta)
        {
            this.ProcessProgress.Maximum = (int)evtMeta.Meta;
        }

        /// <summary>
        /// ProgressBar rejects a Value outside Minimum to Maximum, so push the maximum before any
        /// step that exceeds it.
        /// </summary>
        private void UpdateProgressStep(UiEventMeta evtMeta)
        {
            this.ProcessProgress.Value = (int)evtMeta.Meta;
        }

        private void UpdateProgressText(UiEventMeta evtMeta)
        {
            this.ProgressText = (string)evtMeta.Meta;
        }

        public CultureInfo Culture
        {
            get
            {
                return this._cultureInfo;
            }
            set
            {
                this._cultureInfo = value;
            }
        }

        public CultureInfo CultureUI
        {
            get
            {
                return this._cultureUIInfo;
            }
            set
            {
                this._cultureUIInfo = value;
            }
        }

        public bool IsProgressCancel
        {
            get
            {
                return (base.DialogResult == DialogResult.Cancel);
            }
        }

        public string ProgressText
        {
            get
            {
                return this.ProgressTextLabel.Text;
            }
            set
            {
                this.ProgressTextLabel.Text = value;
            }
        }

        public ProgressBar ProgressLine
        {
            get
            {
                return this.ProcessProgress;
            }
            // The setter swaps only the field the update handlers write to; the bar in Controls is
            // not replaced here.
            set
            {
                this.ProcessProgress = value;
            }
        }

        public bool ShowCancelButton
        {
            get
            {
                return this.CancelBtn.Visible;
            }
            set
            {
                // Hiding the Cancel button also removes the title bar control box, so there is no
                // close button either.
                base.ControlBox = this.CancelBtn.Visible = value;
            }
        }

        public bool ShowProgressBar
        {
            get
            {
                return this.ProcessProgress.Visible;
            }
            set
            {
                this.ProcessProgress.Visible = value;
                // Moves the label between two fixed positions depending on whether the bar is
                // visible.
                this.ProgressTextLabel.Location = value ? new Point(12, 13) : new Point(12, 0x2b);
            }
        }

        public string Title
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        public object UserObject
        {
            get
            {
                return this._userObject;
            }
            set
            {
                this._userObject = value;
            }
        }

        /// <summary>
        /// Signature of the work method: sender is this form and user_object is UserObject.
        /// </summary>
        public delegate void UpdateStep(object sender, object user_object);
    }
}
