using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solrovan;
using Solrovan.Sys;
using Solrovan.Plugins;
using static Solrovan.SolrovanEnvironment;
using FZ77.Properties;
using TaskProgressIndication.Model;
using TaskProgressIndication;

namespace FZ77
{
    public partial class MainDialog : Form
    {
        private System.Windows.Forms.ComboBox comboBoxSchedule;
        private System.Windows.Forms.DateTimePicker dateTimePickerFrom;
        private System.Windows.Forms.DateTimePicker dateTimePickerUntil;
        private System.Windows.Forms.TextBox textBoxTemplatePath;
        private System.Windows.Forms.TextBox textBoxOutputFolder;
        private System.Windows.Forms.CheckBox checkBoxUpdateFromMdb;
        private System.Windows.Forms.TextBox textBoxAudioLogPath;
        private System.Windows.Forms.Button buttonAudioLogPath;
        private System.Windows.Forms.Button buttonTemplatePath;
        private System.Windows.Forms.Button buttonOutputFolder;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.ComboBox comboBoxBitrate;
        private System.Windows.Forms.Label labelSchedule;
        private System.Windows.Forms.Label labelFromDate;
        private System.Windows.Forms.Label labelToDate;
        private System.Windows.Forms.Label labelTemplatePath;
        private System.Windows.Forms.Label labelOutputFolder;
        private System.Windows.Forms.Label labelAudioLogPath;
        private System.Windows.Forms.Label labelDiskSize;
        private System.Windows.Forms.Label labelBitrate;
        public System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TextBox textBoxCreatorAttribute;
        private System.Windows.Forms.Label labelCreatorAttribute;
        private System.Windows.Forms.TextBox textBoxOnairProperty;
        private System.Windows.Forms.Label labelOnairProperty;
        private System.Windows.Forms.FolderBrowserDialog dialogAudioLogPath;
        private System.Windows.Forms.OpenFileDialog dialogTemplatePath;
        private System.Windows.Forms.FolderBrowserDialog dialogOutputFolder;
        private System.Windows.Forms.Timer progressTimer;
        private System.Windows.Forms.TextBox textBoxDiskSize;
        private System.Windows.Forms.Button buttonCancel;
        private readonly IPluginSite pluginSite;

        private Schedule Schedule;
        public ReportCreator ReportCreator;
        private System.Windows.Forms.TextBox textBoxSubmittedAttribute;
        private System.Windows.Forms.Label labelSubmittedAttribute;

        public void SetSchedule(Schedule schedule)
        {
            Schedule = schedule;
            comboBoxSchedule.SelectedItem = Schedule;
            ReportSettings r = ReportSettings.Load(Schedule.Name, pluginSite) ?? new ReportSettings(Schedule.Name);
            textBoxAudioLogPath.Text = r.AudioLogsFolderPath;
            textBoxOutputFolder.Text = r.OutputFolderPath;
            textBoxTemplatePath.Text = r.TemplatePath;
            dateTimePickerFrom.Value = r.IntervalFrom;
            dateTimePickerUntil.Value = r.IntervalUntil;
            checkBoxUpdateFromMdb.Checked = r.UpdateFromDB;
            textBoxDiskSize.Text = r.DiskSize.ToString(); ;
            comboBoxBitrate.Text = r.Bitrate.ToString();
            textBoxCreatorAttribute.Text = r.CreatorAttribute;
            textBoxOnairProperty.Text = r.OnairProperty;
            textBoxSubmittedAttribute.Text = r.SubmittedAttribute;
        }

        public ReportSettings GetSettings()
        {
            int bitrate;
            if (!int.TryParse(comboBoxBitrate.Text, out bitrate))
                bitrate = 0;

            int diskSize;
            if (!int.TryParse(textBoxDiskSize.Text, out diskSize))
                diskSize = 0;

            ReportSettings r = new ReportSettings(Schedule.Name)
            {
                AudioLogsFolderPath = textBoxAudioLogPath.Text,
                OutputFolderPath = textBoxOutputFolder.Text,
                TemplatePath = textBoxTemplatePath.Text,
                IntervalFrom = dateTimePickerFrom.Value.Date,
                IntervalUntil = dateTimePickerUntil.Value.EndOfDay(),
                DiskSize = diskSize,
                Bitrate = bitrate,
                UpdateFromDB = checkBoxUpdateFromMdb.Checked,
                CreatorAttribute = textBoxCreatorAttribute.Text,
                OnairProperty = textBoxOnairProperty.Text,
                SubmittedAttribute = textBoxSubmittedAttribute.Text,
            };
            r.Validate();

            return r;
        }

