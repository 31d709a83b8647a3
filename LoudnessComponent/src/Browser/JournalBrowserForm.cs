/*
 * Shows a filterable list of loudness journal records and lets the user open an entry in a track
 * service, clear stored loudness values for selected entries, and export the list to a workbook.
 * The constructor checks the database, and only on success builds the controls. Load restores
 * settings, window state, column widths and selectors. Shown fills the list, and later filter
 * changes reload it through FillBySelect or FillSelectors, which call FillListView to query the
 * provider. FormClosed writes the UI state back to settings and to the window container. Selector
 * event handlers are detached while combo boxes are repopulated so that refilling does not trigger
 * nested reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solrovan;
using static Solrovan.SolrovanEnvironment;
using Solrovan.Plugins;
using LoudnessComponent.Models;
using LoudnessComponent.Properties;
using LoudnessComponent.TaskScheduler;
using D3API;
using D3API.Common.ValueContainer;
using D3API.Common.Window;
using Solrovan.Serialization;
using Solrovan.Sys;

namespace LoudnessComponent.Browser
{
	public class JournalBrowserForm : Form
	{
		/// <summary>
		/// Key under which each column width is stored in the journal container, e.g. column 3 is
		/// saved as "listViewLoudness[3]".
		/// </summary>
		private const string PATH_COLUMNS = "listViewLoudness[{0}]";
		/// <summary>
		/// Count of leading list columns left out of the export; column 0 holds only the status
		/// icon, and its sub-item is the item's own empty text.
		/// </summary>
		private const int SKIP = 1;
		/// <summary>
		/// Extra seconds added on both sides of the zone when opening a track, giving the project
		/// range around the zone.
		/// </summary>
		private const int ADDITION_OFFSET = 30;
		/// <summary>
		/// Index of the icon column, which SetColumnsWidth fixes at 24 pixels.
		/// </summary>
		private const int LEVEL_KEY = 0;
		private const string WARNING_ICON = "Warning_icon";
		private const string ERROR_ICON = "Error_icon";
		private const string OK_ICON = "Ok_icon";
		/// <summary>
		/// True only when the connection string was found, the table version check passed and the
		/// controls were built; otherwise the form has no controls and no event handlers.
		/// </summary>
		internal readonly bool IsInit;
		/// <summary>
		/// Type tags stored on each list sub-item; the export passes them to FieldInfo so each cell
		/// keeps a string, date or time type.
		/// </summary>
		readonly Type _tStr = typeof(string);
		readonly Type _tDt = typeof(DateTime);
		readonly Type _tTs = typeof(TimeSpan);
		private readonly IPluginSite _pluginSite;

		private readonly Provider _provider;
		private JournalSettings _settings;
		/// <summary>
		/// Pseudo-entries added ahead of the real rows in the combo boxes: id -1 means no filter
		/// (All) and schedule id -2 means Unspecified.
		/// </summary>
		private readonly logger_Streams _stream = new logger_Streams {Id = -1, Name = Resources.All};
		private readonly SCHEDULES _schedulesAll = new SCHEDULES {id = -1, name = Resources.All};
		private readonly SCHEDULES _schedulesUnspec = new SCHEDULES {id = -2, name = Resources.Unspecified};
		private readonly VCSerializer _serializer = new VCSerializer();

		private IContainer components;
		private ListView listViewLoudness;
		private ComboBox schComboBox;
		private DateTimePicker dtBeginPicker;
		private GroupBox typeGroupBox;
		private CheckedListBox typeCheckedListBox;
		private Label beginDate;
		private Label endDate;
		private Label schSelect;
		private Label streamSelect;
		private ComboBox streamComboBox;
		private DateTimePicker dtEndPicker;
		private Panel panel1;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel3;
		private TableLayoutPanel tableLayoutPanel2;
		private Button refreshBtn;
		private TableLayoutPanel tableLayoutPanel4;
		private Button trackBtn;
		private Button settingsBtn;
		private Button resetBtn;
		public ColumnHeader Level;
		public ColumnHeader SchId;
		public ColumnHeader SchStreamId;
		public ColumnHeader LufsBefore;
		public ColumnHeader LufsAfter;
		public ColumnHeader LufsElem;
		public ColumnHeader BlockBegin;
		public ColumnHeader BlockBeginTime;
		public ColumnHeader BlockEnd;
		public ColumnHeader IsManualTime;
		public ColumnHeader ControlResult;
		public ColumnHeader ErrMsg;
		private Button exportBtn;
		private SaveFileDialog exportFileDialog;

		public JournalBrowserForm(IPluginSite plugin_site)
		{
			_pluginSite = plugin_site;
			string connectionString;
			// Without a connection string no Provider is created and the method returns before
			// InitializeComponent, leaving IsInit false.
			if (string.IsNullOrEmpty(connectionString =
				D3API.Common.Helpers.ConnectionString.GetEFConnectionString("Models.Loudness_EF")))
			{
				DebugLog.DoDbgLog("LoudnessComponents", "Create MainWindowViewModel",
					string.Format("{0}: Connection string is empty! Can not create database provider",
						"LoudnessJournalBrowser"),
					EVT_LOG_TYPE.DL_ERROR);
				MessageBox.Show(Resources.ConnectionNotExists, Resources.captionDialogError,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			_provider = new Provider(connectionString);

			string message;
			// A failed table version check shows the provider's message and also stops before the
			// controls are built.
			if (!_provider.CheckTablesByVersion(out message))
			{
				MessageBox.Show(message, Resources.captionDialogError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			InitializeComponent();

			IsInit = true;
		}

		private void JournalBrowser_Load(object sender, EventArgs e)
		{
			try
			{
				// Settings must be loaded first, because FillForm and FillSelectors read the
				// pickers, checked types and saved schedule and stream ids from them.
				_settings = JournalSettings.Load(_serializer, _pluginSite);
				IValueContainerEditable journalContainer = JournalSettings.GetJournalContainer(_pluginSite);
				WindowStateData.LoadWndState(this, journalContainer, Name);

				FillForm();
				// reload is false, so the saved schedule and stream ids from settings choose the
				// selection; the list itself stays empty until Shown.
				FillSelectors(false);

				if (journalContainer != null)
				{
					for (int i = 0; i < listViewLoudness.Columns.Count; i++)
					{
						// Default -2 makes WinForms size a column to its header when no width was
						// saved.
						listViewLoudness.Columns[i].Width = VCLoader.Load(journalContainer,
							string.Format(PATH_COLUMNS, i), -2);
					}

					if (VCLoader.Load(journalContainer, "IsMaximize", false))
						WindowState = FormWindowState.Maximized;
				}

				// Runs after the saved widths so that the icon column always ends up 24 pixels
				// wide, whatever was stored.
				SetColumnsWidth();
				ScrollListView();
				// Called without a message, so users lacking setup rights only see the settings
				// and reset buttons disabled.
				CheckRights(false);

				// Handlers are attached only now so that setting the picker values and check
				// states during loading does not start a reload.
				dtEndPicker.ValueChanged += SelectedIndexChanged;
				dtBeginPicker.ValueChanged += SelectedIndexChanged;
				typeCheckedListBox.ItemCheck += TypeCheckedListBoxOnItemCheck;
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Failed to load", ex);
			}
		}

		private void JournalBrowserForm_Shown(object sender, EventArgs e)
		{
			try
			{
				IEnumerable<KeyValuePair<Journal.ControlState, string>> itemCheck =
					typeCheckedListBox.CheckedItems.Cast<KeyValuePair<Journal.ControlState, string>>();
				// reload is false, so selection is restored from the ids saved in settings rather
				// than from the rows currently shown.
				FillBySelect(itemCheck, false);
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Failed to load data for ListView", ex);
			}
		}

		private void JournalBrowser_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// Both combo boxes need a selected item here, because UIToSettings casts
				// SelectedItem directly.
				UIToSettings();
				JournalSettings.Save(_settings, _serializer, _pluginSite);

				IValueContainerEditable journalContainer = JournalSettings.GetJournalContainer(_pluginSite);
				if (journalContainer == null)
					return;

				// Only one of the two window states is stored: a maximized form saves just the
				// flag, and a normal form saves its bounds, so the last normal size survives a
				// maximized session.
				if (WindowState == FormWindowState.Maximized)
					journalContainer.SetValue("IsMaximize", true);
				else if (WindowState == FormWindowState.Normal)
					WindowStateData.SaveWndState(this, journalContainer, Name);

				for (int i = 0; i < listViewLoudness.Columns.Count; i++)
				{
					int size = listViewLoudness.Columns[i].Width;
					journalContainer.SetValue(string.Format(PATH_COLUMNS, i), size);
				}
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("FormClosed", ex);
			}
		}

		/// <summary>
		/// ItemCheck fires before the check state changes, so CheckedItems still holds the old
		/// state. The clicked item is removed and added back only when it is becoming checked.
		/// Example: with A and B checked, unchecking B passes [A], and checking C passes [A, C].
		/// </summary>
		private void TypeCheckedListBoxOnItemCheck(object sender, ItemCheckEventArgs e)
		{
			try
			{
				var current = (KeyValuePair<Journal.ControlState, string>) typeCheckedListBox.Items[e.Index];
				var checkedItems =
					typeCheckedListBox.CheckedItems.Cast<KeyValuePair<Journal.ControlState, string>>()
						.Where(item => current.Key != item.Key)
						.ToList();
				if (e.NewValue == CheckState.Checked)
					checkedItems.Add(current);

				FillBySelect(checkedItems, true);
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("TypeCheckedListBoxOnItemCheck", ex);
			}
		}

		private void SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// dtEndPicker holds the start of the range and dtBeginPicker the end (see
				// FillListView). If the start moves past the end, the other picker is set to match
				// and the method returns; that assignment raises ValueChanged again, and the
				// second call, with equal values, does the reload once.
				if (sender is DateTimePicker)
				{
					if (sender == dtEndPicker)
					{
						if (dtEndPicker.Value > dtBeginPicker.Value)
						{
							dtBeginPicker.Value = dtEndPicker.Value;
							return;
						}
					}
					else if (dtEndPicker.Value > dtBeginPicker.Value)
					{
						dtEndPicker.Value = dtBeginPicker.Value;
						return;
					}
				}
				else if (sender is ComboBox && sender == schComboBox)
				{
					// A new schedule changes which streams are valid, so the stream list is
					// rebuilt before the journal query uses its selection.
					ReFillStreamSelector();
				}

				IEnumerable<KeyValuePair<Journal.ControlState, string>> itemCheck =
					typeCheckedListBox.CheckedItems.Cast<KeyValuePair<Journal.ControlState, string>>();
				FillBySelect(itemCheck, true);
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Changed selectors", ex);
			}
		}

		private void refreshBtn_Click(object sender, EventArgs e)
		{
			SafeRefresh();
		}

		private void trackBtn_Click(object sender, EventArgs e)
		{
			// Only the first selected row is opened, even when several are selected.
			if (listViewLoudness.Items.Count == 0)
				return;

			if (listViewLoudness.SelectedItems.Count == 0)
			{
				MessageBox.Show(this, Resources.SelectWarn, Resources.NotSelected, MessageBoxButtons.OK);
				return;
			}

			// Returns without any message when no ITrack2Service is registered.
			object serviceTrack = PluginManagerImpl.ServiceProviderInstance.GetService(typeof(ITrack2Service));
			if (serviceTrack == null)
			{
				return;
			}

			ISpfConfiguration sharedConfiguration = ConfigurationImpl.GetSharedSettings();
			IValueContainer sharedSh = sharedConfiguration.GetSharedSettings();
			IValueContainer loudnessContainer = sharedSh.FindNode(@"LoudnessControl");
			if (loudnessContainer == null)
			{
				DebugLog.DoDbgLog("LoudnessComponents", "Open Track", "There is no settings.",
					EVT_LOG_TYPE.DL_ERROR);
				return;
			}

			var loudSettings = new LoudnessSettings(loudnessContainer);

			var journal = listViewLoudness.SelectedItems[0].Tag as Journal;
			if (journal == null)
				return;

			var service = (ITrack2Service) serviceTrack;

			DateTime blockBegin = journal.LoudnessJournal.BlockBegin;
			DateTime blockEnd = journal.LoudnessJournal.BlockEnd;

			// SignalDelay is in milliseconds and moves both block edges by the same amount.
			if (journal.Streams.SignalDelay != null)
			{
				blockBegin = blockBegin.AddMilliseconds((double) journal.Streams.SignalDelay);
				blockEnd = blockEnd.AddMilliseconds((double) journal.Streams.SignalDelay);
			}

			// Zone sizes are in seconds. Example: block 10:00:00–10:01:00, delay 500 ms, 10 s
			// before and after: block 10:00:00.5–10:01:00.5, zone 09:59:50.5–10:01:10.5, project
			// 09:59:20.5–10:01:40.5.
			DateTime zoneBeginnings = blockBegin.AddSeconds(-loudSettings.ZoneSizeBefore);
			DateTime zoneEnd = blockEnd.AddSeconds(loudSettings.ZoneSizeAfter);
			
			// The service receives all times as Windows file-time values from ToFileTimeUtc.
			var trackParams = new Track2ServiceParams
			{
				ScheduleName = journal.Schedule,
				StreamName = journal.Stream,
				Path = journal.Streams.LogPath,
				ProjectBegin = zoneBeginnings.AddSeconds(-ADDITION_OFFSET).ToFileTimeUtc(),
				ZoneStart = zoneBeginnings.ToFileTimeUtc(),
				BlockBegin = blockBegin.ToFileTimeUtc(),
				BlockEnd = blockEnd.ToFileTimeUtc(),
				ZoneEnd = zoneEnd.ToFileTimeUtc(),
				ProjectEnd = zoneEnd.AddSeconds(ADDITION_OFFSET).ToFileTimeUtc()
			};

			service.OpenTrack2(trackParams);
		}

		private void settingsBtn_Click(object sender, EventArgs e)
		{
			try
			{
				// With the message enabled, a user without rights is told why, and both
				// rights-bound buttons are disabled as well.
				if (!CheckRights(true))
					return;

				var form = new LoudnessStreamCRUD(_provider);
				// The dialog result is not used; the list is not reloaded after the dialog closes.
				DialogResult res = form.ShowDialog(Parent);
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Settings failed", ex);
			}
		}

		private void resetBtn_Click(object sender, EventArgs e)
		{
			try
			{
				if (!CheckRights(true))
					return;

				int selectedItemsCount = listViewLoudness.SelectedItems.Count;

				if (selectedItemsCount == 0)
					return;

				DialogResult result = MessageBox.Show(this, Resources.journalResetSelectedText,
					Resources.journalResetSelectedCaption, MessageBoxButtons.OKCancel,
					MessageBoxIcon.Warning);
				if (result != DialogResult.OK)
					return;

				DebugLog.DoDbgLog("LoudnessComponents", "Reset calculated loudness", 
					$"The command to clear the values for the volume log is called. Reserring items count is {selectedItemsCount}",
					EVT_LOG_TYPE.DL_TEXT);

				// Collected ids are Journal.Id values; rows whose Tag is not a Journal are
				// skipped.
				var selectedIds = new List<int>(selectedItemsCount);
				foreach (ListViewItem item in listViewLoudness.SelectedItems)
				{
					var journal = item.Tag as Journal;
					if (journal != null)
						selectedIds.Add(journal.Id);
				}

				// The inner catch logs a failed reset but still lets SafeRefresh run, so the list
				// shows what the database now holds.
				try
				{
					_provider.ResetLoudnessValue(selectedIds);
				}
				catch (Exception ex)
				{
					FentetorException.AssertAndLog("Failed to reset", ex);
				}

				// Refreshing rebuilds the selectors and reloads the list with reload true, keeping
				// the current selection by UID.
				SafeRefresh();
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Failed to reset handle button", ex);
			}
		}

		private void exportBtn_Click(object sender, EventArgs e)
		{
			try
			{
				if (listViewLoudness.Items.Count == 0)
					return;

				DialogResult res = exportFileDialog.ShowDialog(this);
				if (res != DialogResult.OK)
					return;

				string path = exportFileDialog.FileName;
				if (string.IsNullOrEmpty(path))
					return;

				// The sheet is built from the rows currently shown in the list, not from a new
				// query.
				Sheet rows = JournalToRows();

				try
				{
					OpenXmlHelper.CreateWorkbook(path, Resources.journalSheetTitle, rows);

					var file = new FileInfo(path);
					if (file.Exists)
					{
						// After writing, the file is opened with the application associated with
						// its extension.
						Process.Start(file.FullName);
					}
				}
				catch (IOException ex)
				{
					// An IOException is logged by its message alone, for example when the target
					// file is locked by another program.
					FentetorException.AssertAndLog(ex.Message);
				}
				catch (Exception ex)
				{
					FentetorException.AssertAndLog("Failed to write excel file", ex);
				}
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Failed to export journal", ex);
			}
		}

		private void listViewLoudness_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+A selects every row.
			if (e.KeyCode != Keys.A || !e.Control)
				return;

			foreach (ListViewItem item in listViewLoudness.Items)
			{
				item.Selected = true;
			}
		}

		/// <summary>
		/// Returns true when the user holds setup rights. Otherwise it disables the settings and
		/// reset buttons as a side effect, and shows a message only when show_msg is true.
		/// </summary>
		private bool CheckRights(bool show_msg = true)
		{
			if (Administration.CheckPermission(RIGHTS.ACC_SETUP, null, null))
				return true;

			if (show_msg)
				MessageBox.Show(this, Resources.PermMsg, Resources.PermCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);

			settingsBtn.Enabled = false;
			resetBtn.Enabled = false;

			return false;
		}

		/// <summary>
		/// Errors from reloading selectors are logged here so button handlers do not have to catch
		/// them.
		/// </summary>
		private void SafeRefresh()
		{
			try
			{
				FillSelectors(true);
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Refresh", ex);
			}
		}

		private void ScrollListView()
		{
			if (listViewLoudness.Items.Count == 0)
				return;

			// If several rows are selected, the last one is scrolled into view; with none
			// selected, row 0 is used.
			int selectedIndex = 0;
			for (int i = 0; i < listViewLoudness.Items.Count; i++)
			{
				ListViewItem item = listViewLoudness.Items[i];
				if (item.Selected)
					selectedIndex = i;
			}

			listViewLoudness.EnsureVisible(selectedIndex);
		}

		private void FillForm()
		{
			// Must run after InitializeComponent and after _settings is loaded, since
			// SetSettingsToUI reads _settings.
			exportFileDialog.Title = Resources.journalExportTitle;
			SetListView();
			SetSettingsToUI();
		}

		private void SetColumnsWidth()
		{
			try
			{
				listViewLoudness.Columns[LEVEL_KEY].Width = 24;
				// A saved width of 0 would hide the first data column, so it is reset to -2 (fit
				// header).
				if (listViewLoudness.Columns[SKIP].Width == 0)
					listViewLoudness.Columns[SKIP].Width = -2;
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Couldn't resize columns", ex);
			}
		}

		private void SetListView()
		{
			var bigImageList = new ImageList();
			bigImageList.Images.Add(WARNING_ICON, Resources.error_icon_25242_16x16);
			bigImageList.Images.Add(ERROR_ICON, Resources.error_icon_25253_16x16);
			bigImageList.Images.Add(OK_ICON, Resources.ok_icon_3099_16x16);
			// Rows choose their icon through ImageKey, so the three keys here must match those
			// used in FillListView.
			listViewLoudness.SmallImageList = bigImageList;
			listViewLoudness.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			// The header-size pass sets the widths that remain; Load then overwrites them with any
			// saved widths.
			listViewLoudness.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
			SetColumnsWidth();
		}

		private void SetSettingsToUI()
		{
			dtEndPicker.Value = _settings.EndPicker;
			dtBeginPicker.Value = _settings.BeginPicker;

			// Items are KeyValuePair entries from Journal.GetTypes(); other code casts Items and
			// CheckedItems to this pair type.
			typeCheckedListBox.DataSource = new BindingSource(Journal.GetTypes(), null);
			typeCheckedListBox.DisplayMember = "Value";
			typeCheckedListBox.ValueMember = "Key";

			for (int i = 0; i < typeCheckedListBox.Items.Count; i++)
			{
				Journal.ControlState key = ((KeyValuePair<Journal.ControlState, string>) typeCheckedListBox.Items[i]).Key;
				// A type missing from the saved settings starts checked, so newly added types show
				// up by default.
				if (!_settings.Types.TryGetValue(key, out bool isCheck))
					isCheck = true;

				if (isCheck)
					typeCheckedListBox.SetItemCheckState(i, CheckState.Checked);
			}
		}

		private void UIToSettings()
		{
			// Stores the ids that FillSelectors looks up next time the form loads.
			_settings.ScheduleId = ((SCHEDULES) schComboBox.SelectedItem).id;
			_settings.StreamId = ((logger_Streams) streamComboBox.SelectedItem).Id;
			_settings.EndPicker = dtEndPicker.Value;
			_settings.BeginPicker = dtBeginPicker.Value;
			_settings.Types.Clear();

			for (int i = 0; i < typeCheckedListBox.Items.Count; i++)
			{
				bool isCheck = typeCheckedListBox.GetItemCheckState(i) == CheckState.Checked;
				var item = (KeyValuePair<Journal.ControlState, string>) typeCheckedListBox.Items[i];
				_settings.Types.Add(item.Key, isCheck);
			}

			_settings.SelectedIds.Clear();
			foreach (ListViewItem item in listViewLoudness.SelectedItems)
			{
				var journal = item.Tag as Journal;
				if (journal != null)
					_settings.SelectedIds.Add(journal.Id.ToString());
			}
		}

		/// <summary>
		/// Reads the current schedule and stream from the combo boxes; both must have a selection
		/// or the casts fail.
		/// </summary>
		private void FillBySelect(IEnumerable<KeyValuePair<Journal.ControlState, string>> checked_items,
			bool reload)
		{
			var sch = (SCHEDULES) schComboBox.SelectedItem;
			var stream = (logger_Streams) streamComboBox.SelectedItem;
			FillListView(sch.id, stream.Id, checked_items, reload);
		}

		private void FillListView(int sch_id, int stream_id,
			IEnumerable<KeyValuePair<Journal.ControlState, string>> checked_items, bool reload)
		{
			// Example: start picker on day D and end picker on day E query from D 00:00:00.000 to
			// E 23:59:59.999, so both whole days are included. Time-of-day on the pickers is
			// dropped.
			DateTime endDate = dtEndPicker.Value.Date;
			DateTime beginDate = dtBeginPicker.Value.Date;
			Journal[] journals;
			try
			{
				journals = _provider.GetLoudnessJournals(sch_id, stream_id,
					checked_items.Select(pair => (int) pair.Key),
					endDate.Date, beginDate.Date.AddDays(1).AddMilliseconds(-1));
			}
			catch (Exception ex)
			{
				// A failed query disables the filter panel and the list, so the user cannot keep
				// issuing queries against a failing provider.
				FentetorException.AssertAndLog("Couldn't get loudness journals", ex);
				panel1.Enabled = false;
				listViewLoudness.Enabled = false;

				return;
			}

			var journalSelectedIds = _settings.SelectedIds;

			// On reload the rows selected now are carried over by UID; otherwise the ids saved in
			// settings are used.
			if (reload)
			{
				journalSelectedIds = new List<string>(listViewLoudness.SelectedItems.Count);
				foreach (ListViewItem item in listViewLoudness.SelectedItems)
				{
					var journal = item.Tag as Journal;
					if (journal != null)
						journalSelectedIds.Add(journal.UID);
				}
			}

			int index = 0;

			var items = new ListViewItem[journals.Length];
			for (int i = 0; i < journals.Length; i++)
			{
				var item = new ListViewItem();

				Journal journal = journals[i];
				if (journalSelectedIds.Count > 0 && journalSelectedIds.Contains(journal.UID))
				{
					item.Selected = true;
					// index ends as the last matching row and is later scrolled into view.
					index = i;
				}

				item.Tag = journal;

				// Sub-items must follow the column order set in InitializeComponent; the item's
				// own text is the icon column, and the export relies on each Tag being a Type.
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.ControlResult) {Tag = _tStr});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.Schedule) {Tag = _tStr});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.Stream) {Tag = _tStr});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.LufsBefore) {Tag = _tStr});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.LufsElem) {Tag = _tStr});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.LufsAfter) {Tag = _tStr});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.BlockDate) {Tag = _tDt});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.BlockBegin) {Tag = _tTs});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.BlockEnd) {Tag = _tTs});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.ControlMode) {Tag = _tStr});
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, journal.ErrorMessage) {Tag = _tStr});

				// ControlResult codes: -1 and 0 show no icon, 1 shows OK, 2 shows warning, and any
				// other value shows error.
				switch (journal.LoudnessJournal.ControlResult)
				{
					case -1:
					case 0:
						break;
					case 1:
						item.ImageKey = OK_ICON;
						break;
					case 2:
						item.ImageKey = WARNING_ICON;
						break;
					default:
						item.ImageKey = ERROR_ICON;
						break;
				}

				items[i] = item;
			}

			// The sorter is removed while rows are added and put back afterwards; setting it again
			// sorts the list once.
			IComparer lviComparer = listViewLoudness.ListViewItemSorter;
			listViewLoudness.BeginUpdate();
			listViewLoudness.ListViewItemSorter = null;
			listViewLoudness.Items.Clear();
			listViewLoudness.Items.AddRange(items);
			if (journals.Length > 0)
			{
				// If no row matched a remembered id, the first row is selected, so the track
				// button always has a target when rows exist.
				if (listViewLoudness.SelectedItems.Count == 0)
					listViewLoudness.Items[0].Selected = true;

				listViewLoudness.Select();
				listViewLoudness.EnsureVisible(index);
				trackBtn.Enabled = true;
			}
			else
			{
				// An empty result disables the track button.
				trackBtn.Enabled = false;
			}

			listViewLoudness.ListViewItemSorter = lviComparer;
			listViewLoudness.EndUpdate();
		}

		/// <summary>
		/// With reload false, the saved ids pick the selection and the caller fills the list later;
		/// with reload true, the current combo selection is kept and the list is reloaded here.
		/// </summary>
		private void FillSelectors(bool reload)
		{
			int prev_sch = _settings.ScheduleId;
			int prev_stream = _settings.StreamId;
			if (reload)
			{
				// Handlers are detached before clearing, because clearing and setting SelectedItem
				// would otherwise raise SelectedIndexChanged and reload repeatedly.
				schComboBox.SelectedIndexChanged -= SelectedIndexChanged;
				streamComboBox.SelectedIndexChanged -= SelectedIndexChanged;

				prev_sch = ((SCHEDULES) schComboBox.SelectedItem).id;
				prev_stream = ((logger_Streams) streamComboBox.SelectedItem).Id;

				schComboBox.Items.Clear();
				streamComboBox.Items.Clear();
			}

			SCHEDULES[] schedules;
			logger_Streams[] streams;
			try
			{
				schedules = _provider.GetScheduless();
				streams = _provider.GetLoudnessStreams();
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Couldn't fill selectors", ex);
				panel1.Enabled = false;
				listViewLoudness.Enabled = false;

				// Returning here skips the handler reattachment at the end of the method.
				return;
			}


			SCHEDULES selected_sch = null;

			// Example: saved id -2 picks Unspecified; 0 or an id no longer returned by the
			// provider falls back to All.
			if (prev_sch == _schedulesAll.id)
			{
				selected_sch = _schedulesAll;
			}
			else if (prev_sch == _schedulesUnspec.id)
			{
				selected_sch = _schedulesUnspec;
			}
			else if (prev_sch != 0)
			{
				selected_sch = schedules.FirstOrDefault(sch => sch.id == prev_sch);
			}

			if (selected_sch == null)
				selected_sch = _schedulesAll;

			schComboBox.Items.Add(_schedulesAll);
			schComboBox.Items.Add(_schedulesUnspec);
			schComboBox.Items.AddRange(schedules);
			schComboBox.SelectedItem = selected_sch;

			logger_Streams selected_stream = null;

			logger_Streams[] fStreams;
			// Schedule -1 shows every stream; any other id, -2 included, keeps only streams whose
			// SchId equals it.
			if (selected_sch.id == -1)
			{
				fStreams = streams;
			}
			else
			{
				fStreams = streams.Where(item => item.SchId == selected_sch.id).ToArray();
			}

			if (prev_stream != 0)
			{
				selected_stream = fStreams.FirstOrDefault(stream => stream.Id == prev_stream);
			}

			// A saved stream not in the filtered list falls back to the All stream entry.
			if (selected_stream == null)
				selected_stream = _stream;

			streamComboBox.Items.Add(_stream);
			streamComboBox.Items.AddRange(fStreams);
			streamComboBox.SelectedItem = selected_stream;

			// Because handlers are detached during reload, the list is refilled explicitly here.
			if (reload && selected_sch != null)
			{
				IEnumerable<KeyValuePair<Journal.ControlState, string>> itemCheck =
					typeCheckedListBox.CheckedItems.Cast<KeyValuePair<Journal.ControlState, string>>();
				FillListView(selected_sch.id, selected_stream.Id, itemCheck, true);
			}

			// Attaching here is the only point where the combo handlers are added; at Load they
			// were not attached yet, and on reload they were detached above.
			schComboBox.SelectedIndexChanged += SelectedIndexChanged;
			streamComboBox.SelectedIndexChanged += SelectedIndexChanged;
		}

		/// <summary>
		/// Rebuilds only the stream list for the newly selected schedule. It keeps the previous
		/// stream when it still belongs to that schedule and otherwise selects All.
		/// </summary>
		private void ReFillStreamSelector()
		{
			streamComboBox.SelectedIndexChanged -= SelectedIndexChanged;

			var sch = schComboBox.SelectedItem as SCHEDULES;
			if (sch != null)
			{
				int prev_stream = ((logger_Streams) streamComboBox.SelectedItem).Id;
				streamComboBox.Items.Clear();

				logger_Streams[] streams;

				try
				{
					streams = _provider.GetLoudnessStreams();
				}
				catch (Exception ex)
				{
					FentetorException.AssertAndLog("Couldn't fill selectors", ex);
					panel1.Enabled = false;
					listViewLoudness.Enabled = false;

					return;
				}

				logger_Streams[] fStreams;
				if (sch.id == -1)
				{
					fStreams = streams;
				}
				else
				{
					fStreams = streams.Where(item => item.SchId == sch.id).ToArray();
				}

				logger_Streams selected_stream = null;
				if (prev_stream != 0)
				{
					selected_stream = fStreams.FirstOrDefault(stream => stream.Id == prev_stream);
				}

				if (selected_stream == null)
					selected_stream = _stream;

				streamComboBox.Items.Add(_stream);
				streamComboBox.Items.AddRange(fStreams);
				streamComboBox.SelectedItem = selected_stream;
			}

			streamComboBox.SelectedIndexChanged += SelectedIndexChanged;
		}

		private Sheet JournalToRows()
		{
			// One export column for each list column except the icon column.
			int width = listViewLoudness.Columns.Count - SKIP;
			int height = listViewLoudness.Items.Count;
			var sheet_stream = (logger_Streams) streamComboBox.SelectedItem;

			var streams = new List<logger_Streams>();
			// With All selected, the sheet header names every stream in the combo box, ordered by
			// schedule id; otherwise it names only the selected stream.
			if (sheet_stream == _stream)
			{
				streams.AddRange(streamComboBox.Items.Cast<logger_Streams>()
					.Where(streams1 => streams1.Id != _stream.Id)
					.OrderBy(streams1 => streams1.SchId));
			}
			else
			{
				streams.Add(sheet_stream);
			}

			// The header grid must be wide enough for the widest header row. Row 1 always uses two
			// value cells (From, To), so fewer than two streams are widened to 2. The list of checked result
			// types may be wider still. Example: 1 stream and 3 checked types gives 3 + SKIP = 4
			// columns.
			int streamsCount = streams.Count;
			if (streamsCount < 2)
				streamsCount = 2;

			int checkedCount = typeCheckedListBox.CheckedItems.Count;
			if (streamsCount < checkedCount)
				streamsCount = checkedCount;

			var sheet = new Sheet(width, height) {Headers = new string[3, streamsCount + SKIP]};
			sheet.Headers[0, 0] = Resources.journalSchAndStream;
			int headerIndex = 1;
			// Schedule names come from the combo box items, the -1 and -2 entries included; an id
			// not found there is labelled Unspecified.
			IDictionary<int, string> schConv = schComboBox.Items.Cast<SCHEDULES>()
				.ToDictionary(schedules => schedules.id, schedules => schedules.name);
			foreach (var stream in streams)
			{
				if (!schConv.TryGetValue(stream.SchId.GetValueOrDefault(-1), out string schName))
					schName = Resources.Unspecified;
				sheet.Headers[0, headerIndex] = $"{schName}:{stream.Name}";
				headerIndex++;
			}

			sheet.Headers[1, 0] = Resources.journalDateRange;
			// The From cell uses dtEndPicker and the To cell uses dtBeginPicker, matching the
			// range FillListView queries.
			sheet.Headers[1, SKIP] = $"{Resources.journalFrom}: {dtEndPicker.Value:yyyy.MM.dd}";
			sheet.Headers[1, SKIP + 1] = $"{Resources.journalTo}: {dtBeginPicker.Value:yyyy.MM.dd}";
			sheet.Headers[2, 0] = Resources.journalEvents;

			for (int i = 0; i < checkedCount; i++)
			{
				var item = (KeyValuePair<Journal.ControlState, string>) typeCheckedListBox.CheckedItems[i];
				sheet.Headers[2, i + SKIP] = item.Value;
			}

			FillInSheetWithContent(sheet);

			return sheet;
		}

		/// <summary>
		/// Copies column titles and sub-item text from the list into the sheet, shifted by SKIP.
		/// Rows whose Tag is not a Journal are left empty in RowsFields.
		/// </summary>
		private void FillInSheetWithContent(Sheet sheet)
		{
			int width = sheet.HeadersTitle.Length;
			int height = sheet.RowsFields.Length;

			for (int i = 0; i < width; i++)
			{
				// Column i + SKIP and sub-item i + SKIP line up because the icon column and the
				// item's own text both sit at index 0.
				ColumnHeader header = listViewLoudness.Columns[i + SKIP];
				sheet.HeadersTitle[i] = header.Text;
			}

			for (int i = 0; i < height; i++)
			{
				ListViewItem item = listViewLoudness.Items[i];
				var journal = item.Tag as Journal;
				if (journal != null)
				{
					var row = new Row(width);

					for (int j = 0; j < width; j++)
					{
						ListViewItem.ListViewSubItem subItem = item.SubItems[j + SKIP];
						var type = (Type) subItem.Tag;
						row.Fields[j] = new FieldInfo(subItem.Text, type);
					}

					sheet.RowsFields[i] = row;
				}
			}
		}

		/// <summary>
		/// components holds designer-created components; the controls themselves are disposed by
		/// the base Form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the controls, applies localized resources and wires every event
		/// except the picker, combo box and type-list handlers, which are attached later. The
		/// column order added to listViewLoudness must match the sub-item order in FillListView and
		/// the indexes used by SKIP and LEVEL_KEY.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(JournalBrowserForm));
			listViewLoudness = new ListView();
			Level = new ColumnHeader();
			ControlResult = new ColumnHeader();
			SchId = new ColumnHeader();
			SchStreamId = new ColumnHeader();
			LufsBefore = new ColumnHeader();
			LufsElem = new ColumnHeader();
			LufsAfter = new ColumnHeader();
			BlockBegin = new ColumnHeader();
			BlockBeginTime = new ColumnHeader();
			BlockEnd = new ColumnHeader();
			IsManualTime = new ColumnHeader();
			ErrMsg = new ColumnHeader();
			schComboBox = new ComboBox();
			dtEndPicker = new DateTimePicker();
			dtBeginPicker = new DateTimePicker();
			typeGroupBox = new GroupBox();
			tableLayoutPanel3 = new TableLayoutPanel();
			typeCheckedListBox = new CheckedListBox();
			beginDate = new Label();
			endDate = new Label();
			schSelect = new Label();
			streamSelect = new Label();
			streamComboBox = new ComboBox();
			panel1 = new Panel();
			tableLayoutPanel4 = new TableLayoutPanel();
			exportBtn = new Button();
			refreshBtn = new Button();
			resetBtn = new Button();
			trackBtn = new Button();
			settingsBtn = new Button();
			tableLayoutPanel2 = new TableLayoutPanel();
			tableLayoutPanel1 = new TableLayoutPanel();
			exportFileDialog = new SaveFileDialog();
			typeGroupBox.SuspendLayout();
			tableLayoutPanel3.SuspendLayout();
			panel1.SuspendLayout();
			tableLayoutPanel4.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			SuspendLayout();
			// 
			// listViewLoudness
			// 
			resources.ApplyResources(listViewLoudness, "listViewLoudness");
			listViewLoudness.Columns.AddRange(new[]
			{
				Level, ControlResult, SchId, SchStreamId, LufsBefore, LufsElem, LufsAfter,
				BlockBegin, BlockBeginTime, BlockEnd, IsManualTime, ErrMsg
			});
			listViewLoudness.FullRowSelect = true;
			listViewLoudness.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			listViewLoudness.HideSelection = false;
			listViewLoudness.Name = "listViewLoudness";
			listViewLoudness.UseCompatibleStateImageBehavior = false;
			listViewLoudness.View = View.Details;
			listViewLoudness.KeyDown += listViewLoudness_KeyDown;
			resources.ApplyResources(Level, "Level");
			resources.ApplyResources(ControlResult, "ControlResult");
			resources.ApplyResources(SchId, "SchId");
			resources.ApplyResources(SchStreamId, "SchStreamId");
			resources.ApplyResources(LufsBefore, "LufsBefore");
			resources.ApplyResources(LufsElem, "LufsElem");
			resources.ApplyResources(LufsAfter, "LufsAfter");
			resources.ApplyResources(BlockBegin, "BlockBegin");
			resources.ApplyResources(BlockBeginTime, "BlockBeginTime");
			resources.ApplyResources(BlockEnd, "BlockEnd");
			resources.ApplyResources(IsManualTime, "IsManualTime");
			resources.ApplyResources(ErrMsg, "ErrMsg");
			// 
			// schComboBox
			// 
			resources.ApplyResources(schComboBox, "schComboBox");
			schComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			schComboBox.FormattingEnabled = true;
			schComboBox.Name = "schComboBox";
			// 
			// dtEndPicker
			// 
			resources.ApplyResources(dtEndPicker, "dtEndPicker");
			dtEndPicker.Name = "dtEndPicker";
			// 
			// dtBeginPicker
			// 
			resources.ApplyResources(dtBeginPicker, "dtBeginPicker");
			dtBeginPicker.Name = "dtBeginPicker";
			// 
			// typeGroupBox
			// 
			resources.ApplyResources(typeGroupBox, "typeGroupBox");
			typeGroupBox.Controls.Add(tableLayoutPanel3);
			typeGroupBox.Name = "typeGroupBox";
			typeGroupBox.TabStop = false;
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
			tableLayoutPanel3.Controls.Add(typeCheckedListBox, 0, 0);
			tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// typeCheckedListBox
			// 
			resources.ApplyResources(typeCheckedListBox, "typeCheckedListBox");
			typeCheckedListBox.FormattingEnabled = true;
			typeCheckedListBox.Name = "typeCheckedListBox";
			// 
			// beginDate
			// 
			resources.ApplyResources(beginDate, "beginDate");
			beginDate.Name = "beginDate";
			// 
			// endDate
			// 
			resources.ApplyResources(endDate, "endDate");
			endDate.Name = "endDate";
			// 
			// schSelect
			// 
			resources.ApplyResources(schSelect, "schSelect");
			schSelect.Name = "schSelect";
			// 
			// streamSelect
			// 
			resources.ApplyResources(streamSelect, "streamSelect");
			streamSelect.Name = "streamSelect";
			// 
			// streamComboBox
			// 
			resources.ApplyResources(streamComboBox, "streamComboBox");
			streamComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			streamComboBox.FormattingEnabled = true;
			streamComboBox.Name = "streamComboBox";
			// 
			// panel1
			// 
			panel1.Controls.Add(tableLayoutPanel4);
			panel1.Controls.Add(tableLayoutPanel2);
			panel1.Controls.Add(tableLayoutPanel1);
			panel1.Controls.Add(typeGroupBox);
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
			tableLayoutPanel4.Controls.Add(exportBtn, 2, 0);
			tableLayoutPanel4.Controls.Add(refreshBtn, 1, 0);
			tableLayoutPanel4.Controls.Add(resetBtn, 1, 1);
			tableLayoutPanel4.Controls.Add(trackBtn, 0, 0);
			tableLayoutPanel4.Controls.Add(settingsBtn, 0, 1);
			tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// exportBtn
			// 
			resources.ApplyResources(exportBtn, "exportBtn");
			exportBtn.Name = "exportBtn";
			exportBtn.UseVisualStyleBackColor = true;
			exportBtn.Click += exportBtn_Click;
			// 
			// refreshBtn
			// 
			resources.ApplyResources(refreshBtn, "refreshBtn");
			refreshBtn.Name = "refreshBtn";
			refreshBtn.UseVisualStyleBackColor = true;
			refreshBtn.Click += refreshBtn_Click;
			// 
			// resetBtn
			// 
			resources.ApplyResources(resetBtn, "resetBtn");
			resetBtn.Name = "resetBtn";
			resetBtn.UseVisualStyleBackColor = true;
			resetBtn.Click += resetBtn_Click;
			// 
			// trackBtn
			// 
			resources.ApplyResources(trackBtn, "trackBtn");
			trackBtn.Name = "trackBtn";
			trackBtn.UseVisualStyleBackColor = true;
			trackBtn.Click += trackBtn_Click;
			// 
			// settingsBtn
			// 
			resources.ApplyResources(settingsBtn, "settingsBtn");
			settingsBtn.Name = "settingsBtn";
			settingsBtn.UseVisualStyleBackColor = true;
			settingsBtn.Click += settingsBtn_Click;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
			tableLayoutPanel2.Controls.Add(schSelect, 0, 0);
			tableLayoutPanel2.Controls.Add(streamSelect, 0, 2);
			tableLayoutPanel2.Controls.Add(streamComboBox, 0, 3);
			tableLayoutPanel2.Controls.Add(schComboBox, 0, 1);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(beginDate, 0, 0);
			tableLayoutPanel1.Controls.Add(endDate, 0, 2);
			tableLayoutPanel1.Controls.Add(dtEndPicker, 0, 1);
			tableLayoutPanel1.Controls.Add(dtBeginPicker, 0, 3);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// exportFileDialog
			// 
			exportFileDialog.CheckFileExists = false;
			resources.ApplyResources(exportFileDialog, "exportFileDialog");
			exportFileDialog.ValidateNames = false;
			// 
			// JournalBrowserForm
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.ControlLightLight;
			Controls.Add(panel1);
			Controls.Add(listViewLoudness);
			Name = "JournalBrowserForm";
			FormClosed += JournalBrowser_FormClosed;
			Load += JournalBrowser_Load;
			Shown += JournalBrowserForm_Shown;
			typeGroupBox.ResumeLayout(false);
			typeGroupBox.PerformLayout();
			tableLayoutPanel3.ResumeLayout(false);
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			tableLayoutPanel4.ResumeLayout(false);
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel2.PerformLayout();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
