using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Solrovan.Events;

namespace Solrovan.ServicePlugins.NotifyMonitor.Controls
{
    /// <summary>
    /// The monitor's main control: the filter and colour bar of the selected preset above the log
    /// grid. Events come in on the plug-in's event thread and are shown in batches on the UI thread.
    /// </summary>
    class NotifyMonitor : UserControl
    {
        private readonly NotifyMonitorBl BL = new NotifyMonitorBl();
        private readonly LogGrid Grid = new LogGrid();
        private readonly List<NotifyElement> Pending = new List<NotifyElement>();
        private readonly Timer FlushTimer = new Timer { Interval = 200 };

        private readonly CheckBox WorkCb = new CheckBox { Text = "On", AutoSize = true };
        private readonly ComboBox PresetCb = new ComboBox { Width = 120 };
        private readonly TextBox FromTb = new TextBox { Width = 90 };
        private readonly TextBox ToTb = new TextBox { Width = 90 };
        private readonly TextBox TypeTb = new TextBox { Width = 90 };
        private readonly TextBox RedTb = new TextBox { Width = 70, BackColor = Color.FromArgb(255, 192, 192) };
        private readonly TextBox GreenTb = new TextBox { Width = 70, BackColor = Color.FromArgb(192, 255, 192) };
        private readonly TextBox BlueTb = new TextBox { Width = 70, BackColor = Color.FromArgb(192, 192, 255) };
        private readonly NumericUpDown MaxCountUd = new NumericUpDown { Minimum = 1, Maximum = 1000000, Width = 70 };

        private string PluginUID;
        private NotifyMonitorSettings Settings;

        public NotifyMonitor()
        {
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = true };
            bar.Controls.Add(WorkCb);
            AddLabeled(bar, "Preset", PresetCb);
            AddLabeled(bar, "From", FromTb);
            AddLabeled(bar, "To", ToTb);
            AddLabeled(bar, "Type", TypeTb);
            AddLabeled(bar, "Red", RedTb);
            AddLabeled(bar, "Green", GreenTb);
            AddLabeled(bar, "Blue", BlueTb);
            AddLabeled(bar, "Max rows", MaxCountUd);
            AddButton(bar, "Apply", (s, e) => ApplyFilters());
            AddButton(bar, "Save preset", (s, e) => SavePreset());
            AddButton(bar, "Delete preset", (s, e) => DeletePreset());
            AddButton(bar, "Clear", (s, e) => { Grid.Clear(); Grid.MainGrid.RowCount = 0; });

            Grid.Dock = DockStyle.Fill;
            Grid.SetBL(BL);
            Grid.ColumnsChanged += (s, e) => Grid.MainGrid.Invalidate();
            Controls.Add(Grid);
            Controls.Add(bar);

            WorkCb.CheckedChanged += (s, e) => { if (Settings != null) Settings.IsWork = WorkCb.Checked; };
            PresetCb.SelectedIndexChanged += (s, e) =>
            {
                var preset = PresetCb.SelectedItem as PresetItem;
                if (preset != null) ShowPreset(preset.Preset);
            };
            FlushTimer.Tick += (s, e) => Flush();
            FlushTimer.Start();
        }

        private static void AddLabeled(Control bar, string text, Control control)
        {
            bar.Controls.Add(new Label { Text = text, AutoSize = true, Margin = new Padding(6, 6, 0, 0) });
            bar.Controls.Add(control);
        }

        private static void AddButton(Control bar, string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            bar.Controls.Add(button);
        }

        /// <summary>
        /// A preset in the drop-down, shown by its name.
        /// </summary>
        private class PresetItem
        {
            public NotifyMonitorPreset Preset;
            public override string ToString() { return Preset.Name; }
        }

        /// <summary>
        /// Takes the settings read from the file and shows the selected preset (a new unnamed one
        /// when none is selected).
        /// </summary>
        public void SetSettings(string pluginUID, NotifyMonitorSettings settings)
        {
            PluginUID = pluginUID;
            Settings = settings;
            WorkCb.Checked = settings.IsWork;
            FillPresets();
            ShowPreset(settings.Presets.FirstOrDefault(x => x.Id == settings.SelectedId) ?? new NotifyMonitorPreset());
        }

        private void FillPresets()
        {
            PresetCb.Items.Clear();
            Settings.Presets.ForEach(x => PresetCb.Items.Add(new PresetItem { Preset = x }));
        }