        public void Process()
        {
            ReportSettings r;
            try
            {
                r = GetSettings();
            }
            catch (InvalidReportSettingsException e)
            {
                MessageBox.Show(e.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            r.Save(pluginSite);
            buttonCancel.Visible = true;
            buttonStart.Visible = false;
            Cursor = Cursors.WaitCursor;

            ReportCreator = new ReportCreator(Schedule, r);
            ReportCreator.OnCancel += () => this.Invoke(new Action(() => EndProcess()));
            ReportCreator.OnError += (e) => this.Invoke(new Action(() => {
                DebugLog.DoDbgLog("MAIN", "FZ77", e.ToString(), EVT_LOG_TYPE.DL_ERROR);
                MessageBox.Show(this, e.Message, Resources.ReportError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                EndProcess();
            }));
            ReportCreator.OnComplete += () => this.Invoke(new Action(() => {
                var warnings = ReportCreator.ErrorList;
                if (warnings.Count == 0)
                    MessageBox.Show(this, Resources.ReportCreated, Resources.ReportCreated, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                else
                    MessageBox.Show(this, Resources.ReportCreatedWithWarnings + "\r\n\r\n" + string.Join("\r\n", warnings),
                        Resources.ReportCreated, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                EndProcess();
            }));

            TaskProgressItem status = new TaskProgressItem();
            progressTimer = new Timer();
            progressTimer.Interval = 250;
            progressTimer.Tick += (s, evt) =>
            {
                progressBar.Value = (int)status.Progress;
            };
            progressTimer.Start();
            ReportCreator.DoProgressive(status);
        }

        public bool Cancel()
        {
            if (ReportCreator != null &&
                MessageBox.Show(this, Resources.CancelConfirm, Resources.Cancel, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                ReportCreator.Cancel();
                return true;
            }
            return false;
        }

        public void EndProcess()
        {
            progressTimer.Stop();
            progressTimer = null;
            buttonStart.Visible = true;
            buttonCancel.Visible = false;
            ReportCreator = null;
            progressBar.Value = 0;
            Cursor = Cursors.Default;
        }

        public MainDialog(IPluginSite pluginSite)
        {
            this.pluginSite = pluginSite;
            InitializeComponent();

            foreach (int bitrate in ReportSettings.GetAvailableBitrates())
                comboBoxBitrate.Items.Add(bitrate.ToString());

            if (!MdbEngineImpl.TurnedOn)
                checkBoxUpdateFromMdb.Enabled = false;
        }

        private void MainDialog_Load(object sender, EventArgs e)
        {
            List<Schedule> sch = Schedule.GetSchedules();
            comboBoxSchedule.Items.AddRange(sch.ToArray());
            comboBoxSchedule.SelectedItem = sch.FirstOrDefault();
        }

        private void MainDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && ReportCreator != null)
                e.Cancel = true;
        }

        private void MainDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                ReportSettings r = GetSettings();
                r.Save(pluginSite);
            }
            catch (InvalidReportSettingsException)
            {
            }
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            Process();
        }

        private void dateTimePickerFrom_ValueChanged(object sender, EventArgs e)
        {
            if (dateTimePickerUntil.Value < dateTimePickerFrom.Value)
                dateTimePickerUntil.Value = dateTimePickerFrom.Value;
        }

        private void dateTimePickerUntil_ValueChanged(object sender, EventArgs e)
        {
            if (dateTimePickerFrom.Value > dateTimePickerUntil.Value)
                dateTimePickerFrom.Value = dateTimePickerUntil.Value;
        }

        private string PathOrDefault(string path)
        {
            if (Path.IsPathRooted(path) && Directory.Exists(path))
                return path;
            return Directory.GetCurrentDirectory();
        }

        private void buttonAudioLogPath_Click(object sender, EventArgs e)
        {
            dialogAudioLogPath.SelectedPath = PathOrDefault(textBoxAudioLogPath.Text);
            if (dialogAudioLogPath.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                textBoxAudioLogPath.Text = dialogAudioLogPath.SelectedPath;
        }

        private void buttonTemplatePath_Click(object sender, EventArgs e)
        {
            try
            {
                dialogTemplatePath.InitialDirectory = PathOrDefault(Directory.GetParent(textBoxTemplatePath.Text).FullName);
            }
            catch
            {
                dialogTemplatePath.InitialDirectory = Directory.GetCurrentDirectory();
            }
            if (dialogTemplatePath.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                textBoxTemplatePath.Text = dialogTemplatePath.FileName;
        }

        private void buttonOutputFolder_Click(object sender, EventArgs e)
        {
            dialogOutputFolder.SelectedPath = PathOrDefault(textBoxOutputFolder.Text);
            if (dialogOutputFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                textBoxOutputFolder.Text = dialogOutputFolder.SelectedPath;
        }

        private void comboBoxSchedule_SelectedIndexChanged(object sender, EventArgs e)
        {
            Schedule sch = (Schedule)comboBoxSchedule.SelectedItem;
            if (sch == null)
                return;
            SetSchedule(sch);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Cancel();
        }
    }
}
