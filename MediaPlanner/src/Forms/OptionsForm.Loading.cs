/*
 * Fills the options dialog from the component's settings when the form loads, and handles
 * switching between option pages. The Load handler first picks which tab pages apply to
 * CurrentOption, then copies each setting into its control. Colour, trailer-style and mouse-click
 * items are bound by property name to a separate tempSettings object, so editing them changes that
 * copy rather than settings. Shortcuts, region presets, static blocks and spot types are copied or
 * cloned before they reach their grids. SaveSpotTypesList writes the spot-type list back through
 * the data accessor by adding, updating and deleting entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using D3API;
using Solrovan;
using Solrovan.Sys;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Utilities;
using storm.controls;
using Wintellect.PowerCollections;

namespace MediaPlanner.Forms
{
	public partial class OptionsForm : Form
	{
		/// <summary>
		/// Runs when the form loads. ActivateTabs comes first because it builds the list of option
		/// pages and leaves only the first page in the tab control. The remaining steps fill
		/// controls and can run in any order, with one exception: Networks must be assigned before
		/// LoadServiceTimeBlock reads it.
		/// </summary>
		private void OptionsForm_Load(object sender, EventArgs e)
		{
			ActivateTabs();

			// The order of these two entries matters. The selected index is later set from
			// Convert.ToInt32 of PhLabelsExists, so false selects the first entry and true the
			// second. Swapping these lines would invert the displayed setting.
			emptyPhLabelsList.Items.Add(Resources.Str_TagsWithoutConflict);
			emptyPhLabelsList.Items.Add(Resources.Str_TagsWithinConflict);

			// Wrapping the templates in a BindingList lets the grid show rows as they are added or
			// removed.
			reportTemplates = new BindingList<ReportTemplate>(component.DataAccessor.GetReportTemplates());
			reportTemplatesGrid.DataSource = reportTemplates;

			currencyNameTextBox.Text = settings.CurrencyName;
			// Any error icon shown next to the box is cleared as soon as the user edits its text.
			currencyNameTextBox.TextChanged += (_, __) => errorProvider.SetError(currencyNameTextBox, string.Empty);

			voiceRepeatCheckBox.Checked = settings.VoiceRepeatCheck.Enabled;
			// Each enum setting is cast straight to a list position, so the enum's numeric values
			// must match the order of the list items. A value outside the item range makes the
			// SelectedIndex setter throw ArgumentOutOfRangeException.
			severalSpotsInBlockList.SelectedIndex = (int)settings.SeveralSpotsInBlock;
			emptyPhLabelsList.SelectedIndex = Convert.ToInt32(settings.PhLabelsExists);
			useStaticSpotsInBlock.Checked = settings.UseStaticSpotsInBlockCheck;
			simplifiedStateControlСheckBox.Checked = settings.SimplifiedMediaPlanStateCheck;
			disableEqualsMpNameСheckBox.Checked = settings.DisableEqualsMediaPlanNameCheck;
			oneClientConflictCheck.Checked = settings.OneClientConflictCheck;
			disallowAddSpotToOverflowBlockCheck.Checked = settings.DisallowAddSpotToOverflowBlock;
			disallowChangeStateToReservedWithOverflowBlockCheck.Checked = settings.DisallowChangeStateToReservedWithOverflowBlock;
			controlBlockPhBroadcastsList.SelectedIndex = (int)settings.PhonogramBroadcastNotEqualsToBlockBroadcast;
			controlBlocWithoutBroadcastList.SelectedIndex = (int)settings.PhWithBroadcastInBlockWithoutBroadcast;
			controlPhWithoutBroadcastList.SelectedIndex = (int)settings.PhWithoutBroadcastInBlockWithBroadcast;
			checkSpotsPositionsList.SelectedIndex = (int)settings.SpotsWithSamePositions;

			EnableLogWriter.Checked = settings.LogbookEnableCheck;
			CacheBookPath.Text = settings.LogbookPath;

			vatEnableCheckBox.Checked = settings.VatEnabled;
			// The VAT value box is editable only while VAT is enabled, and this sets that state
			// for the first display.
			vatValueTextBox.Enabled = settings.VatEnabled;
			vatValueTextBox.Text = settings.VatValue.ToString();
			// RoundPrecission is used directly as a list position, so its stored number is an
			// index into the combo box items.
			roundPrecissionComboBox.SelectedIndex = settings.RoundPrecission;
			roundTypePrecissionComboBox.SelectedIndex = (int)settings.PrecissionType;

			// tempSettings is a fresh object that receives only the display-related values copied
			// below. The display and mouse items bind to it, so the user's choices collect here
			// while the form is open.
			tempSettings = new MediaPlannerComponentSettings();
			tempSettings.FullCellColor = settings.FullCellColor;
			tempSettings.FullCellOutlineColor = settings.FullCellOutlineColor;
			tempSettings.PartialCellColor = settings.PartialCellColor;
			tempSettings.EmptyCellColor = settings.EmptyCellColor;
			tempSettings.DisabledCellColor = settings.DisabledCellColor;
			tempSettings.ConflictColor = settings.ConflictColor;
			tempSettings.ConflictVerticalSectionColor = settings.ConflictVerticalSectionColor;
			tempSettings.ConflictVerticalSectionBackColor = settings.ConflictVerticalSectionBackColor;
			tempSettings.CommaColor = settings.CommaColor;
			tempSettings.ManagerVersionColor = settings.ManagerVersionColor;
			tempSettings.TrafficManagerVersionColor = settings.TrafficManagerVersionColor;
			tempSettings.DefaultTrailerStyle = settings.DefaultTrailerStyle;
			tempSettings.ReleasedTrailerStyle = settings.ReleasedTrailerStyle;
			tempSettings.NotReleasedTrailerStyle = settings.NotReleasedTrailerStyle;
			tempSettings.SetPhonogramReleasedClick = settings.SetPhonogramReleasedClick;
			tempSettings.SetPhonogramNotReleasedClick = settings.SetPhonogramNotReleasedClick;
			tempSettings.BonusReleaseStyle = settings.BonusReleaseStyle;
			tempSettings.UserAttributeSettings = settings.UserAttributeSettings;
			tempSettings.WeekendCellColor = settings.WeekendCellColor;
			tempSettings.ClosedDayCellColor = settings.ClosedDayCellColor;
			tempSettings.ClosedDayPossibleConflicts = settings.ClosedDayPossibleConflicts;
			tempSettings.MediaPlanSpotsInTimeStateStyle = settings.MediaPlanSpotsInTimeStateStyle;
			tempSettings.FirstInBlockCellColor = settings.FirstInBlockCellColor;
			tempSettings.SecondInBlockCellColor = settings.SecondInBlockCellColor;
			tempSettings.ThirdInBlockkCellColor = settings.ThirdInBlockkCellColor;
			tempSettings.LastInBlockCellColor = settings.LastInBlockCellColor;
			tempSettings.MediaPlanDefaultPeriodView = settings.MediaPlanDefaultPeriodView;

			// The presets are cloned one by one, so editing a preset in this form does not change
			// the instances held by settings. When RegionItems is null, PresetsList is left as it
			// was.
			if (settings.RegionItems != null)
			{
				PresetsList.Clear();
				foreach (RegionItem item in settings.RegionItems.ToArray())
				{
					PresetsList.Add((RegionItem) item.Clone());
				}
			}
			// The read-only check boxes cover only Approved, Blocked, Reserved and ToAir. The
			// balance group below also includes None, Agreed and Closed.
			ApprovedForReadingCheckBox.Checked = settings.MediaPlanReadOnlyStatuses[MediaPlanStatus.Approved];
			BlockedForReadingCheckBox.Checked = settings.MediaPlanReadOnlyStatuses[MediaPlanStatus.Blocked];
			ReservedForReadingCheckBox.Checked = settings.MediaPlanReadOnlyStatuses[MediaPlanStatus.Reserved];
			OnAirForReadingCheckBox.Checked = settings.MediaPlanReadOnlyStatuses[MediaPlanStatus.ToAir];

			NoneForBalanceCheckBox.Checked = settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.None];
			AgreedForBalanceCheckBox.Checked = settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Agreed];
			ApprovedForBalanceCheckBox.Checked = settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Approved];
			ReservedForBalanceCheckBox.Checked = settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Reserved];
			OnAirForBalanceCheckBox.Checked = settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.ToAir];
			BlockedForBalanceCheckBox.Checked = settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Blocked];
			ClosedForBalanceCheckBox.Checked = settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Closed];

			// Each display item refers to a tempSettings property by its name as a string, so each
			// string must match the property name exactly, for example ThirdInBlockkCellColor. The
			// default colour comes from settings and is stored on the item alongside the binding.
			StdDisplayItem displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_DisplayItem_FullCellColor;
			displayItem.BindBackColor(tempSettings, "FullCellColor");
			displayItem.DefaultBackColor = settings.DefaultFullCellColor;
			displayItem.BindForeColor(tempSettings, "FullCellOutlineColor");
			displayItem.DefaultForeColor = settings.DefaultFullCellOutlineColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_DisplayItem_PartialCellColor;
			// With ForeColorEnabled set to false, this item edits only a background colour.
			displayItem.ForeColorEnabled = false;
			displayItem.BindBackColor(tempSettings, "PartialCellColor");
			displayItem.DefaultBackColor = settings.DefaultPartialCellColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_DisplayItem_EmptyCellColor;
			displayItem.ForeColorEnabled = false;
			displayItem.BindBackColor(tempSettings, "EmptyCellColor");
			displayItem.DefaultBackColor = settings.DefaultEmptyCellColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_DisplayItem_DisabledCellColor;
			displayItem.BackColorEnabled = false;
			displayItem.BindBackColor(tempSettings, "DisabledCellColor");
			displayItem.DefaultBackColor = settings.DefaultDisabledCellColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_WeekendStyle;
			displayItem.ForeColorEnabled = false;
			displayItem.BindBackColor(tempSettings, "WeekendCellColor");
			displayItem.DefaultBackColor = settings.DefaultWeekendCellColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_DisplayItem__ClosedDayCellColor;
			displayItem.ForeColorEnabled = false;
			displayItem.BindBackColor(tempSettings, "ClosedDayCellColor");
			displayItem.DefaultBackColor = settings.DefaultClosedDayCellColor;
			elementsListBox.Items.Add(displayItem);

			// The conflict colour is a foreground-only item: the back colour is switched off and
			// only ForeColor is bound.
			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_DisplayItem_ConflictColor;
			displayItem.BackColorEnabled = false;
			displayItem.BindForeColor(tempSettings, "ConflictColor");
			displayItem.DefaultForeColor = settings.DefaultConflictColor;
			elementsListBox.Items.Add(displayItem);

			// The vertical conflict item binds both colours, each with its own default.
			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_VerticalConflict;
			displayItem.BindForeColor(tempSettings, "ConflictVerticalSectionColor");
			displayItem.DefaultForeColor = settings.DefaultConflictVerticalSelectionColor;
			displayItem.BindBackColor(tempSettings, "ConflictVerticalSectionBackColor");
			displayItem.DefaultBackColor = settings.DefaultConflictVerticalSelectionBackColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_DisplayItem_CommaColor;
			displayItem.BackColorEnabled = false;
			displayItem.BindForeColor(tempSettings, "CommaColor");
			displayItem.DefaultForeColor = settings.DefaultCommaColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.BackColorEnabled = false;
			displayItem.Name = Resources.Str_DisplayItem_ManagerVersionColor;
			displayItem.BindForeColor(tempSettings, "ManagerVersionColor");
			displayItem.DefaultForeColor = settings.DefaultManagerVersionColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_DisplayItem_TrafficManagerVersionColor;
			displayItem.BackColorEnabled = false;
			displayItem.BindForeColor(tempSettings, "TrafficManagerVersionColor");
			displayItem.DefaultForeColor = settings.DefaultTrafficManagerVersionColor;
			elementsListBox.Items.Add(displayItem);

			// Trailer items bind a whole style property rather than a single colour, and each
			// keeps the matching default style from settings.
			TrailerDisplayItem trailerItem = new TrailerDisplayItem();
			trailerItem.Name = Resources.Str_ReleasedTrailerStyle;
			trailerItem.BindToProperty(tempSettings, "ReleasedTrailerStyle");
			trailerItem.DefaultTrailerStyle = settings.DefaultReleasedTrailerStyle;
			elementsListBox.Items.Add(trailerItem);

			trailerItem = new TrailerDisplayItem();
			trailerItem.Name = Resources.Str_NotReleasedTrailerStyle;
			trailerItem.BindToProperty(tempSettings, "NotReleasedTrailerStyle");
			trailerItem.DefaultTrailerStyle = settings.DefaultNotReleasedTrailerStyle;
			elementsListBox.Items.Add(trailerItem);

			trailerItem = new TrailerDisplayItem();
			trailerItem.Name = Resources.Str_BonusReleaseStyle;
			trailerItem.BindToProperty(tempSettings, "BonusReleaseStyle");
			trailerItem.DefaultTrailerStyle = settings.DefaultBonusReleaseStyle;
			elementsListBox.Items.Add(trailerItem);

			trailerItem = new TrailerDisplayItem();
			trailerItem.Name = Resources.Str_MediaPlanSpotsInTimeStateStyle;
			trailerItem.BindToProperty(tempSettings, "MediaPlanSpotsInTimeStateStyle");
			trailerItem.DefaultTrailerStyle = settings.DefaultMediaPlanSpotsInTimeStateStyle;
			elementsListBox.Items.Add(trailerItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_FirstInBlock;
			displayItem.ForeColorEnabled = false;
			displayItem.BindBackColor(tempSettings, "FirstInBlockCellColor");
			displayItem.DefaultBackColor = settings.DefaultFirstInBlockCellColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_SecondInBlock;
			displayItem.ForeColorEnabled = false;
			displayItem.BindBackColor(tempSettings, "SecondInBlockCellColor");
			displayItem.DefaultBackColor = settings.DefaultSecondInBlockCellColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_ThirdInBlock;
			displayItem.ForeColorEnabled = false;
			displayItem.BindBackColor(tempSettings, "ThirdInBlockkCellColor");
			displayItem.DefaultBackColor = settings.DefaultThirdInBlockkCellColor;
			elementsListBox.Items.Add(displayItem);

			displayItem = new StdDisplayItem();
			displayItem.Name = Resources.Str_LastInBlock;
			displayItem.ForeColorEnabled = false;
			displayItem.BindBackColor(tempSettings, "LastInBlockCellColor");
			displayItem.DefaultBackColor = settings.DefaultLastInBlockCellColor;
			elementsListBox.Items.Add(displayItem);

			FillMouseItems();

			// The list shows each item's Name. Selecting index 0 picks the full-cell colour item;
			// this is always present because it was the first item added above.
			elementsListBox.DisplayMember = "Name";
			elementsListBox.SelectedIndex = 0;

			// Each integer setting is paired with a checkable group box and the text box that
			// holds its value. The loop then fills every pair through FillSettingGroupBox. bind is
			// declared inside the loop, so each TextChanged handler clears the error on its own
			// text box.
			settingsBindings.Add(settings.MinNonRepeatableInterval, new Pair<CheckableGroupBox, TextBox>(nonrepeatableIntervalCheckableGroupBox, nonrepeatableIntervalTextBox));
			settingsBindings.Add(settings.LengthOverflowCheck, new Pair<CheckableGroupBox, TextBox>(lengthControlOverflowCheckableGroupBox, lengthControlOverflowTextBox));
			settingsBindings.Add(settings.NotEmptyBlockOverflowLenghtCheck, new Pair<CheckableGroupBox, TextBox>(notEmptyBlockOverflowCheckableGroupBox, notEmptyBlockOverflowLenghtTextBox));
			foreach (Setting<int> key in settingsBindings.Keys)
			{
				Pair<CheckableGroupBox, TextBox> bind = settingsBindings[key];
				FillSettingGroupBox(key, bind.First, bind.Second);
				bind.Second.TextChanged += (_, __) => errorProvider.SetError(bind.Second, string.Empty);
			}

			// The stored duration is divided by 1000 for display. If the property is an integer
			// type, the division truncates, so 2500 would show as 2.
			defaultPhonogramDuration.Text = (settings.DefaultPhonogramDuration / 1000).ToString();
			defaultPhonogramDuration.TextChanged += (_, __) => errorProvider.SetError(defaultPhonogramDuration, string.Empty);

			defaultDirectInclusionDurationTextBox.Text = (settings.DefaultDirectInclusionDuration / 1000).ToString();
			defaultDirectInclusionDurationTextBox.TextChanged += (_, __) => errorProvider.SetError(defaultDirectInclusionDurationTextBox, string.Empty);

			defaultDurationInnerPhonogramTextBox.Text = (settings.DefaultInnerPhonogramDuration / 1000).ToString();
			defaultDurationInnerPhonogramTextBox.TextChanged += (_, __) => errorProvider.SetError(defaultDurationInnerPhonogramTextBox, string.Empty);

			// The bill delay is shown unscaled, unlike the durations above.
			defaultPeridDelayForBillTextBox.Text = settings.DefaultPeridDelayForBill.ToString();
			defaultPeridDelayForBillTextBox.TextChanged += (_,__) => errorProvider.SetError(defaultPeridDelayForBillTextBox, string.Empty);

			// Without the ACC_SETUP permission, the form stays viewable but locked. Only controls
			// placed directly on the general tab are disabled, not their nested children. The
			// template grid and XSLT box become read-only, and the colour, paste, defaults and OK
			// buttons are disabled.
			if (!component.CheckPermission(RIGHTS.ACC_SETUP, true))
			{
				foreach(Control ctrl in generalOptionsTabPage.Controls)
				{
					ctrl.Enabled = false;
				}
				reportTemplatesGrid.ReadOnly = true;
				xsltTemplateTextBox.ReadOnly = true;
                reportProcessorTypeComboBox.Enabled = false;
                selectedExternalProcessorComboBox.Enabled = false;
				foreach (Control ctrl in new Control[] {pasteClipboardButton, foreColorComboBox, pasteFileButton, backColorComboBox, customBackColorButton, customForeColorButton, useDefaultsButton, okButton })
				{
					ctrl.Enabled = false;
				}

			}
			LoadAttributes();
			LoadPossibleConflicts();
			LoadShortcuts();

			// A new list is bound, so adding or removing rows in the grid does not change the
			// LogbookActions collection itself.
			ActionsDataGrid.DataSource = new List<LogbookAction>(settings.LogbookActions.ToArray());

			// The boolean AlphaIdentifierCheck becomes index 0 or 1 in the view-style list.
			SpotsViewStyleList.SelectedIndex = Convert.ToInt32(settings.AlphaIdentifierCheck);

			HorizontalGridScale.Value = Convert.ToDecimal(settings.HorizontalGridScaleValue);

			FillingProgressEnabled.Checked = settings.FillingProgressEnabled;
			FillingProgressScale.Value = Convert.ToDecimal(settings.FillingProgressScale);
			// The scale control is enabled only when filling progress is checked.
			FillingProgressScale.Enabled = FillingProgressEnabled.Checked;

			MediaplanPeriodBySpotsCheckBox.Checked = settings.MediaplanPeriodBySpotsPositions;

			int counter = component.Settings.GetMediaPlanNameTemplateCounter(component.DataAccessor);
			MpTemplateCounterTextBox.Text = counter.ToString();

			// A null template falls back to the literal "<USER_TEXT>". The caret is moved to the
			// end of the text, which is skipped only when the stored template is an empty string.
			MpNameTemplateTextBox.Text = settings.MpNameTemplate ?? "<USER_TEXT>";
			if (!String.IsNullOrEmpty(MpNameTemplateTextBox.Text))
			{
				MpNameTemplateTextBox.SelectionStart = MpNameTemplateTextBox.Text.Length;
			}

			BillAutoNameGenerateCheckBox.Checked = settings.BillNameAutoGenerate;
			ExtInfoForOccupationTimeCheckBox.Checked = settings.OccupationTimeExtendedInfo;

			// Networks and region presets are loaded into their lists only for the common options.
			// The tree always starts with the federal node. Presets are filled for the first
			// network when at least one network exists, so with no networks the tree holds only
			// that node.
			if (CurrentOption == OptionType.Common)
			{
				List<Network> networks = component.DataAccessor.GetNetworks();
				NetworksList.DataSource = networks;
				NetworksList.ValueMember = "Id";
				NetworksList.DisplayMember = "Name";
				RegionsTreeView.Nodes.Clear();
				RegionsTreeView.Nodes.Add(Resources.Str_FederalSpot);
				if (networks.Count > 0)
				{
					FillPresets(networks[0]);
				}
			}

			LoadPaymentWaysList();
			// Networks is fetched here regardless of CurrentOption, because LoadServiceTimeBlock
			// on the next line filters and extends the static blocks against it.
			Networks = component.DataAccessor.GetNetworks();
			LoadServiceTimeBlock();
			LoadSpotTypesList();
			ReportCatalogTextBox.Text = settings.ReportCatalog;
			openReportCheckBox.Checked = settings.AutoOpenReport;
			// Each radio button compares against one ReportSaveType value, so exactly one is
			// checked when the stored value is one of these three.
			createNewReportRadioButton.Checked = settings.ReportSaveType == ReportSaveType.CreateNewReport;
			overrideReportRadioButton.Checked = settings.ReportSaveType == ReportSaveType.OverrideReport;
			askReportRadioButton.Checked = settings.ReportSaveType == ReportSaveType.SendQuestionReport;
            InitAvailableProcessors();
        }

		/// <summary>
		/// Splits the tab pages by name. The common options show every page except the four listed,
		/// and the other options show only those four. Each chosen page is stored as the Tag of a
		/// list view item, and then every page is removed from the tab control. Only the first
		/// listed page is added back. If no page qualifies, reading Items[0] throws.
		/// </summary>
		private void ActivateTabs()
		{
			List<string> mpPages = new List<string> { "colorsPage", "mousePage", "keyboardPage", "reportSaveParamsPage" };

			foreach (TabPage page in optionsTabControl.TabPages)
			{
				bool isMpPage = mpPages.Contains(page.Name);
				if ((CurrentOption == OptionType.Common && isMpPage) || (CurrentOption != OptionType.Common && !isMpPage)) continue;

				ListViewItem item = new ListViewItem(page.Text);
				item.Tag = page;
				optionsListView.Items.Add(item);
			}

			// Pages are removed from the last index down to zero, so each removal leaves the
			// remaining lower indexes unchanged.
			for(int i = optionsTabControl.TabPages.Count-1; i>= 0; i--)
				optionsTabControl.TabPages.RemoveAt(i);

			TabPage tabPage = (TabPage)optionsListView.Items[0].Tag;
			optionsTabControl.TabPages.Add(tabPage);
		}

		/// <summary>
		/// Shows the page for the list item the user selects. The current page is removed before
		/// the selection is checked, so when the list reports an empty selection, the tab control
		/// is left with no page until an item is selected again.
		/// </summary>
		private void OnOptionsChanged(object sender, EventArgs e)
		{
			if (optionsTabControl.SelectedTab != null)
			{
				optionsTabControl.TabPages.Remove(optionsTabControl.SelectedTab);
			}
			if (optionsListView.SelectedItems.Count == 0)
			{
				return;
			}
			TabPage page = (TabPage)optionsListView.SelectedItems[0].Tag;
			optionsTabControl.TabPages.Add(page);
			optionsTabControl.SelectedTab = page;
		}

		/// <summary>
		/// Groups every attribute by media type and wraps each one in an info object. Any per-user
		/// flags with the same AttributeId are laid over it; attributes with no matching user
		/// setting keep the info object's own values. Only the commercials list is bound, and the
		/// BindingList wraps that same List, so edits in the grid reach the list stored in
		/// attributesInfo.
		/// </summary>
		private void LoadAttributes()
		{
			attributesInfo.Clear();
			Dictionary<MediaType, List<PhonogramAttribute>> attrsAll = component.DataAccessor.GetAllAttributes();
			foreach (KeyValuePair<MediaType, List<PhonogramAttribute>> pair in attrsAll)
			{
				// A key may already exist because attributesInfo is cleared only at the start, so
				// this check avoids adding the same media type twice.
				if (!attributesInfo.ContainsKey(pair.Key))
				{
					attributesInfo.Add(pair.Key, new List<PhonogramAttributeInfo>());
				}

				foreach (PhonogramAttribute attr in pair.Value)
				{
					PhonogramAttributeInfo info = new PhonogramAttributeInfo(attr);
					if (component.Settings.UserAttributeSettings != null)
					{
						UserAttributeSetting usAttr = component.Settings.UserAttributeSettings.FirstOrDefault(x => x.AttributeId == attr.Id);
						if (usAttr != null)
						{
							info.CheckConflicts = usAttr.CheckConflicts;
							info.DisallowConflicts = usAttr.DisallowConflicts;
							info.AdvertisingGridShowing = usAttr.AdvertisingGridShowing;
						}
					}
					attributesInfo[pair.Key].Add(info);
				}
			}

			attrSource.DataSource = new BindingList<PhonogramAttributeInfo>(attributesInfo[MediaType.MT_COMMERCIALS]);
		}

		/// <summary>
		/// Each shortcut is copied with CreateCopy before binding, so edits in the grid change the
		/// copies and not the shortcuts held in settings.
		/// </summary>
		private void LoadShortcuts()
		{
			List<MpShortcut> tempList = new List<MpShortcut>(settings.ShortCuts.ToArray());
			List<MpShortcut> copyList = new List<MpShortcut>(tempList.Count);
			foreach (MpShortcut shortcut in tempList)
			{
				copyList.Add(shortcut.CreateCopy());
			}

			ShortcutsDataGrid.DataSource = copyList;
		}

		/// <summary>
		/// Binds the two click actions to tempSettings properties by name, in the same way as the
		/// colour items.
		/// </summary>
		private void FillMouseItems()
		{
			MouseClickActionItem clickItem = new MouseClickActionItem(Resources.Str_SetPhonogramReleased);
			clickItem.BindToProperty(tempSettings, "SetPhonogramReleasedClick");
			mouseActionsListBox.Items.Add(clickItem);

			clickItem = new MouseClickActionItem(Resources.Str_SetPhonogramNotReleased);
			clickItem.BindToProperty(tempSettings, "SetPhonogramNotReleasedClick");
			mouseActionsListBox.Items.Add(clickItem);
		}

		/// <summary>
		/// Makes the grid hold exactly one static block per current network. Blocks for networks
		/// that no longer exist are dropped, a new block is created for each network that lacks
		/// one, and existing blocks get the current network name. Example: stored blocks for
		/// networks 1 and 3 with Networks holding 1 and 2 gives block 1 with a refreshed name plus
		/// a new block for 2.
		/// </summary>
		private void LoadServiceTimeBlock()
		{
			List<StaticBlock> copyStaticSpotsInBlock = new List<StaticBlock>(settings.StaticSpotsInBlock.ToArray());
			copyStaticSpotsInBlock.RemoveAll(statBlock => !Networks.Exists(net => statBlock.NetworkId == net.Id));

			foreach (Network network in Networks)
			{
				StaticBlock statBlock = copyStaticSpotsInBlock.Find(block => block.NetworkId == network.Id);
				if (statBlock == null)
				{
					copyStaticSpotsInBlock.Add(new StaticBlock(network));
				}
				else
				{
					statBlock.NetworkName = network.Name;
				}
			}

			SheduleServiceDataGrid.DataSource = copyStaticSpotsInBlock;
		}

		private void LoadSpotTypesList()
		{
			SpotShowTypesList = component.DataAccessor.GetSpotShowTypes();
			UpdateSpotTypesList(SpotShowTypesList);
		}

		/// <summary>
		/// The grid receives clones sorted by name in a SortableBindingList, so column sorting
		/// works and edits made in the grid change the clones rather than the objects in
		/// spotTypesList.
		/// </summary>
		private void UpdateSpotTypesList(List<SpotShowType> spotTypesList)
		{
			List<SpotShowType> dataListToShow = spotTypesList.Select(x => ((SpotShowType)x.Clone())).OrderBy(x => x.Name).ToList();

			IBindingList dataList = new SortableBindingList<SpotShowType>(dataListToShow);

			SpotTypesDataGridView.DataSource = dataList;
		}

		/// <summary>
		/// Saves the edited spot types. The stored list is read before any writes so that deletions
		/// can be detected. System types are skipped in both passes. Items that report IsNew are
		/// added and all others are updated. A stored non-system type whose Id is missing from
		/// SpotShowTypesList is deleted; for example, stored ids 4 and 5 with only 4 kept means 5
		/// is deleted. The component's list is then replaced.
		/// </summary>
		private void SaveSpotTypesList()
		{
			List<SpotShowType> existingItems = component.DataAccessor.GetSpotShowTypes();
			foreach (SpotShowType item in SpotShowTypesList)
			{
				if (item.SystemType) continue;
				if (item.IsNew())
				{
					component.DataAccessor.AddSpotType(item);
				}
				else
				{
					component.DataAccessor.UpdateSpotType(item);
				}
			}
			foreach (SpotShowType existingItem in existingItems)
			{
				if (existingItem.SystemType) continue;
				if (!SpotShowTypesList.Exists(x => x.Id == existingItem.Id))
				{
					component.DataAccessor.DeleteSpotType(existingItem);
				}
			}
			component.SpotShowTypes = SpotShowTypesList;
		}

	}
}