        private void ShowPreset(NotifyMonitorPreset preset)
        {
            Settings.SelectedId = preset.Id;
            PresetCb.Text = preset.Name;
            FromTb.Text = preset.From;
            ToTb.Text = preset.To;
            TypeTb.Text = preset.Type;
            RedTb.Text = preset.RedSearch;
            GreenTb.Text = preset.GreenSearch;
            BlueTb.Text = preset.BlueSearch;
            MaxCountUd.Value = Math.Max(MaxCountUd.Minimum, Math.Min(MaxCountUd.Maximum, preset.MaxCount));
            BL.ValueColumns = ((NotifyMonitorPreset)preset.Clone()).ValueColumns;
            BL.RefreshValueColumns();
            Grid.SetColumns();
            ApplyFilters();
        }

        /// <summary>
        /// The filters apply to the events that come afterwards; the colours to the rows shown.
        /// </summary>
        private void ApplyFilters()
        {
            BL.SetCondition(FromTb.Text, ToTb.Text, TypeTb.Text);
            BL.MaxCount = (int)MaxCountUd.Value;
            Grid.SetDgvColors(RedTb.Text, GreenTb.Text, BlueTb.Text);
        }

        /// <summary>
        /// The current filters, colours and value columns go to the preset named in the drop-down:
        /// a new one when no preset has that name.
        /// </summary>
        private NotifyMonitorPreset CurrentToPreset()
        {
            string name = PresetCb.Text.Trim();
            NotifyMonitorPreset preset = Settings.Presets.FirstOrDefault(x => x.Name == name);
            if (preset == null)
            {
                preset = new NotifyMonitorPreset { Id = MonitorCommon.ShortId(), Name = name };
                Settings.Presets.Add(preset);
            }
            preset.From = FromTb.Text;
            preset.To = ToTb.Text;
            preset.Type = TypeTb.Text;
            preset.RedSearch = RedTb.Text;
            preset.GreenSearch = GreenTb.Text;
            preset.BlueSearch = BlueTb.Text;
            preset.MaxCount = (int)MaxCountUd.Value;
            preset.ValueColumns = BL.ValueColumns.Select(x => new ValueColumnSettings(x)).ToList();
            Settings.SelectedId = preset.Id;
            return preset;
        }

        private void SavePreset()
        {
            if (PresetCb.Text.Trim() == "") return;
            CurrentToPreset();
            FillPresets();
            PresetCb.Text = Settings.Presets.First(x => x.Id == Settings.SelectedId).Name;
            SaveSettings(false);
        }

        private void DeletePreset()
        {
            Settings.Presets.RemoveAll(x => x.Id == Settings.SelectedId);
            FillPresets();
            ShowPreset(new NotifyMonitorPreset());
            SaveSettings(false);
        }

        /// <summary>
        /// Writes the settings file; with store_current the current filters first go to the preset
        /// named in the drop-down, when it has a name.
        /// </summary>
        public void SaveSettings(bool store_current)
        {
            if (Settings == null) return;
            if (store_current && PresetCb.Text.Trim() != "")
                CurrentToPreset();
            MonitorCommon.SaveSettings(Settings.GetXml());
        }

        /// <summary>
        /// Called on the event thread: the event waits for the next batch while the monitor is on.
        /// </summary>
        public void AddNotify(IEvent evt)
        {
            if (Settings == null || !Settings.IsWork) return;
            lock (Pending)
                Pending.Add(new NotifyElement(DateTime.Now.ToString("HH:mm:ss.fff"), evt));
        }

        /// <summary>
        /// The waiting events go to the table; the grid follows the last row while it is scrolled
        /// to the bottom.
        /// </summary>
        private void Flush()
        {
            List<NotifyElement> batch;
            lock (Pending)
            {
                if (Pending.Count == 0) return;
                batch = new List<NotifyElement>(Pending);
                Pending.Clear();
            }
            try
            {
                BL.AddNotify(batch);
                Grid.MainGrid.RowCount = BL.MainTable.Rows.Count;
                Grid.MainGrid.Invalidate();
                if (Grid.LogAutoScroll) Grid.SelectLastRow();
            }
            catch (Exception ex)
            {
                MonitorCommon.Error(PluginUID, ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) FlushTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
