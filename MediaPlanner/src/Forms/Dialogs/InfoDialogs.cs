using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Forms
{
    /// <summary>Lists the spots in question of a media plan.</summary>
    public class ConflictsForm : SimpleDialog
    {
        private readonly ListBox list = new ListBox();

        public ConflictsForm()
        {
            Text = "Conflicts";
            ClientSize = new Size(420, 300);
            AddField(null, list, 220);
            CancelBtn.Visible = false;
        }

        public void UpdateConflicts(IEnumerable<string> conflicts)
        {
            list.Items.Clear();
            list.Items.AddRange(conflicts.Cast<object>().ToArray());
        }
    }

    /// <summary>The planner's alerts, newest last, in a window that stays open beside the planner.</summary>
    public class AlertForm : Form
    {
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public AlertForm(MediaPlannerControl owner)
        {
            Text = "Media Planner";
            ClientSize = new Size(480, 240);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            list.Columns.Add("Time", 120);
            list.Columns.Add("Alert", 340);
            Controls.Add(list);
            // Closing only hides the window, so the planner can show it again with new alerts.
            FormClosing += (sender, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        public void SetAlerts(IEnumerable<AlertInfo> alerts)
        {
            list.Items.Clear();
            foreach (AlertInfo alert in alerts)
                list.Items.Add(new ListViewItem(new[] { alert.Time, alert.Text }));
            if (list.Items.Count > 0)
                list.EnsureVisible(list.Items.Count - 1);
        }
    }

    /// <summary>
    /// A modal "working" window for a job that runs on another thread: the job closes it with
    /// CloseAsync (also before it is shown); Cancel calls OnCancelAction.
    /// </summary>
    public class ProgressRingForm : Form
    {
        private readonly object sync = new object();
        private DialogResult? pendingResult;

        public ProgressRingForm(string title, string text)
        {
            Text = title;
            ClientSize = new Size(320, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            var label = new Label { Text = string.IsNullOrEmpty(text) ? title : text, Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleCenter };
            var bar = new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Top, Height = 18 };
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            cancel.Click += (sender, e) => OnCancelAction?.Invoke();
            Controls.Add(cancel);
            Controls.Add(bar);
            Controls.Add(label);
            Shown += (sender, e) =>
            {
                lock (sync)
                    if (pendingResult.HasValue)
                        Finish(pendingResult.Value);
            };
        }

        public Action OnCancelAction { get; set; }

        /// <summary>Closes the window with the result, from any thread.</summary>
        public void CloseAsync(DialogResult result)
        {
            lock (sync)
            {
                if (!IsHandleCreated || !Visible)
                {
                    pendingResult = result;
                    return;
                }
            }
            BeginInvoke(new Action(() => Finish(result)));
        }

        private void Finish(DialogResult result)
        {
            DialogResult = result;
            Close();
        }
    }

    /// <summary>The findings of the spot files check: the spots whose files are missing or wrong, and why.</summary>
    public class FileControlResult : SimpleDialog
    {
        public FileControlResult(Dictionary<int, Dictionary<int, FilesControl.FileControlErrData>> result, MediaPlannerControl component)
        {
            Text = "Spot files";
            ClientSize = new Size(720, 360);
            CancelBtn.Visible = false;
            var list = new ListView { View = View.Details, FullRowSelect = true };
            foreach (string column in new[] { "Spot", "Number", "Name", "Contractor", "Campaign", "Schedules", "Reason" })
                list.Columns.Add(column, 100);
            foreach (var bySpot in result.Values)
                foreach (FilesControl.FileControlErrData data in bySpot.Values)
                    list.Items.Add(new ListViewItem(new[]
                    {
                        data.PH_DB_ID.ToString(), data.PH_ID_Number, data.PH_Name, data.CovenanteesName,
                        data.MP_Name, data.PH_ShedulesList, data.ReasonText
                    }));
            AddField(null, list, 300);
        }
    }
}
