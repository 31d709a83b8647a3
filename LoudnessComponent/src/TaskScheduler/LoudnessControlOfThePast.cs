/*
 * A WinForms control that reruns loudness block control over past days. The user picks a start
 * day, and a background task calls TaskLoudnessBlockControl.ControlBlock once per day from that
 * day up to yesterday. Each day advances a progress item shown in a progress window. Stop and
 * handle destruction cancel both the shared CancellationTokenSource and the item's Cancellable.
 * The block-type args are loaded once at construction and shared by every run.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Solrovan;
using Solrovan.Actions;
using Solrovan.AirSchedule;
using TaskProgress;
using TaskProgressIndication;
using TaskProgressIndication.Helpers;
using TaskProgressIndication.ViewModels;
namespace LoudnessComponent.TaskScheduler
{
    /// <summary>
    /// To use this as standalone UC
    /// </summary>
    public class LoudnessControlOfThePast : UserControl, ITunable
    {
        /// <summary>
        /// Backs the progress window; each run adds its own item to this batch.
        /// </summary>
        private readonly TaskBatchViewModel _taskBatchVm = new TaskBatchViewModel();

        private LoudnessBlockControlArgs _currentArgs;

        /// <summary>
        /// Shared across runs: once cancelled it is swapped for a fresh one at the next start, and
        /// it is disposed when the handle is destroyed.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        /// <summary>
        /// Item of the most recent run; Stop cancels through it as well as through the token
        /// source.
        /// </summary>
        private TaskProgressIndication.Model.TaskProgressItem _item;

        private IContainer components;
        private Button startPrevBtn;
        private GroupBox prevScheduleGb;
        private DateTimePicker startDateTimePicker;
        private Label dtPickerStart;
        private Button stopPrevBtn;

        public LoudnessControlOfThePast()
        {
            InitializeComponent();
            InitUI();
        }

        private void InitUI()
        {
            dtPickerStart.Text = Properties.Resources.pastDtPickerStart;
            startPrevBtn.Text = Properties.Resources.pastStartPrevBtn;
            prevScheduleGb.Text = Properties.Resources.pastIncludePast;
            stopPrevBtn.Text = Properties.Resources.pastStopPrevBtn;

            _currentArgs = new LoudnessBlockControlArgs();
            _currentArgs.LoadParams();
            // Yesterday is both the default and the latest selectable day, and the range reaches
            // 30 days before it. If today is day D, days D-31 through D-1 can be picked.
            this.startDateTimePicker.Value = DateTime.Today.AddDays(-1);
            this.startDateTimePicker.MaxDate = startDateTimePicker.Value;
            this.startDateTimePicker.MinDate = startDateTimePicker.Value.AddDays(-30);
        }
                
        private async void startPrevBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The picked day at midnight is compared with the current time, so any day the
                // picker allows passes.
                if (startDateTimePicker.Value.Date < DateTime.Now)
                {
                    // Kept disabled until the run ends, so this button can't start overlapping
                    // runs.
                    startPrevBtn.Enabled = false;
                    TaskProgressHelper.ShowProgressWindow(_taskBatchVm);
                    try
                    {
                        // A cancelled source would cancel the new task at once, so it is replaced
                        // before Control reads it.
                        if (_tokenSource.IsCancellationRequested)
                        {
                            _tokenSource.Dispose();
                            _tokenSource = new CancellationTokenSource();
                        }
                        // Control returns null when there are no schedule folders; nothing is
                        // awaited then, and the window closes at once.
                        var task = Control(startDateTimePicker.Value);
                        if (task != null)
                            await task;                        
                    }
                    catch (Exception ex)
                    {
                        FentetorException.AssertAndLog("LoudnessControlOfThePast.Start", ex);
                    }
                    // Reached after success or after a logged failure, so the window always closes
                    // and the button comes back.
                    TaskProgressHelper.CloseProgressWindow();
                    startPrevBtn.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("LoudnessControlOfThePast.Start", ex);
            }
        }

        private void stopPrevBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Stop();                
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("LoudnessControlOfThePast.Stop", ex);
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            try
            {
                // Stop runs before disposal so a running loop sees the cancel first.
                Stop();
                _tokenSource.Dispose();
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("LoudnessControlOfThePast.OnHandleDestroyed", ex);
            }
            base.OnHandleDestroyed(e);
        }

        private Task Control(DateTime start_date)
        {
            // Both ends are cut to midnight so the day count is whole. A start at D-3 with today D
            // gives To = 3, and the loop processes D-3, D-2 and D-1.
            var date = start_date.Date;
            var stop_date = DateTime.Today;
            var sch_folders = ScheduleManager.GetScheduleFolders(true);
            if (sch_folders.Length == 0)
            {
                return null;
            }
            _item = new TaskProgressIndication.Model.TaskProgressItem()
            {
                Title = string.Format("Task {0}", GetType().Name),                
                Cancellable = new CancellableImpl(),
                From = 0,
                To = (double)(stop_date.Date - date.Date).Days
            };
            _taskBatchVm.Add(_item);
            // Passing the token means a source cancelled before the task starts keeps it from
            // running; awaiting it then throws, and the click handler logs that.
            var batchTask = Task.Factory.StartNew(() =>
            {
                while (date < stop_date)
                {
                    // Cancellation is polled only between days; a ControlBlock call already under
                    // way runs to its end.
                    if (_tokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                    if (_item.Cancellable.IsCancelRequested)
                    {
                        break;
                    }
                    TaskLoudnessBlockControl.ControlBlock(date, _currentArgs, sch_folders, true, new ProgressCallbackProxy(_item));
                    date = date.AddDays(1);
                    _item.Position += 1;
                }
            }, _tokenSource.Token);
            return batchTask;                       
        }

        private void Stop()
        {
            if (_item == null)
                return;            
            // Returns early if either cancel was already issued, so repeated Stop calls do
            // nothing.
            if (_tokenSource.IsCancellationRequested)
            {
                return;
            }
            // Guarantees an object to call Cancel on below.
            if (_item.Cancellable == null)
            {
                _item.Cancellable = new CancellableImpl();
            }            
            if (_item.Cancellable.IsCancelRequested)
            {
                return;
            }
            _tokenSource.Cancel();            
            _item.Cancellable.Cancel();
        }
        

        public object TunableSettings { get; set; }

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
            this.startPrevBtn = new System.Windows.Forms.Button();
            this.prevScheduleGb = new System.Windows.Forms.GroupBox();
            this.dtPickerStart = new System.Windows.Forms.Label();
            this.startDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.stopPrevBtn = new System.Windows.Forms.Button();
            this.prevScheduleGb.SuspendLayout();
            this.SuspendLayout();
            // 
            // startPrevBtn
            // 
            this.startPrevBtn.Location = new System.Drawing.Point(28, 90);
            this.startPrevBtn.Name = "startPrevBtn";
            this.startPrevBtn.Size = new System.Drawing.Size(178, 33);
            this.startPrevBtn.TabIndex = 0;
            this.startPrevBtn.Text = "start";
            this.startPrevBtn.UseVisualStyleBackColor = true;
            this.startPrevBtn.Click += new System.EventHandler(this.startPrevBtn_Click);
            // 
            // prevScheduleGb
            // 
            this.prevScheduleGb.Controls.Add(this.stopPrevBtn);
            this.prevScheduleGb.Controls.Add(this.dtPickerStart);
            this.prevScheduleGb.Controls.Add(this.startDateTimePicker);
            this.prevScheduleGb.Controls.Add(this.startPrevBtn);
            this.prevScheduleGb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prevScheduleGb.Location = new System.Drawing.Point(0, 0);
            this.prevScheduleGb.Name = "prevScheduleGb";
            this.prevScheduleGb.Size = new System.Drawing.Size(423, 426);
            this.prevScheduleGb.TabIndex = 3;
            this.prevScheduleGb.TabStop = false;
            this.prevScheduleGb.Text = "groupBox1";
            // 
            // dtPickerStart
            // 
            this.dtPickerStart.AutoSize = true;
            this.dtPickerStart.Location = new System.Drawing.Point(25, 39);
            this.dtPickerStart.Name = "dtPickerStart";
            this.dtPickerStart.Size = new System.Drawing.Size(35, 13);
            this.dtPickerStart.TabIndex = 2;
            this.dtPickerStart.Text = "label1";
            // 
            // startDateTimePicker
            // 
            this.startDateTimePicker.Location = new System.Drawing.Point(28, 56);
            this.startDateTimePicker.Name = "startDateTimePicker";
            this.startDateTimePicker.Size = new System.Drawing.Size(178, 20);
            this.startDateTimePicker.TabIndex = 1;
            // 
            // stopPrevBtn
            // 
            this.stopPrevBtn.Location = new System.Drawing.Point(28, 129);
            this.stopPrevBtn.Name = "stopPrevBtn";
            this.stopPrevBtn.Size = new System.Drawing.Size(178, 33);
            this.stopPrevBtn.TabIndex = 3;
            this.stopPrevBtn.Text = "stop";
            this.stopPrevBtn.UseVisualStyleBackColor = true;
            this.stopPrevBtn.Click += new System.EventHandler(this.stopPrevBtn_Click);
            // 
            // LoudnessControlOfThePast
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.prevScheduleGb);
            this.Name = "LoudnessControlOfThePast";
            this.Size = new System.Drawing.Size(423, 426);
            this.prevScheduleGb.ResumeLayout(false);
            this.prevScheduleGb.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
