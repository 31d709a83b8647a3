using System;
using System.Linq;
using System.Windows.Forms;
using LoudnessComponent.Models;
using LoudnessComponent.Properties;

namespace LoudnessComponent.Browser
{
	/// <summary>
	/// Creates a logger stream, or edits one in place: its name (unique among the streams of the
	/// list), schedule, audio log folder, level correction, signal delay and control switch. On OK
	/// the stream is written through the list's provider and CrUpStream holds it.
	/// </summary>
	public class CrUStream : Form
	{
		private readonly LoudnessStreamCRUD _owner;
		private readonly LogerStream _stream;

		private readonly TextBox _name = new TextBox { Dock = DockStyle.Fill };
		private readonly ComboBox _schedule = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly TextBox _logPath = new TextBox { Dock = DockStyle.Fill };
		private readonly NumericUpDown _levelCorrection = new NumericUpDown { Minimum = -100, Maximum = 100, DecimalPlaces = 1, Increment = 0.5m };
		private readonly NumericUpDown _signalDelay = new NumericUpDown { Minimum = -3600000, Maximum = 3600000 };
		private readonly CheckBox _controlEnable = new CheckBox { Text = Resources.ControlEnable, AutoSize = true };

		/// <summary>
		/// The created or updated stream; null until OK.
		/// </summary>
		public LogerStream CrUpStream { get; private set; }

		public CrUStream(LoudnessStreamCRUD owner) : this(owner, null) { }

		public CrUStream(LoudnessStreamCRUD owner, LogerStream stream)
		{
			_owner = owner;
			_stream = stream;
			Text = stream == null ? Resources.cruCreateTitle : Resources.cruUpdateTitle;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = false;
			Width = 460;
			Height = 260;

			var browse = new Button { Text = "...", Width = 30 };
			browse.Click += (s, e) =>
			{
				using (var dialog = new FolderBrowserDialog { Description = Resources.FolderBrowserDialogDesc, SelectedPath = _logPath.Text })
					if (dialog.ShowDialog(this) == DialogResult.OK)
						_logPath.Text = dialog.SelectedPath;
			};
			var ok = new Button { Text = "OK" };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			ok.Click += (s, e) => Save();
			AcceptButton = ok;
			CancelButton = cancel;

			var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, Padding = new Padding(6) };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			AddRow(table, Resources.StreamName, _name);
			AddRow(table, Resources.Schedule, _schedule);
			AddRow(table, Resources.LogPath, _logPath, browse);
			AddRow(table, Resources.LevelCorrection, _levelCorrection);
			AddRow(table, Resources.SignalDelay, _signalDelay);
			AddRow(table, "", _controlEnable);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(table);
			Controls.Add(buttons);

			_schedule.Items.AddRange(owner.Provider.GetScheduless());
			if (stream != null)
			{
				_name.Text = stream.Name;
				_schedule.SelectedItem = _schedule.Items.Cast<SCHEDULES>().FirstOrDefault(x => x.id == stream.SchId);
				_logPath.Text = stream.PathToLog;
				_levelCorrection.Value = (decimal)stream.LevelCorrection;
				_signalDelay.Value = stream.SignalDelay;
				_controlEnable.Checked = stream.ControlEnable;
			}
		}

		private static void AddRow(TableLayoutPanel table, string label, Control control, Control extra = null)
		{
			table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
			table.Controls.Add(control);
			if (extra != null) table.Controls.Add(extra);
			else table.Controls.Add(new Label { AutoSize = true });
		}

		/// <summary>
		/// Stays open while the name is empty or taken by another stream of the list, or no
		/// schedule is chosen.
		/// </summary>
		private void Save()
		{
			string name = _name.Text.Trim();
			var schedule = _schedule.SelectedItem as SCHEDULES;
			if (name.Length == 0 || schedule == null)
				return;
			if (!_owner.CheckNames(name, _stream == null ? -1 : _stream.Id))
			{
				MessageBox.Show(this, Resources.cruRepeatedTitleErr, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (_stream == null)
			{
				CrUpStream = _owner.Provider.CreateStream(new logger_Streams
				{
					Name = name,
					SchId = schedule.id,
					LogPath = _logPath.Text,
					LevelCorrection = (double)_levelCorrection.Value,
					SignalDelay = (int)_signalDelay.Value,
					ControlEnable = _controlEnable.Checked ? 1 : 0,
				});
			}
			else
			{
				_stream.Name = name;
				_stream.SchId = schedule.id;
				_stream.Schedule = schedule.name;
				_stream.PathToLog = _logPath.Text;
				_stream.LevelCorrection = (double)_levelCorrection.Value;
				_stream.SignalDelay = (int)_signalDelay.Value;
				_stream.ControlEnable = _controlEnable.Checked;
				_owner.Provider.UpdateStream(_stream);
				CrUpStream = _stream;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
