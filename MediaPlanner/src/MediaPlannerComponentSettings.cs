/*
 * Holds the media planner's configuration as named Setting objects and moves them between two
 * stores: a database reached through MediaPlanDBAccessor, and an ExternalSettings store with keys
 * of the form "MediaPlanLocalSettings\name". The constructor builds every setting with a built-in
 * value. Load then fills those settings from both stores and adds any enum members or supported
 * conflicts that the stored lists lack, and Save writes them back the same way. A static table of
 * defaults is used when a database setting still carries the invalid id, or when an external value
 * is absent. Settings that pass through LoadSetting forward their Changed events to this class's
 * Changed event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MediaPlanner.ObjectModel;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using MediaPlanner.Utilities;
using MediaPlanner.DataAccess;
using storm.controls.planningGrid;
using System.Windows.Forms;
using storm.controls;
using System.Drawing;
using MediaPlanner.Properties;

namespace MediaPlanner
{
	/// <summary>
	/// Working instances come from Load. The parameterless constructor gives only built-in values
	/// and reads neither store, though it does create two folders under the application base
	/// directory.
	/// </summary>
	public class MediaPlannerComponentSettings
	{
		/// <summary>
		/// Every setting built in this class gets this id. A setting that still carries it after
		/// loading counts as never stored, so LoadSetting gives it the static default registered
		/// for its name.
		/// </summary>
		private const int InvalidId = -1;
		/// <summary>
		/// The client name, message key and log type below are passed to the debug log whenever
		/// loading a database setting or deserializing an external value throws.
		/// </summary>
		private const string LogClientName = "MEDIA_PLANNER";
		private const string LogMessageKey = "MSG";
		private const Solrovan.Sys.EVT_LOG_TYPE ErrorLogType = (Solrovan.Sys.EVT_LOG_TYPE)8;

		/// <summary>
		/// Each name below is the key for a setting. It is looked up by that name in the database,
		/// or under SettingsPath plus a backslash in ExternalSettings. Renaming one means values
		/// already stored under the old name are no longer found, and the setting falls back to its
		/// static default or constructor value.
		/// </summary>
		private const string MediaPlanDefaultPeriodViewStr = "defaultPeriodView";
		private const string ActivityCategoryCheckStr = "activityCategoryCheck";
		private const string SeveralSpotsInBlockStateStr = "SeveralSpotsInBlockState";
		private const string PhLabelsExistsStr = "PhLabelsState";
		private const string UseStaticSpotsInBlockCheckStr = "UseStaticSpotsInBlockCheck";
		private const string StaticSpotsInBlockStr = "StaticSpotsInBlock";
		private const string CurrencyNameStr = "currencyName";
		private const string MpNameTemplateStr = "mpNameTemplate";
		private const string LastClosedDayStr = "lastClosedDay";
		private const string LengthOverflowCheckStr = "lengthOverflowCheck";
		private const string NotEmptyBlockOverflowLenghtCheckStr = "notEmptyBlockOverflowLenghtCheck";
		private const string MinNonRepeatIntervalStr = "minNonRepeatInterval";
		private const string SimplifiedMediaPlanStateControlStr = "simplifiedMediaPlanStateControl";
		private const string DisableEqualsMediaPlanNameCheckStr = "disableEqualsMediaPlanNameCheck";
		private const string VoiceRepeatCheckStr = "voiceRepeatCheck";
		private const string DefaultPhonogramDurationStr = "defaultPhonogramDuration";
		private const string DefaultDirectInclusionDurationStr = "defaultDirectInclusionDuration";
		private const string DefaultInnerPhonogramDurationStr = "defaultInnerPhonogramDuration";
		private const string DefaultPeridDelayForBillStr = "defaultPeridDelayForBill";
		private const string FullCellColorStr = "fullCellColor";
		private const string FullCellOutlineColorStr = "fullCellOutlineColor";
		private const string EmptyCellColorStr = "emptyCellColor";
		private const string PartialCellColorStr = "partialCellColor";
		private const string DisabledCellColorStr = "disabledCellColor";
		private const string ConflictColorStr = "conflictColor";
		private const string ConflictVerticalSectionColorStr = "conflictVerticalSectionColor";
		private const string ConflictVerticalSectionBackColorStr = "conflictVerticalSectionBackColor";
		private const string CommaColorStr = "commaColor";
		private const string ManagerVersionColorStr = "managerVersionColor";
		private const string TrafficManagerVersionColorStr = "trafficManagerVersionColor";
		private const string ClosedDayColorStr = "closedDayColor";
		private const string FirstInBlockCellColorStr = "firstInBlockCellColorStr";
		private const string SecondInBlockCellColorStr = "secondInBlockCellColorStr";
		private const string ThirdInBlockkCellColorStr = "thirdInBlockkCellColorStr";
		private const string LastInBlockCellColorStr = "lastInBlockCellColorStr";
		private const string NewSelectionButtonStr = "newSelectionButton";
		private const string AddSelectionButtonStr = "addSelectionButton";
		private const string BeginDragDropButtonStr = "beginDragDropButton";
		private const string ContextMenuClickStr = "contextMenuClick";
		private const string AddTrailerClickStr = "addTrailerClick";
		private const string SetPhonogramReleasedClickStr = "setPhonogramReleasedClick";
		private const string SetPhonogramNotReleasedClickStr = "setPhonogramNotReleasedClick";
		private const string DefaultTrailerStyleStr = "defaultTrailerStyle";
		private const string ReleasedTrailerStyleStr = "releasedTrailerStyle";
		private const string NotReleasedTrailerStyleStr = "notReleasedTrailerStyle";
		private const string BonusReleaseStyleStr = "bonusReleaseStyle";
		private const string WeekendCellColorStr = "weekendCellColorStr";
		private const string MediaPlanSpotsInTimeStateStr = "spotsOfMediaPlanInTimeState";
		private const string CheckedAttributesConflictsStr = "checkedAttributesConflicts";
		private const string UserAttributeSettingsStr = "userAttributeSettingsStr";
		private const string ClosedDayPossibleConflictsStr = "closedDayPossibleConflicts";
		private const string VisibleConflictsStr = "visibleConflicts";
		private const string LogbookEnableStr = "LogbookEnable";
		private const string PhonogramBroadcastNotEqualsToBlockBroadcastStr = "PhonogramBroadcastNotEqualsToBlockBroadcast";
		private const string PhWithBroadcastInBlockWithoutBroadcastStr = "PhWithBroadcastInBlockWithoutBroadcast";
		private const string PhWithoutBroadcastInBlockWithBroadcastStr = "PhWithoutBroadcastInBlockWithBroadcast";
		private const string SpotsWithSamePositionsStr = "SpotsWithSamePositionsStr";
		private const string LogbookPathStr = "LogbookPath";
		private const string LogbookActionsStr = "LogbookActions";
		private const string ShortCutsStr = "ShortCuts";
		/// <summary>
		/// Prefix for every ExternalSettings key. The format "{0}\\{1}" used throughout yields keys
		/// such as "MediaPlanLocalSettings\LogbookPath" with a single backslash.
		/// </summary>
		private const string SettingsPath = "MediaPlanLocalSettings";
		private const string AlphaIdentifierStr = "alphaIdentifierStr";
		private const string RegionItemsStr = "RegionItems";
		private const string OneClientConflictCheckStr = "OneClientConflictCheck";
		private const string HorizontalGridScaleIdentifierStr = "HorizontalGridScaleIdentifierStr";
		private const string FillingProgressScaleStr = "FillingProgressScaleStr";
		private const string FillingProgressEnabledStr = "FillingProgressEnabledStr";
		private const string MediaplanPeriodBySpotsPositionsStr = "MediaplanPeriodBySpotsPositionsStr";
		private const string MediaplanNameAutoGenerateStr = "MediaplanNameAutoGenerateStr";
		private const string BillNameAutoGenerateStr = "BillNameAutoGenerateStr";
		private const string OccupationTimeExtendedInfoStr = "OccupationTimeExtendedInfoStr";

		/// <summary>
		/// The column list is held in its own SettingGroup and the cell width in a plain setting.
		/// Both are read and written only through ExternalSettings, never through the database
		/// accessor.
		/// </summary>
		private const string AGColumnSettingsStr = "AGColumnSettingsStr";
		private const string VGCellWidthStr = "VGCellWidthStr";
		
		/// <summary>
		/// These three color names are registered in the constructor's colorNames array together
		/// with the other cell colors. They are therefore stored and defaulted exactly like them.
		/// </summary>
		private const string HGFullCellColorStr = "HGFullCellColor";
		private const string HGPartialCellColorStr = "HGPartialCellColor";
		private const string HGOverflowCellColorStr = "HGOverflowCellColor";

		/// <summary>
		/// The five state style names are members of trailerStyleSettings, and each has a static
		/// default. They travel only through ExternalSettings as serialized
		/// PlanningGridTrailerStyle values.
		/// </summary>
		private const string ApprovedMpStyleStr = "ApprovedMpStyleStr";
		private const string ReservedMpStyleStr = "ReservedMpStyleStr";
		private const string BlockedMpStyleStr = "BlockedMpStyleStr";
		private const string OnAirMpStyleStr = "OnAirMpStyleStr";
		private const string MpReadOnlyStyleStr = "MpReadOnlyStyleStr";

		/// <summary>
		/// This name and the next each key a group holding a single list setting. The lists are
		/// stored externally as one serialized blob each.
		/// </summary>
		private const string CommitedOperationSettingsStr = "CommitedOperationSettingsStr";

		private const string DoubleClickActionsStr = "DoubleClickActionsStr";
		private const string CascadeMediaplanSelectionStr = "CascadeMediaplanSelectionStr";
		private const string BackgroundColorFromAttributeStr = "BackgroundColorFromAttributeStr";
		private const string SplitGridByHourStr = "SplitGridByHourStr";
		private const string DisallowAddSpotToOverflowBlockStr = "DisallowAddSpotToOverflowBlockStr";
		private const string DisallowChangeStateToReservedWithOverflowBlockStr = "DisallowChangeStateToReservedWithOverflowBlockStr";

		/// <summary>
		/// The two status dictionaries and the three VAT and rounding values below are database
		/// settings. They are loaded in Load and written in Save.
		/// </summary>
		private const string MediaPlanReadOnlyStatusesSettingStr = "MediaPlanReadOnlyStatusesSettingStr";
		private const string MediaPlanCalculateBalanceStatusesStr = "MediaPlanCalculateBalanceStatusesStr";

		private const string MediaPlanVATValuesStr = "MediaPlanVATValuesStr";
		private const string MediaPlanRoundPrecissionStr = "MediaPlanRoundPrecissionStr";
		private const string MediaPlanPrecissionTypeStr = "MediaPlanPrecissionTypeStr";

		/// <summary>
		/// The report settings are read and written only through ExternalSettings. ReportSaveType
		/// goes there as its integer value.
		/// </summary>
		private const string ReportCatalogStr = "ReportCatalogStr";
		private const string AutoOpenReportStr = "AutoOpenReportStr";
		private const string ReportSaveTypeStr = "ReportSaveTypeStr";

		/// <summary>
		/// No field holds this setting. GetMediaPlanNameTemplateCounter and
		/// SaveMediaPlanNameTemplateCounter build a fresh Setting under this name on each call.
		/// </summary>
		private const string MediaPlanNameTemplateCounterStr = "MediaPlanNameTemplateCounterStr";

		//defaults storage
		private static Dictionary<string, object> defaultSettingsValues;
		/// <summary>
		/// Fills the shared default table once for the process. The table is read in three places:
		/// LoadSetting, when a database setting keeps InvalidId; SettingGroup, when an external
		/// value is missing or empty; and the Default* properties. A setting whose name has no
		/// entry keeps whatever the instance constructor gave it. Add throws on a duplicate name,
		/// whereas the indexer form used further down overwrites.
		/// </summary>
		static MediaPlannerComponentSettings()
		{
			defaultSettingsValues = new Dictionary<string, object>();
			// The currency symbol is read from the current culture when the type is first used. A
			// later change of culture does not alter this default.
			defaultSettingsValues.Add(CurrencyNameStr, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol);
			// The first argument of FromArgb(int, Color) is the alpha. This entry is black with
			// alpha 32 of 255, and the partial, full and weekend colors below use alpha 64, 64 and
			// 25.
			defaultSettingsValues.Add(DisabledCellColorStr, Color.FromArgb(32, Color.Black));
			defaultSettingsValues.Add(EmptyCellColorStr, Color.White);
			defaultSettingsValues.Add(PartialCellColorStr, Color.FromArgb(64, Color.Green));
			defaultSettingsValues.Add(FullCellColorStr, Color.FromArgb(64, Color.Blue));
			defaultSettingsValues.Add(FullCellOutlineColorStr, Color.Black);
			defaultSettingsValues.Add(ConflictColorStr, Color.Red);
			defaultSettingsValues.Add(ConflictVerticalSectionColorStr, Color.DarkRed);
			defaultSettingsValues.Add(ConflictVerticalSectionBackColorStr, Color.IndianRed);
			defaultSettingsValues.Add(CommaColorStr, SystemColors.WindowText);
			defaultSettingsValues.Add(ManagerVersionColorStr, Color.Black);
			defaultSettingsValues.Add(TrafficManagerVersionColorStr, Color.Blue);
			defaultSettingsValues.Add(WeekendCellColorStr, Color.FromArgb(25, Color.Green));
			// The three-argument FromArgb gives an opaque color (alpha 255). The four in-block
			// colors below are built the same way.
			defaultSettingsValues.Add(ClosedDayColorStr, Color.FromArgb(200, 200, 200));
			defaultSettingsValues.Add(FirstInBlockCellColorStr, Color.FromArgb(253, 201, 162));
			defaultSettingsValues.Add(SecondInBlockCellColorStr, Color.FromArgb(253, 235, 162));
			defaultSettingsValues.Add(ThirdInBlockkCellColorStr, Color.FromArgb(235, 254, 160));
			defaultSettingsValues.Add(LastInBlockCellColorStr, Color.FromArgb(196, 253, 162));
			// The three durations share the default 30000, and the bill delay defaults to 0. The
			// instance constructor sets no Value for these four, so after Load these entries are
			// what a setting without a stored database value receives.
			defaultSettingsValues.Add(DefaultPhonogramDurationStr, 30000);
			defaultSettingsValues.Add(DefaultDirectInclusionDurationStr, 30000);
			defaultSettingsValues.Add(DefaultInnerPhonogramDurationStr, 30000);
			defaultSettingsValues.Add(DefaultPeridDelayForBillStr, 0);

			// Defaults for the three colors registered under the HG names; all three are opaque.
			defaultSettingsValues.Add(HGFullCellColorStr, Color.FromArgb(0, 185, 27));
			defaultSettingsValues.Add(HGPartialCellColorStr, Color.FromArgb(194, 250, 177));
			defaultSettingsValues.Add(HGOverflowCellColorStr, Color.FromArgb(13, 117, 108));

			// Each mouse default is a list of MouseButtonInfo, each a button plus a modifier key.
			// A new selection is the plain left button, adding to a selection is Control with
			// left, and drag-and-drop starts with the plain right button.
			defaultSettingsValues[NewSelectionButtonStr] =
				MakeButtonsList(new MouseButtonInfo(MouseButtons.Left, System.Windows.Forms.Keys.None));
			defaultSettingsValues[AddSelectionButtonStr] =
				MakeButtonsList(new MouseButtonInfo(MouseButtons.Left, System.Windows.Forms.Keys.Control));
			defaultSettingsValues[BeginDragDropButtonStr] =
				MakeButtonsList(new MouseButtonInfo(MouseButtons.Right, System.Windows.Forms.Keys.None));

			// Click defaults are lists of MouseClickInfo built from a flag, a button and a
			// modifier key. Every entry passes false as the flag except the second add-trailer
			// alternative.
			defaultSettingsValues[ContextMenuClickStr] =
				MakeClicksList(new MouseClickInfo(false, MouseButtons.Right, System.Windows.Forms.Keys.None));
			// Adding a trailer has two default alternatives: Alt with the left button, or the left
			// button with the flag set and no modifier.
			defaultSettingsValues[AddTrailerClickStr] =
				MakeClicksList(
					new MouseClickInfo(false, MouseButtons.Left, System.Windows.Forms.Keys.Alt),
					new MouseClickInfo(true, MouseButtons.Left, System.Windows.Forms.Keys.None));
			defaultSettingsValues[SetPhonogramReleasedClickStr] =
				MakeClicksList(new MouseClickInfo(false, MouseButtons.Right, System.Windows.Forms.Keys.Alt));
			defaultSettingsValues[SetPhonogramNotReleasedClickStr] =
				MakeClicksList(new MouseClickInfo(false, MouseButtons.Right, System.Windows.Forms.Keys.Control));

			// The released and bonus-release defaults are built from identical arguments: a
			// transparent color with true as the second argument. The not-released default differs
			// only in its red color.
			defaultSettingsValues[DefaultTrailerStyleStr] = new PlanningGridTrailerStyle(Color.Transparent, null, null, null);
			defaultSettingsValues[ReleasedTrailerStyleStr] = new PlanningGridTrailerStyle(Color.Transparent, true, null, null);
			defaultSettingsValues[NotReleasedTrailerStyleStr] = new PlanningGridTrailerStyle(Color.Red, null, null, null);
			defaultSettingsValues[BonusReleaseStyleStr] = new PlanningGridTrailerStyle(Color.Transparent, true, null, null);
			defaultSettingsValues[MediaPlanSpotsInTimeStateStr] = new PlanningGridTrailerStyle(Color.Blue, true, null, null);
			// The five state styles pass false explicitly as the last two arguments, where the
			// trailer styles above pass null. On-air is the only one of the five with true as the
			// second argument.
			defaultSettingsValues[ApprovedMpStyleStr] = new PlanningGridTrailerStyle(Color.FromArgb(29, 154, 0), false, false, false);
			defaultSettingsValues[ReservedMpStyleStr] = new PlanningGridTrailerStyle(Color.FromArgb(165, 93, 165), false, false, false);
			defaultSettingsValues[BlockedMpStyleStr] = new PlanningGridTrailerStyle(Color.FromArgb(220, 0, 0), false, false, false);
			defaultSettingsValues[OnAirMpStyleStr] = new PlanningGridTrailerStyle(Color.Black, true, false, false);
			defaultSettingsValues[MpReadOnlyStyleStr] = new PlanningGridTrailerStyle(Color.FromArgb(245, 182, 33), false, false, false);
		}

		/// <summary>
		/// Each field below is a named Setting carrying an Id, a Name, an Enabled flag and a Value.
		/// LoadSetting may swap a field for the object returned by the database, so code must read
		/// through the field and not keep an earlier reference.
		/// </summary>
		private Setting<string> currencyName;
		private Setting<string> mpNameTemplate;
		/// <summary>
		/// These four are exposed as whole Setting objects, so callers see both Enabled and Value.
		/// The constructor forces them to disabled with value 0.
		/// </summary>
		private Setting<int> minNonRepeatableInterval;
		private Setting<int> voiceRepeatCheck;
		private Setting<int> lengthOverflowCheck;
		private Setting<int> notEmptyBlockOverflowLenghtCheck;
		/// <summary>
		/// The ConflictWorkType settings all start at ConflictWorkType.Disallow and are stored in
		/// the database.
		/// </summary>
		private Setting<ConflictWorkType> severalSpotsInBlockState;
		private Setting<bool> phLabelsExists;
		private Setting<bool> useStaticSpotsInBlockCheck;
		private Setting<bool> activityCategoryCheck;
		private Setting<bool> simplifiedMediaPlanStateCheck;
		private Setting<bool> disableEqualsMediaPlanNameCheck;
		/// <summary>
		/// Starts at tick 0, which is DateTime.MinValue, until a stored day is loaded.
		/// </summary>
		private Setting<DateTime> lastClosedDay;
		private Setting<int> defaultPhonogramDuration;
		private Setting<int> defaultDirectInclusionDuration;
		private Setting<int> defaultInnerPhonogramDuration;
		private Setting<int> defaultPeridDelayForBill;
		private Setting<bool> logbookEnableCheck;
		private Setting<ConflictWorkType> phonogramBroadcastNotEqualsToBlockBroadcast;
		private Setting<ConflictWorkType> phWithBroadcastInBlockWithoutBroadcast;
		private Setting<ConflictWorkType> phWithoutBroadcastInBlockWithBroadcast;
		private Setting<ConflictWorkType> spotsWithSamePositions;
		private Setting<string> logbookPath;
		private Setting<bool> alphaIdentifierCheck;
		private Setting<bool> oneClientConflictCheck;
		private Setting<float> horizontalGridScaleValue;
		private Setting<float> fillingProgressScale;
		private Setting<bool> fillingProgressEnabled;
		private Setting<bool> mediaplanPeriodBySpotsPositions;
		private Setting<bool> mediaplanNameAutoGenerate;
		private Setting<bool> billNameAutoGenerate;
		private Setting<bool> occupationTimeExtendedInfo;
		private Setting<bool> cascadeMediaplanSelection;
		private Setting<bool> backgroundColorFromAttribute;
		private Setting<bool> splitGridByHour;
		private Setting<bool> disallowAddSpotToOverflowBlock;
		private Setting<bool> disallowChangeStateToReservedWithOverflowBlock;
		/// <summary>
		/// Both dictionaries get one entry per MediaPlanStatus member in the constructor. A
		/// dictionary loaded from the database replaces the whole value, so it contains only the
		/// statuses stored there.
		/// </summary>
		private Setting<Dictionary<MediaPlanStatus, bool>> mediaPlanReadOnlyStatuses;
		private Setting<Dictionary<MediaPlanStatus, bool>> mediaPlanCalculateBalanceStatuses;
		/// <summary>
		/// The Enabled flag of this setting doubles as the VAT switch. VatEnabled reads and writes
		/// it, and VatCoeff returns zero while it is false.
		/// </summary>
		private Setting<float> vatValue;
		private Setting<int> roundPrecission;
		private Setting<PrecissionType> precissionType;
		private Setting<string> reportCatalog;
		private Setting<bool> autoOpenReport;
		private Setting<ReportSaveType> reportSaveType;
		/// <summary>
		/// The groups hold settings that are stored only in ExternalSettings, as base64 text. Their
		/// values are reached through the group indexer by setting name.
		/// </summary>
		private SettingGroup<Color> colorSettings;
		private SettingGroup<ImmutableList<MouseButtonInfo>> mouseSettings;
		private SettingGroup<ImmutableList<MouseClickInfo>> clickSettings;
		private SettingGroup<PlanningGridTrailerStyle> trailerStyleSettings;
		private SettingGroup<ImmutableList<MpShortcut>> shortCuts;
		/// <summary>
		/// A list of attribute ids read from the database and never written by Save. The
		/// UserAttributeSettings getter turns it into user attribute settings when none are stored.
		/// </summary>
		private Setting<ImmutableList<int>> checkedAttributesConflictsSetting;
		private Setting<ImmutableList<UserAttributeSetting>> userAttributeSettings;
		private Setting<ImmutableList<ConflictValue>> closedDayPossibleConflicts;
		private Setting<ImmutableList<LogbookAction>> logbookActions;
		private Setting<ImmutableList<StaticBlock>> staticSpotsInBlock;
		private Setting<ImmutableList<RegionItem>> regionItems;
		private Setting<ImmutableList<ConflictValue>> visibleConflicts;
		private SettingGroup<ImmutableList<IAdvertisingGridColumn>> advertisingGridColumn;
		private Setting<int> advertisingVerticalGridCellWidth;
		private SettingGroup<ImmutableList<CommitedOperation>> commitedOperationGroup;
		private SettingGroup<ImmutableList<DoubleClickAction>> doubleClickActionList;
		/// <summary>
		/// A separate list of the eighteen conflicts the constructor creates. Load appends any of
		/// them that the stored closed-day list lacks.
		/// </summary>
		private List<ConflictValue> supportedConflicts;

		/// <summary>
		/// Backed by the plain defaultPeriodView field and not by a Setting. It is therefore stored
		/// only in ExternalSettings and raises no Changed event.
		/// </summary>
		public int MediaPlanDefaultPeriodView
		{
			get { return defaultPeriodView; }
			set { defaultPeriodView = value; }
		}
		
		private static bool ReadBoolValue(XmlDocument doc, string nodePath, string propertyName)
		{
			return true;
		}

		/// <summary>
		/// Walks a dot-separated path down from the document root. At each level it takes the first
		/// child whose Name equals the segment, so "a.b" finds the document's first child a and
		/// then that node's first child b. It returns null as soon as a segment has no match.
		/// </summary>
		private static XmlNode FindNode(XmlDocument doc, string nodePath)
		{
			XmlNode node = doc;
			string[] path = nodePath.Split('.');
			for (int i = 0; i < path.Length; i++)
			{
				bool find = false;
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (childNode.Name == path[i])
					{
						node = childNode;
						find = true;
						break;
					}
				}
				if (!find)
					return null;
			}
			return node;
		}

		/// <summary>
		/// Uses the same walk as FindNode, with two differences. A missing segment throws an
		/// Exception whose message is the resource text followed by the whole path. On success the
		/// result is the InnerXml of the named attribute on the final node.
		/// </summary>
		private static string FindValue(XmlDocument doc, string nodePath, string propertyName)
		{
            XmlNode node = doc;
            string[] path = nodePath.Split('.');
            for (int i = 0; i < path.Length; i++)
            {
                       bool find = false;
                       foreach (XmlNode childNode in node.ChildNodes)
                       {
                              if (childNode.Name == path[i])
                              {
                                         node = childNode;
                                         find = true;
                                         break;
                              }
                       }
                       if (!find)
                              throw new Exception(Resources.Str_ResourceNotFound + nodePath);
            }
            // The indexer on XmlAttributeCollection returns null for an absent attribute, so the
            // attribute must exist on the node the path reaches.
            return node.Attributes[propertyName].InnerXml;
		}

		/// <summary>
		/// Creates the four exposed check settings with InvalidId and their names. The main
		/// constructor then sets their Enabled flag and Value.
		/// </summary>
		public MediaPlannerComponentSettings()
			: this(
				new Setting<int>(InvalidId, MinNonRepeatIntervalStr),
				new Setting<int>(InvalidId, VoiceRepeatCheckStr),
				new Setting<int>(InvalidId, LengthOverflowCheckStr),
				new Setting<int>(InvalidId, NotEmptyBlockOverflowLenghtCheckStr))
        {
            
        }

		/// <summary>
		/// Starts at 1. Load also turns a stored 0 back into 1, so 0 never survives loading.
		/// </summary>
		int defaultPeriodView = 1;
		/// <summary>
		/// Builds every setting with InvalidId, its name and a built-in value, and registers group
		/// members by name. A value set here survives Load only when neither store supplies one and
		/// the static table has no entry for that name. Folders for the logbook and for reports are
		/// created under the application base directory on every construction.
		/// </summary>
		public MediaPlannerComponentSettings(
			Setting<int> minNonRepeatableInterval,
			Setting<int> voiceRepeatCheck,
			Setting<int> lengthOverflowCheck,
			Setting<int> notEmptyBlockOverflowLenghtCheck)
		{
			#region Default values
			// The objects passed in are kept as they are but forced to disabled with value 0,
			// whatever they held before.
			this.minNonRepeatableInterval = minNonRepeatableInterval;
			this.minNonRepeatableInterval.Enabled = false;
			this.minNonRepeatableInterval.Value = 0;

			this.voiceRepeatCheck = voiceRepeatCheck;
			this.voiceRepeatCheck.Enabled = false;
			this.voiceRepeatCheck.Value = 0;

			this.lengthOverflowCheck = lengthOverflowCheck;
			this.lengthOverflowCheck.Enabled = false;
			this.lengthOverflowCheck.Value = 0;

			this.notEmptyBlockOverflowLenghtCheck = notEmptyBlockOverflowLenghtCheck;
			this.notEmptyBlockOverflowLenghtCheck.Enabled = false;
			this.notEmptyBlockOverflowLenghtCheck.Value = 0;

			// Several spots in a block are disallowed by default, and the setting is enabled.
			severalSpotsInBlockState = new Setting<ConflictWorkType>(InvalidId, SeveralSpotsInBlockStateStr);
			severalSpotsInBlockState.Enabled = true;
			severalSpotsInBlockState.Value = ConflictWorkType.Disallow;

			phLabelsExists = new Setting<bool>(InvalidId, PhLabelsExistsStr);
			phLabelsExists.Enabled = false;
			phLabelsExists.Value = false;

			useStaticSpotsInBlockCheck = new Setting<bool>(InvalidId, UseStaticSpotsInBlockCheckStr);
			useStaticSpotsInBlockCheck.Enabled = true;
			useStaticSpotsInBlockCheck.Value = false;
			
			activityCategoryCheck = new Setting<bool>(InvalidId, ActivityCategoryCheckStr);
			activityCategoryCheck.Enabled = true;
			activityCategoryCheck.Value = false;

			// The value is empty here, but the static table has an entry for this name. After
			// Load, a currency setting with no stored value therefore shows the culture's currency
			// symbol.
			currencyName = new Setting<string>(InvalidId, CurrencyNameStr);
			currencyName.Enabled = true;
			currencyName.Value = string.Empty;

			mpNameTemplate = new Setting<string>(InvalidId, MpNameTemplateStr);
			mpNameTemplate.Enabled = true;
			// The template starts as the literal text "<USER_TEXT>". Load replaces it with
			// "<COUNTER>" when it converts the obsolete auto-generate flag.
			mpNameTemplate.Value = "<USER_TEXT>";

			// No Value is set for the three durations or for the bill delay. Their values come
			// from the static table, or from the database, during Load.
			defaultPhonogramDuration = new Setting<int>(InvalidId, DefaultPhonogramDurationStr);
			defaultPhonogramDuration.Enabled = true;

			defaultDirectInclusionDuration = new Setting<int>(InvalidId, DefaultDirectInclusionDurationStr);
			defaultDirectInclusionDuration.Enabled = true;

			defaultInnerPhonogramDuration = new Setting<int>(InvalidId, DefaultInnerPhonogramDurationStr);
			defaultInnerPhonogramDuration.Enabled = true;

			defaultPeridDelayForBill = new Setting<int>(InvalidId, DefaultPeridDelayForBillStr);
			defaultPeridDelayForBill.Enabled = true;

			lastClosedDay = new Setting<DateTime>(InvalidId, LastClosedDayStr);
			lastClosedDay.Enabled = true;
			// DateTime(0) is the earliest representable date, used here as the value before any
			// day is stored.
			lastClosedDay.Value = new DateTime(0);

			simplifiedMediaPlanStateCheck = new Setting<bool>(InvalidId, SimplifiedMediaPlanStateControlStr);
			simplifiedMediaPlanStateCheck.Enabled = true;
			// Starts true, unlike most of the other boolean checks here, which start false.
			simplifiedMediaPlanStateCheck.Value = true;

			disableEqualsMediaPlanNameCheck = new Setting<bool>(InvalidId, DisableEqualsMediaPlanNameCheckStr);
			disableEqualsMediaPlanNameCheck.Enabled = true;
			disableEqualsMediaPlanNameCheck.Value = false;

			// Each color setting is created enabled but with no Value. Its value comes from
			// ExternalSettings or, when the key is missing there, from the static table through
			// SettingGroup.Load. A color property whose name is not in this array throws
			// KeyNotFoundException from the group indexer.
			colorSettings = new SettingGroup<Color>(this);
			string[] colorNames = new string[] 
			{ 
				FullCellColorStr, 
				FullCellOutlineColorStr, 
				EmptyCellColorStr, 
				PartialCellColorStr, 
				DisabledCellColorStr, 
				ConflictColorStr, 
				ConflictVerticalSectionColorStr,
				ConflictVerticalSectionBackColorStr,
				CommaColorStr,
				ManagerVersionColorStr,
				TrafficManagerVersionColorStr,
				WeekendCellColorStr,
				ClosedDayColorStr,
				FirstInBlockCellColorStr,
				SecondInBlockCellColorStr,
				ThirdInBlockkCellColorStr,
				LastInBlockCellColorStr
				//Horizontal progress colors
				,HGFullCellColorStr,
				HGPartialCellColorStr,
				HGOverflowCellColorStr
			};
			foreach (var color in colorNames)
			{
				var tempColor = new Setting<Color>(InvalidId, color);
				tempColor.Enabled = true;
				colorSettings.Add(tempColor);
			}

			// MakeButtonSetting creates an enabled setting with no Value. The three mouse settings
			// are filled from ExternalSettings or the static table in the same way as the colors.
			mouseSettings = new SettingGroup<ImmutableList<MouseButtonInfo>>(this);
			mouseSettings.Add(MakeButtonSetting(NewSelectionButtonStr));
			mouseSettings.Add(MakeButtonSetting(AddSelectionButtonStr));
			mouseSettings.Add(MakeButtonSetting(BeginDragDropButtonStr));

			// The four click settings are filled like the mouse settings. Each has a static
			// default, so even an empty external store gives them values.
			clickSettings = new SettingGroup<ImmutableList<MouseClickInfo>>(this);
			clickSettings.Add(MakeClickSetting(ContextMenuClickStr));
			clickSettings.Add(MakeClickSetting(AddTrailerClickStr));
			clickSettings.Add(MakeClickSetting(SetPhonogramReleasedClickStr));
			clickSettings.Add(MakeClickSetting(SetPhonogramNotReleasedClickStr));

			// Ten style settings share this group. Every name a style property reads must be added
			// here, or the indexer throws.
			trailerStyleSettings = new SettingGroup<PlanningGridTrailerStyle>(this);
			Setting<PlanningGridTrailerStyle> defaultTrailerStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, DefaultTrailerStyleStr);
			defaultTrailerStyle.Enabled = true;
			trailerStyleSettings.Add(defaultTrailerStyle);

			Setting<PlanningGridTrailerStyle> releasedTrailerStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, ReleasedTrailerStyleStr);
			releasedTrailerStyle.Enabled = true;
			trailerStyleSettings.Add(releasedTrailerStyle);

			Setting<PlanningGridTrailerStyle> notReleasedTrailerStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, NotReleasedTrailerStyleStr);
			notReleasedTrailerStyle.Enabled = true;
			trailerStyleSettings.Add(notReleasedTrailerStyle);

			Setting<PlanningGridTrailerStyle> releasedBonusTrailerStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, BonusReleaseStyleStr);
			releasedBonusTrailerStyle.Enabled = true;
			trailerStyleSettings.Add(releasedBonusTrailerStyle);
			
			Setting<PlanningGridTrailerStyle> spotsOfMediaPlanInTimeStateStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, MediaPlanSpotsInTimeStateStr);
			spotsOfMediaPlanInTimeStateStyle.Enabled = true;
			trailerStyleSettings.Add(spotsOfMediaPlanInTimeStateStyle);

			Setting<PlanningGridTrailerStyle> approvedMpStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, ApprovedMpStyleStr);
			approvedMpStyle.Enabled = true;
			trailerStyleSettings.Add(approvedMpStyle);

			Setting<PlanningGridTrailerStyle> reservedMpStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, ReservedMpStyleStr);
			reservedMpStyle.Enabled = true;
			trailerStyleSettings.Add(reservedMpStyle);

			Setting<PlanningGridTrailerStyle> blockedMpStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, BlockedMpStyleStr);
			blockedMpStyle.Enabled = true;
			trailerStyleSettings.Add(blockedMpStyle);

			Setting<PlanningGridTrailerStyle> activeMpStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, OnAirMpStyleStr);
			activeMpStyle.Enabled = true;
			trailerStyleSettings.Add(activeMpStyle);

			Setting<PlanningGridTrailerStyle> mpReadOnlyStyle = new Setting<PlanningGridTrailerStyle>(InvalidId, MpReadOnlyStyleStr);
			mpReadOnlyStyle.Enabled = true;
			trailerStyleSettings.Add(mpReadOnlyStyle);

			// Both attribute lists start with no Value. The UserAttributeSettings getter may later
			// build the second one from the first.
			checkedAttributesConflictsSetting = new Setting<ImmutableList<int>>(InvalidId, CheckedAttributesConflictsStr);
			checkedAttributesConflictsSetting.Enabled = true;

			userAttributeSettings = new Setting<ImmutableList<UserAttributeSetting>>(InvalidId, UserAttributeSettingsStr);
			userAttributeSettings.Enabled = true;

			closedDayPossibleConflicts = new Setting<ImmutableList<ConflictValue>>(InvalidId, ClosedDayPossibleConflictsStr);
			closedDayPossibleConflicts.Enabled = true;

			// Eighteen conflicts, all added unchecked. This list seeds supportedConflicts and the
			// closed-day setting here, and the visible conflicts setting once the flags below have
			// been set.
			List<ConflictValue> closedDayConflictList = new List<ConflictValue>();
			closedDayConflictList.Add(new ConflictValue(Conflicts.ClosedDayExtensionError, false));
			closedDayConflictList.Add(new ConflictValue(Conflicts.ClosedDayControlError, false));
			closedDayConflictList.Add(new ConflictValue(Conflicts.ClosedDayContentError, false));
            closedDayConflictList.Add(new ConflictValue(Conflicts.ClosedDayDirectDuplicateExtensionError, false));
            closedDayConflictList.Add(new ConflictValue(Conflicts.PreviousPeriodDirectDurationError, false));
			closedDayConflictList.Add(new ConflictValue(Conflicts.PreviousPeriodOnclientDirectDurationError, false));
            closedDayConflictList.Add(new ConflictValue(Conflicts.ClosedDayInnerPhonogramDurationError, false));
            closedDayConflictList.Add(new ConflictValue(Conflicts.EditClosedDayBlockError, false));
            closedDayConflictList.Add(new ConflictValue(Conflicts.SpotHasNotBeenReleased, false));
            closedDayConflictList.Add(new ConflictValue(Conflicts.BillRestoreError, false));
            closedDayConflictList.Add(new ConflictValue(Conflicts.SpotHasBeenChanged, false));
            closedDayConflictList.Add(new ConflictValue(Conflicts.GlobalFialure, false));
			closedDayConflictList.Add(new ConflictValue(Conflicts.MorningPrimeExtensionConflict, false));
			closedDayConflictList.Add(new ConflictValue(Conflicts.EveningPrimeExtensionConflict, false));
			closedDayConflictList.Add(new ConflictValue(Conflicts.RegionExtensionConflict, false));
			closedDayConflictList.Add(new ConflictValue(Conflicts.BlockFullLengthOverage, false));
			closedDayConflictList.Add(new ConflictValue(Conflicts.BlockNonEmptyLengthOverage, false));
			closedDayConflictList.Add(new ConflictValue(Conflicts.WorkTimeExtensionConflict, false));

            // A separate List of the supported conflicts. Load uses it only to find conflicts
            // missing from a stored closed-day list.
            supportedConflicts = new List<ConflictValue>(closedDayConflictList);
			closedDayPossibleConflicts.Value = new ImmutableList<ConflictValue>(closedDayConflictList);

			logbookEnableCheck = new Setting<bool>(InvalidId, LogbookEnableStr);
			logbookEnableCheck.Enabled = true;
			logbookEnableCheck.Value = true;

			phonogramBroadcastNotEqualsToBlockBroadcast = new Setting<ConflictWorkType>(InvalidId, PhonogramBroadcastNotEqualsToBlockBroadcastStr);
			phonogramBroadcastNotEqualsToBlockBroadcast.Enabled = true;
			phonogramBroadcastNotEqualsToBlockBroadcast.Value = ConflictWorkType.Disallow;

			phWithBroadcastInBlockWithoutBroadcast = new Setting<ConflictWorkType>(InvalidId, PhWithBroadcastInBlockWithoutBroadcastStr);
			phWithBroadcastInBlockWithoutBroadcast.Enabled = true;
			phWithBroadcastInBlockWithoutBroadcast.Value = ConflictWorkType.Disallow;

			phWithoutBroadcastInBlockWithBroadcast = new Setting<ConflictWorkType>(InvalidId, PhWithoutBroadcastInBlockWithBroadcastStr);
			phWithoutBroadcastInBlockWithBroadcast.Enabled = true;
			phWithoutBroadcastInBlockWithBroadcast.Value = ConflictWorkType.Disallow;

			spotsWithSamePositions = new Setting<ConflictWorkType>(InvalidId, SpotsWithSamePositionsStr);
			spotsWithSamePositions.Enabled = true;
			spotsWithSamePositions.Value = ConflictWorkType.Disallow;

			logbookPath = new Setting<string>(InvalidId, LogbookPathStr);
			logbookPath.Enabled = true;
			// Defaults to an MP_LOGS folder directly under the application base directory, created
			// here if it does not exist. A path read later from ExternalSettings replaces the
			// value without creating the folder.
			logbookPath.Value = string.Format("{0}MP_LOGS", AppDomain.CurrentDomain.BaseDirectory);
			if (!Directory.Exists(logbookPath.Value))
				Directory.CreateDirectory(logbookPath.Value);

			logbookActions = new Setting<ImmutableList<LogbookAction>>(InvalidId, LogbookActionsStr);
			logbookActions.Enabled = true;
			var actionsList = new List<LogbookAction>();
			// Every Actions member starts enabled here. By contrast, Load adds disabled entries
			// for members missing from a stored list.
			foreach (Actions logAction in Enum.GetValues(typeof(Actions)))
				actionsList.Add(new LogbookAction(logAction, true));
	
			logbookActions.Value = new ImmutableList<LogbookAction>(actionsList);

			shortCuts = new SettingGroup<ImmutableList<MpShortcut>>(this);
			Setting<ImmutableList<MpShortcut>> shortCutsList = new Setting<ImmutableList<MpShortcut>>(InvalidId, ShortCutsStr);
			shortCutsList.Enabled = true;
			var sortcutActions = new List<MpShortcut>();
			// One default MpShortcut per ShortCutType member, all inside a single list setting of
			// the shortCuts group.
			foreach (ShortCutType shortcutAction in Enum.GetValues(typeof(ShortCutType)))
				sortcutActions.Add(new MpShortcut(shortcutAction));
			shortCutsList.Value = new ImmutableList<MpShortcut>(sortcutActions);
			shortCuts.Add(shortCutsList);

			alphaIdentifierCheck = new Setting<bool>(InvalidId, AlphaIdentifierStr);
			alphaIdentifierCheck.Enabled = true;
			alphaIdentifierCheck.Value = true;

			regionItems = new Setting<ImmutableList<RegionItem>>(InvalidId, RegionItemsStr);
			regionItems.Enabled = true;

			oneClientConflictCheck = new Setting<bool>(InvalidId, OneClientConflictCheckStr);
			oneClientConflictCheck.Enabled = true;
			oneClientConflictCheck.Value = false;

			// The horizontal grid scale defaults to 100 and the filling progress scale to 15. Both
			// values are read from and written to ExternalSettings only.
			horizontalGridScaleValue = new Setting<float>(InvalidId, HorizontalGridScaleIdentifierStr);
			horizontalGridScaleValue.Enabled = true;
			horizontalGridScaleValue.Value = 100.0f;

			fillingProgressScale = new Setting<float>(InvalidId, FillingProgressScaleStr);
			fillingProgressScale.Enabled = true;
			fillingProgressScale.Value = 15.0f;

			fillingProgressEnabled = new Setting<bool>(InvalidId, FillingProgressEnabledStr);
			fillingProgressEnabled.Enabled = true;
			fillingProgressEnabled.Value = false;

			mediaplanPeriodBySpotsPositions = new Setting<bool>(InvalidId, MediaplanPeriodBySpotsPositionsStr);
			mediaplanPeriodBySpotsPositions.Enabled = true;
			mediaplanPeriodBySpotsPositions.Value = true;

			mediaplanNameAutoGenerate = new Setting<bool>(InvalidId, MediaplanNameAutoGenerateStr);
			mediaplanNameAutoGenerate.Enabled = true;
			mediaplanNameAutoGenerate.Value = false;

			billNameAutoGenerate = new Setting<bool>(InvalidId, BillNameAutoGenerateStr);
			billNameAutoGenerate.Enabled = true;
			billNameAutoGenerate.Value = false;

			occupationTimeExtendedInfo = new Setting<bool>(InvalidId, OccupationTimeExtendedInfoStr);
			occupationTimeExtendedInfo.Enabled = true;
			occupationTimeExtendedInfo.Value = false;

			staticSpotsInBlock = new Setting<ImmutableList<StaticBlock>>(InvalidId, StaticSpotsInBlockStr);
			staticSpotsInBlock.Enabled = true;

			visibleConflicts = new Setting<ImmutableList<ConflictValue>>(InvalidId, VisibleConflictsStr);
			visibleConflicts.Enabled = true;

			// Three conflicts start unchecked and the other fifteen checked. The ForEach sets
			// Checked on the items of closedDayConflictList, which the closed-day setting was
			// already built from above.
			List<Conflicts> defaultUnchecked = new List<Conflicts> { 
				Conflicts.ClosedDayExtensionError,
				Conflicts.GlobalFialure, 
				Conflicts.MorningPrimeExtensionConflict 
			};
			closedDayConflictList.ForEach(confl => confl.Checked = !defaultUnchecked.Contains(confl.Conflict));

			#endregion

			#region Load visible settings
			// The visible conflicts list is built after the Checked flags are set, so it starts
			// with the three exceptions unchecked.
			visibleConflicts.Value = new ImmutableList<ConflictValue>(closedDayConflictList);
			
			advertisingGridColumn = new SettingGroup<ImmutableList<IAdvertisingGridColumn>>(this);
			Setting<ImmutableList<IAdvertisingGridColumn>> advertisingGridColumns = new Setting<ImmutableList<IAdvertisingGridColumn>>(InvalidId, AGColumnSettingsStr);
			advertisingGridColumns.Enabled = true;
			// Five horizontal and two vertical default columns. The flag is true for time, type
			// and duration, false for free time and broadcast, and true for both vertical columns.
			// Load appends any of these that a stored list lacks.
			advertisingGridColumns.Value = MakeGridColumnList( 
				new AdvertisingHorizontalGridColumn(HorizontalGridColumn.TimeColumn, true),
                new AdvertisingHorizontalGridColumn(HorizontalGridColumn.TypeColumn, true),
				new AdvertisingHorizontalGridColumn(HorizontalGridColumn.DurationColumn, true),
				new AdvertisingHorizontalGridColumn(HorizontalGridColumn.FreeTimeColumn, false),
				new AdvertisingHorizontalGridColumn(HorizontalGridColumn.BroadcastColumn, false),
				new AdvertisingVerticalGridColumn(VerticalGridColumn.FreeTimeColumn, true),
				new AdvertisingVerticalGridColumn(VerticalGridColumn.OccupationTimeColumn, true));

			advertisingGridColumn.Add(advertisingGridColumns);

			advertisingVerticalGridCellWidth = new Setting<int>(InvalidId, VGCellWidthStr);
			advertisingVerticalGridCellWidth.Enabled = true;
			// The default width is 200 and is stored only in ExternalSettings.
			advertisingVerticalGridCellWidth.Value = 200;

			commitedOperationGroup = new SettingGroup<ImmutableList<CommitedOperation>>(this);
			Setting<ImmutableList<CommitedOperation>> commitedOperations = new Setting<ImmutableList<CommitedOperation>>(InvalidId, CommitedOperationSettingsStr);
			commitedOperations.Enabled = true;
			// All four committed operations start with true. GetCommitedOperationByType looks them
			// up by their CommitedOperations value.
			commitedOperations.Value = MakeCommitedOperationList(
				new CommitedOperation(CommitedOperations.FirstOperation, true),
				new CommitedOperation(CommitedOperations.SecondOperation, true),
				new CommitedOperation(CommitedOperations.ThirdOperation, true),
				new CommitedOperation(CommitedOperations.FourthOperation, true));

			commitedOperationGroup.Add(commitedOperations);

			doubleClickActionList = new SettingGroup<ImmutableList<DoubleClickAction>>(this);
			Setting<ImmutableList<DoubleClickAction>> doubleClickActions = new Setting<ImmutableList<DoubleClickAction>>(InvalidId, DoubleClickActionsStr);
			doubleClickActions.Enabled = true;
			// Only AddSpotAction is passed true. The double-click actions travel only through
			// ExternalSettings.
			doubleClickActions.Value = MakeDoubleClickActionList(
				new DoubleClickAction(DoubleClickActions.SpotPlayAction, false),
				new DoubleClickAction(DoubleClickActions.SpotPropertyAction, false),
				new DoubleClickAction(DoubleClickActions.AddSpotAction, true),
				new DoubleClickAction(DoubleClickActions.OpenMediaplanAction, false));

			doubleClickActionList.Add(doubleClickActions);

			cascadeMediaplanSelection = new Setting<bool>(InvalidId, CascadeMediaplanSelectionStr);
			cascadeMediaplanSelection.Enabled = true;
			cascadeMediaplanSelection.Value = false;

			backgroundColorFromAttribute = new Setting<bool>(InvalidId, BackgroundColorFromAttributeStr);
			backgroundColorFromAttribute.Enabled = true;
			backgroundColorFromAttribute.Value = false;

			splitGridByHour = new Setting<bool>(InvalidId, SplitGridByHourStr);
			splitGridByHour.Enabled = true;
			splitGridByHour.Value = false;

			disallowAddSpotToOverflowBlock = new Setting<bool>(InvalidId, DisallowAddSpotToOverflowBlockStr);
			disallowAddSpotToOverflowBlock.Enabled = true;
			disallowAddSpotToOverflowBlock.Value = true;

			disallowChangeStateToReservedWithOverflowBlock = new Setting<bool>(InvalidId, DisallowChangeStateToReservedWithOverflowBlockStr);
			disallowChangeStateToReservedWithOverflowBlock.Enabled = true;
			disallowChangeStateToReservedWithOverflowBlock.Value = false;

			// Every status starts as false in the read-only map.
			var readOnlyStatuses = new Dictionary<MediaPlanStatus, bool>();
            foreach (MediaPlanStatus state in Enum.GetValues(typeof(MediaPlanStatus)))
                readOnlyStatuses[state] = false;  
                       
			mediaPlanReadOnlyStatuses = new Setting<Dictionary<MediaPlanStatus, bool>>(InvalidId, MediaPlanReadOnlyStatusesSettingStr);
			mediaPlanReadOnlyStatuses.Enabled = true;
			mediaPlanReadOnlyStatuses.Value = readOnlyStatuses;

			var balanceControlStatuses = new Dictionary<MediaPlanStatus, bool>();
			// Balance is calculated for every status except None. For example, a plan in the None
			// state maps to false and every other state maps to true.
			foreach (MediaPlanStatus state in Enum.GetValues(typeof(MediaPlanStatus)))
				balanceControlStatuses[state] = state != MediaPlanStatus.None;

			mediaPlanCalculateBalanceStatuses = new Setting<Dictionary<MediaPlanStatus, bool>>(InvalidId, MediaPlanCalculateBalanceStatusesStr);
			mediaPlanCalculateBalanceStatuses.Enabled = true;
			mediaPlanCalculateBalanceStatuses.Value = balanceControlStatuses;

			//report settings
			reportCatalog = new Setting<string>(InvalidId, ReportCatalogStr);
			reportCatalog.Enabled = true;
			// Defaults to a Reports folder under the application base directory, created here when
			// absent. A catalog loaded from ExternalSettings replaces it without creating the
			// folder.
			reportCatalog.Value = string.Format("{0}Reports", AppDomain.CurrentDomain.BaseDirectory);
			if (!Directory.Exists(reportCatalog.Value))
				Directory.CreateDirectory(reportCatalog.Value);

			autoOpenReport = new Setting<bool>(InvalidId, AutoOpenReportStr);
			autoOpenReport.Enabled = true;
			autoOpenReport.Value = true;

			reportSaveType = new Setting<ReportSaveType>(InvalidId, ReportSaveTypeStr);
			reportSaveType.Enabled = true;
			reportSaveType.Value = ReportSaveType.CreateNewReport;

			//VAT
			vatValue = new Setting<float>(InvalidId, MediaPlanVATValuesStr);
			// VAT starts switched off through Enabled, with 20 already set as the rate. VatCoeff
			// stays zero until Enabled becomes true.
			vatValue.Enabled = false;
			vatValue.Value = 20.0f;

			roundPrecission = new Setting<int>(InvalidId, MediaPlanRoundPrecissionStr);
			roundPrecission.Enabled = true;
			// The rounding precision defaults to 2 digits, and the rounding mode to
			// BankingPrecission.
			roundPrecission.Value = 2;

			precissionType = new Setting<PrecissionType>(InvalidId, MediaPlanPrecissionTypeStr);
			precissionType.Enabled = true;
			precissionType.Value = PrecissionType.BankingPrecission;
			#endregion
		}

		/// <summary>
		/// These helpers build enabled settings with no Value, or wrap a params array in an
		/// ImmutableList. The static ones are the ones the static constructor can call.
		/// </summary>
		private Setting<ImmutableList<MouseButtonInfo>> MakeButtonSetting(string name)
		{
			return new Setting<ImmutableList<MouseButtonInfo>>(InvalidId, name) { Enabled = true };
		}

		private static ImmutableList<MouseButtonInfo> MakeButtonsList(params MouseButtonInfo[] buttons)
		{
			return new ImmutableList<MouseButtonInfo>(buttons);
		}

		private static Setting<ImmutableList<MouseClickInfo>> MakeClickSetting(string name)
		{
			return new Setting<ImmutableList<MouseClickInfo>>(InvalidId, name) { Enabled = true };
		}

		private static ImmutableList<MouseClickInfo> MakeClicksList(params MouseClickInfo[] buttons)
		{
			return new ImmutableList<MouseClickInfo>(buttons);
		}

		private static ImmutableList<IAdvertisingGridColumn> MakeGridColumnList(params IAdvertisingGridColumn[] columns)
		{
			return new ImmutableList<IAdvertisingGridColumn>(columns);
		}

		private static ImmutableList<CommitedOperation> MakeCommitedOperationList(params CommitedOperation[] operations)
		{
			return new ImmutableList<CommitedOperation>(operations);
		}

		private static ImmutableList<DoubleClickAction> MakeDoubleClickActionList(params DoubleClickAction[] actions)
		{
			return new ImmutableList<DoubleClickAction>(actions);
		}

		/// <summary>
		/// Raised through OnChange when a setting subscribed in LoadSetting reports a change.
		/// Settings that only the constructor or SettingGroup's ExternalSettings load touched are
		/// not subscribed.
		/// </summary>
		public event EventHandler Changed;

		public bool ActivityCategoryCheck
		{
			get { return activityCategoryCheck.Value; }
			set { activityCategoryCheck.Value = value; }
		}

		public ConflictWorkType SeveralSpotsInBlock
		{
			get { return severalSpotsInBlockState.Value; }
			set { severalSpotsInBlockState.Value = value; }
		}

		public bool PhLabelsExists
		{
			get { return phLabelsExists.Value; }
			set { phLabelsExists.Value = value; }
		}

		public bool UseStaticSpotsInBlockCheck
		{
			get { return useStaticSpotsInBlockCheck.Value; }
			set { useStaticSpotsInBlockCheck.Value = value; }
		}

		public string CurrencyName
		{
			get { return currencyName.Value; }
			set { currencyName.Value = value; }
		}

		public string MpNameTemplate
		{
			get { return mpNameTemplate.Value; }
			set { mpNameTemplate.Value = value; }
		}

		public DateTime LastClosedDay
		{
			get { return lastClosedDay.Value; }
			set { lastClosedDay.Value = value; }
		}

		/// <summary>
		/// Returns the Setting object itself, so callers can change Enabled as well as Value. Save
		/// writes it back through this same property.
		/// </summary>
		public Setting<int> LengthOverflowCheck
		{
			get { return lengthOverflowCheck; }
		}

		public Setting<int> NotEmptyBlockOverflowLenghtCheck
		{
			get { return notEmptyBlockOverflowLenghtCheck; }
		}

		public Setting<int> MinNonRepeatableInterval
		{
			get { return minNonRepeatableInterval; }
		}

		public bool SimplifiedMediaPlanStateCheck
		{
			get { return simplifiedMediaPlanStateCheck.Value; }
			set { simplifiedMediaPlanStateCheck.Value = value; }
		}

		public bool DisallowAddSpotToOverflowBlock
		{
			get { return disallowAddSpotToOverflowBlock.Value; }
			set { disallowAddSpotToOverflowBlock.Value = value; }
		}

		public bool DisallowChangeStateToReservedWithOverflowBlock
		{
			get { return disallowChangeStateToReservedWithOverflowBlock.Value; }
			set { disallowChangeStateToReservedWithOverflowBlock.Value = value; }
		}
		
		public bool DisableEqualsMediaPlanNameCheck
		{
			get { return disableEqualsMediaPlanNameCheck.Value; }
			set { disableEqualsMediaPlanNameCheck.Value = value; }
		}

		public Dictionary<MediaPlanStatus, bool> MediaPlanReadOnlyStatuses
		{
			get { return mediaPlanReadOnlyStatuses.Value; }
			set { mediaPlanReadOnlyStatuses.Value = value; }
		}

		public Dictionary<MediaPlanStatus, bool> MediaPlanCalculateBalanceStatuses
		{
			get { return mediaPlanCalculateBalanceStatuses.Value; }
			set { mediaPlanCalculateBalanceStatuses.Value = value; }
		}

		public Setting<int> VoiceRepeatCheck
		{
			get { return voiceRepeatCheck; }
		}

		public bool LogbookEnableCheck
		{
			get { return logbookEnableCheck.Value; }
			set { logbookEnableCheck.Value = value; }
        }

		public ConflictWorkType PhonogramBroadcastNotEqualsToBlockBroadcast
		{
			get { return phonogramBroadcastNotEqualsToBlockBroadcast.Value; }
			set { phonogramBroadcastNotEqualsToBlockBroadcast.Value = value; }
		}

		public ConflictWorkType PhWithBroadcastInBlockWithoutBroadcast
		{
			get { return phWithBroadcastInBlockWithoutBroadcast.Value; }
			set { phWithBroadcastInBlockWithoutBroadcast.Value = value; }
		}

		public ConflictWorkType PhWithoutBroadcastInBlockWithBroadcast
		{
			get { return phWithoutBroadcastInBlockWithBroadcast.Value; }
			set { phWithoutBroadcastInBlockWithBroadcast.Value = value; }
		}

		public ConflictWorkType SpotsWithSamePositions
		{
			get { return spotsWithSamePositions.Value; }
			set { spotsWithSamePositions.Value = value; }
		}

		public string LogbookPath
		{
			get { return logbookPath.Value; }
			set { logbookPath.Value = value; }
		}
		
		public int DefaultPhonogramDuration
		{
			get { return defaultPhonogramDuration.Value; }
			set { defaultPhonogramDuration.Value = value; }
		}

		public int DefaultDirectInclusionDuration
		{
			get { return defaultDirectInclusionDuration.Value; }
			set { defaultDirectInclusionDuration.Value = value; }
		}

		public int DefaultInnerPhonogramDuration
		{
			get { return defaultInnerPhonogramDuration.Value; }
			set { defaultInnerPhonogramDuration.Value = value; }
		}

		public int DefaultPeridDelayForBill
		{
			get { return defaultPeridDelayForBill.Value; }
			set { defaultPeridDelayForBill.Value = value; }
		}

		public bool AlphaIdentifierCheck
		{
			get { return alphaIdentifierCheck.Value; }
			set { alphaIdentifierCheck.Value = value; }
		}

		public float HorizontalGridScaleValue
		{
			get { return horizontalGridScaleValue.Value; }
			set { horizontalGridScaleValue.Value = value; }
		}

		public float FillingProgressScale
		{
			get { return fillingProgressScale.Value; }
			set { fillingProgressScale.Value = value; }
		}

		public bool FillingProgressEnabled
		{
			get { return fillingProgressEnabled.Value; }
			set { fillingProgressEnabled.Value = value; }
		}

		public bool MediaplanPeriodBySpotsPositions
		{
			get { return mediaplanPeriodBySpotsPositions.Value; }
			set { mediaplanPeriodBySpotsPositions.Value = value; }
		}

		/// <summary>
		/// Still loaded from the database and saved, so that Load can turn a stored true into the
		/// counter template once. See the end of Load.
		/// </summary>
		[Obsolete]
		public bool MediaplanNameAutoGenerate
		{
			get { return mediaplanNameAutoGenerate.Value; }
			set { mediaplanNameAutoGenerate.Value = value; }
		}

		public bool BillNameAutoGenerate
		{
			get { return billNameAutoGenerate.Value; }
			set { billNameAutoGenerate.Value = value; }
		}

		public bool OccupationTimeExtendedInfo
		{
			get { return occupationTimeExtendedInfo.Value; }
			set { occupationTimeExtendedInfo.Value = value; }
		}

		public bool OneClientConflictCheck
		{
			get { return oneClientConflictCheck.Value; }
			set { oneClientConflictCheck.Value = value; }
		}

		public bool CascadeMediaplanSelection
		{
			get { return cascadeMediaplanSelection.Value; }
			set { cascadeMediaplanSelection.Value = value; }
		}

		public bool BackgroundColorFromAttribute
		{
			get { return backgroundColorFromAttribute.Value; }
			set { backgroundColorFromAttribute.Value = value; }
		}

		public bool SplitGridByHour
		{
			get { return splitGridByHour.Value; }
			set { splitGridByHour.Value = value; }
		}

		public string ReportCatalog
		{
			get { return reportCatalog.Value; }
			set { reportCatalog.Value = value; }
		}

		public bool AutoOpenReport
		{
			get { return autoOpenReport.Value; }
			set { autoOpenReport.Value = value; }
		}

		public ReportSaveType ReportSaveType
		{
			get { return reportSaveType.Value; }
			set { reportSaveType.Value = value; }
		}

		//VAT
		public bool VatEnabled
		{
			// Maps to the Enabled flag of vatValue, so the switch is persisted in the database
			// together with the rate.
			get { return vatValue.Enabled; }
			set { vatValue.Enabled = value; }
		}

		public float VatValue
		{
			get { return vatValue.Value; }
			set { vatValue.Value = value; }
		}

		public int RoundPrecission
		{
			get { return roundPrecission.Value; }
			set { roundPrecission.Value = value; }
		}

		public PrecissionType PrecissionType
		{
			get { return precissionType.Value; }
			set { precissionType.Value = value; }
		}

		/// <summary>
		/// Turns the percentage into a fraction. With VAT enabled and VatValue 20, the float
		/// product 0.2 converts to 0.2m; with VAT disabled the result is zero whatever the rate.
		/// </summary>
		public decimal VatCoeff
		{
			get
			{
				if (VatEnabled)
					return Convert.ToDecimal((VatValue*0.01f));
				return decimal.Zero;
			}

		}

		/// <summary>
		/// Reads the counter from the database on every call, through a temporary setting. The
		/// static table has no entry for this name, so when nothing is stored the temporary
		/// setting's initial Value is returned. LoadSetting also subscribes the temporary setting
		/// to Changed.
		/// </summary>
		public int GetMediaPlanNameTemplateCounter(MediaPlanDBAccessor dbAccessor)
		{
			Setting<int> mediaplanNameCounter = new Setting<int>(InvalidId, MediaPlanNameTemplateCounterStr);
			LoadSetting(ref mediaplanNameCounter, dbAccessor);
			return mediaplanNameCounter.Value;
		}

		/// <summary>
		/// Builds a fresh setting with InvalidId and the given value and passes it to
		/// UpdateSetting. No field of this instance is touched.
		/// </summary>
		public void SaveMediaPlanNameTemplateCounter(MediaPlanDBAccessor dbAccessor, int value)
		{
			Setting<int> mediaplanNameCounter = new Setting<int>(InvalidId, MediaPlanNameTemplateCounterStr);
			mediaplanNameCounter.Value = value;
			dbAccessor.UpdateSetting(mediaplanNameCounter);
		}

		#region Mediaplan color settings
		/// <summary>
		/// Every color property goes through the colorSettings indexer, so its name must be
		/// registered in the constructor's colorNames array.
		/// </summary>
		public Color FullCellColor
		{
			get { return colorSettings[FullCellColorStr].Value; }
			set { colorSettings[FullCellColorStr].Value = value; }
		}

		public Color FullCellOutlineColor
		{
			get { return colorSettings[FullCellOutlineColorStr].Value; }
			set { colorSettings[FullCellOutlineColorStr].Value = value; }
		}

		public Color EmptyCellColor
		{
			get { return colorSettings[EmptyCellColorStr].Value; }
			set { colorSettings[EmptyCellColorStr].Value = value; }
		}

		public Color PartialCellColor
		{
			get { return colorSettings[PartialCellColorStr].Value; }
			set { colorSettings[PartialCellColorStr].Value = value; }
		}

		public Color DisabledCellColor
		{
			get { return colorSettings[DisabledCellColorStr].Value; }
			set { colorSettings[DisabledCellColorStr].Value = value; }
		}

		public Color ConflictColor
		{
			get { return colorSettings[ConflictColorStr].Value; }
			set { colorSettings[ConflictColorStr].Value = value; }
		}

		public Color ConflictVerticalSectionColor
		{
			get { return colorSettings[ConflictVerticalSectionColorStr].Value; }
			set { colorSettings[ConflictVerticalSectionColorStr].Value = value; }
		}

		public Color ConflictVerticalSectionBackColor
		{
			get { return colorSettings[ConflictVerticalSectionBackColorStr].Value; }
			set { colorSettings[ConflictVerticalSectionBackColorStr].Value = value; }
		}

		public Color CommaColor
		{
			get { return colorSettings[CommaColorStr].Value; }
			set { colorSettings[CommaColorStr].Value = value; }
		}

		public Color ManagerVersionColor
		{
			get { return colorSettings[ManagerVersionColorStr].Value; }
			set { colorSettings[ManagerVersionColorStr].Value = value; }
		}

		public Color TrafficManagerVersionColor
		{
			get { return colorSettings[TrafficManagerVersionColorStr].Value; }
			set { colorSettings[TrafficManagerVersionColorStr].Value = value; }
		}

		public Color WeekendCellColor
		{
			get { return colorSettings[WeekendCellColorStr].Value; }
			set { colorSettings[WeekendCellColorStr].Value = value; }
		}

		public Color ClosedDayCellColor
		{
			get { return colorSettings[ClosedDayColorStr].Value; }
			set { colorSettings[ClosedDayColorStr].Value = value; }
		}

		#region HG colors
		/// <summary>
		/// The three HG colors behave like the other colors. They are stored in ExternalSettings
		/// and fall back to the static table when absent.
		/// </summary>
		public Color HGFullCellColor
		{
			get { return colorSettings[HGFullCellColorStr].Value; }
			set { colorSettings[HGFullCellColorStr].Value = value; }
		}

		public Color HGPartialCellColor
		{
			get { return colorSettings[HGPartialCellColorStr].Value; }
			set { colorSettings[HGPartialCellColorStr].Value = value; }
		}

		public Color HGOverflowCellColor
		{
			get { return colorSettings[HGOverflowCellColorStr].Value; }
			set { colorSettings[HGOverflowCellColorStr].Value = value; }
		}
		#endregion

		public Color FirstInBlockCellColor
		{
			get { return colorSettings[FirstInBlockCellColorStr].Value; }
			set { colorSettings[FirstInBlockCellColorStr].Value = value; }
		}

		public Color SecondInBlockCellColor
		{
			get { return colorSettings[SecondInBlockCellColorStr].Value; }
			set { colorSettings[SecondInBlockCellColorStr].Value = value; }
		}

		public Color ThirdInBlockkCellColor
		{
			get { return colorSettings[ThirdInBlockkCellColorStr].Value; }
			set { colorSettings[ThirdInBlockkCellColorStr].Value = value; }
		}

		public Color LastInBlockCellColor
		{
			get { return colorSettings[LastInBlockCellColorStr].Value; }
			set { colorSettings[LastInBlockCellColorStr].Value = value; }
		}

		/// <summary>
		/// The five state styles read and write the live settings in trailerStyleSettings. Their
		/// Default* counterparts further down read the static table.
		/// </summary>
		public PlanningGridTrailerStyle ApprovedMpStyle
		{
			get { return trailerStyleSettings[ApprovedMpStyleStr].Value; }
			set { trailerStyleSettings[ApprovedMpStyleStr].Value = value; }
		}

		public PlanningGridTrailerStyle ReservedMpStyle
		{
			get { return trailerStyleSettings[ReservedMpStyleStr].Value; }
			set { trailerStyleSettings[ReservedMpStyleStr].Value = value; }
		}

		public PlanningGridTrailerStyle BlockedMpStyle
		{
			get { return trailerStyleSettings[BlockedMpStyleStr].Value; }
			set { trailerStyleSettings[BlockedMpStyleStr].Value = value; }
		}

		public PlanningGridTrailerStyle OnAirMpStyle
		{
			get { return trailerStyleSettings[OnAirMpStyleStr].Value; }
			set { trailerStyleSettings[OnAirMpStyleStr].Value = value; }
		}

		public PlanningGridTrailerStyle MpReadOnlyStyle
		{
			get { return trailerStyleSettings[MpReadOnlyStyleStr].Value; }
			set { trailerStyleSettings[MpReadOnlyStyleStr].Value = value; }
		}
		#endregion

		#region default mediaplan color settings
		/// <summary>
		/// Each Default* property reads the static table and casts the entry to the property type.
		/// A name without an entry throws KeyNotFoundException.
		/// </summary>
		public Color DefaultFullCellColor
		{
			get { return (Color)defaultSettingsValues[FullCellColorStr]; }
		}
		public Color DefaultFullCellOutlineColor
		{
			get { return (Color)defaultSettingsValues[FullCellOutlineColorStr]; }
		}

		public Color DefaultPartialCellColor
		{
			get { return (Color)defaultSettingsValues[PartialCellColorStr]; }
		}

		public Color DefaultEmptyCellColor
		{
			get { return (Color)defaultSettingsValues[EmptyCellColorStr]; }
		}

		public Color DefaultDisabledCellColor
		{
			get { return (Color)defaultSettingsValues[DisabledCellColorStr]; }
		}

		public Color DefaultConflictColor
		{
			get { return (Color)defaultSettingsValues[ConflictColorStr]; }
		}

		public Color DefaultConflictVerticalSelectionColor
		{
			get { return (Color)defaultSettingsValues[ConflictVerticalSectionColorStr]; }
		}

		public Color DefaultConflictVerticalSelectionBackColor
		{
			get { return (Color)defaultSettingsValues[ConflictVerticalSectionBackColorStr]; }
		}

		public Color DefaultCommaColor
		{
			get { return (Color)defaultSettingsValues[CommaColorStr]; }
		}

		public Color DefaultManagerVersionColor
		{
			get { return (Color)defaultSettingsValues[ManagerVersionColorStr]; }
		}

		public Color DefaultTrafficManagerVersionColor
		{
			get { return (Color)defaultSettingsValues[TrafficManagerVersionColorStr]; }
		}

		public Color DefaultWeekendCellColor
		{
			get { return (Color)defaultSettingsValues[WeekendCellColorStr]; }
		}

		public Color DefaultClosedDayCellColor
		{
			get { return (Color)defaultSettingsValues[ClosedDayColorStr]; }
		}

		#region HG colors
		public Color DefaultHGFullCellColor
		{
			get { return (Color)defaultSettingsValues[HGFullCellColorStr]; }
		}

		public Color DefaultHGPartialCellColor
		{
			get { return (Color)defaultSettingsValues[HGPartialCellColorStr]; }
		}

		public Color DefaultHGOverflowCellColor
		{
			get { return (Color)defaultSettingsValues[HGOverflowCellColorStr]; }
		}
		#endregion

		public Color DefaultFirstInBlockCellColor
		{
			get { return (Color)defaultSettingsValues[FirstInBlockCellColorStr]; }
		}

		public Color DefaultSecondInBlockCellColor
		{
			get { return (Color)defaultSettingsValues[SecondInBlockCellColorStr]; }
		}

		public Color DefaultThirdInBlockkCellColor
		{
			get { return (Color)defaultSettingsValues[ThirdInBlockkCellColorStr]; }
		}

		public Color DefaultLastInBlockCellColor
		{
			get { return (Color)defaultSettingsValues[LastInBlockCellColorStr]; }
		}

		/// <summary>
		/// Unlike the other Default* members, this property reads and writes the live setting in
		/// trailerStyleSettings, not the static table.
		/// </summary>
		public PlanningGridTrailerStyle DefaultTrailerStyle
		{
			get { return trailerStyleSettings[DefaultTrailerStyleStr].Value; }
			set { trailerStyleSettings[DefaultTrailerStyleStr].Value = value; }
		}
		public PlanningGridTrailerStyle ReleasedTrailerStyle
		{
			get { return trailerStyleSettings[ReleasedTrailerStyleStr].Value; }
			set { trailerStyleSettings[ReleasedTrailerStyleStr].Value = value; }
		}
		/// <summary>
		/// Returns the static default, not the current setting. This makes it usable for resetting
		/// ReleasedTrailerStyle.
		/// </summary>
		public PlanningGridTrailerStyle DefaultReleasedTrailerStyle
		{
			get { return (PlanningGridTrailerStyle)defaultSettingsValues[ReleasedTrailerStyleStr]; }
		}
		public PlanningGridTrailerStyle NotReleasedTrailerStyle
		{
			get { return trailerStyleSettings[NotReleasedTrailerStyleStr].Value; }
			set { trailerStyleSettings[NotReleasedTrailerStyleStr].Value = value; }
		}
		public PlanningGridTrailerStyle DefaultNotReleasedTrailerStyle
		{
			get { return (PlanningGridTrailerStyle)defaultSettingsValues[NotReleasedTrailerStyleStr]; }
		}
		public PlanningGridTrailerStyle BonusReleaseStyle
		{
			get { return trailerStyleSettings[BonusReleaseStyleStr].Value; }
			set { trailerStyleSettings[BonusReleaseStyleStr].Value = value; }
		}
		public PlanningGridTrailerStyle MediaPlanSpotsInTimeStateStyle
		{
			get { return trailerStyleSettings[MediaPlanSpotsInTimeStateStr].Value; }
			set { trailerStyleSettings[MediaPlanSpotsInTimeStateStr].Value = value; }
		}
		public PlanningGridTrailerStyle DefaultBonusReleaseStyle
		{
			get { return (PlanningGridTrailerStyle)defaultSettingsValues[BonusReleaseStyleStr]; }
		}

		public PlanningGridTrailerStyle DefaultMediaPlanSpotsInTimeStateStyle
		{
			get { return (PlanningGridTrailerStyle)defaultSettingsValues[MediaPlanSpotsInTimeStateStr]; }
		}

		public PlanningGridTrailerStyle DefaultApprovedMpStyle
		{
			get { return (PlanningGridTrailerStyle)defaultSettingsValues[ApprovedMpStyleStr]; }
		}

		public PlanningGridTrailerStyle DefaultReservedMpStyle
		{
			get { return (PlanningGridTrailerStyle)defaultSettingsValues[ReservedMpStyleStr]; }
		}

		public PlanningGridTrailerStyle DefaultBlockedMpStyle
		{
			get { return (PlanningGridTrailerStyle)defaultSettingsValues[BlockedMpStyleStr]; }
		}

		public PlanningGridTrailerStyle DefaultOnAirMpStyle
		{
			get { return (PlanningGridTrailerStyle)defaultSettingsValues[OnAirMpStyleStr]; }
		}

		public PlanningGridTrailerStyle DefaultMpReadOnlyStyle
		{
			get { return (PlanningGridTrailerStyle)defaultSettingsValues[MpReadOnlyStyleStr]; }
		}
		#endregion

		#region Mediaplan mouse settings
		/// <summary>
		/// The mouse properties go through the mouseSettings indexer. Values are stored externally
		/// and otherwise come from the static defaults.
		/// </summary>
		public ImmutableList<MouseButtonInfo> AddSelectionButtons
		{
			get { return mouseSettings[AddSelectionButtonStr].Value; }
			set { mouseSettings[AddSelectionButtonStr].Value = value; }
		}

		public ImmutableList<MouseButtonInfo> NewSelectionButtons
		{
			get { return mouseSettings[NewSelectionButtonStr].Value; }
			set { mouseSettings[NewSelectionButtonStr].Value = value; }
		}

		public ImmutableList<MouseButtonInfo> BeginDragDropButtons
		{
			get { return mouseSettings[BeginDragDropButtonStr].Value; }
			set { mouseSettings[BeginDragDropButtonStr].Value = value; }
		}
		#endregion

		#region Trailer operations click info
		/// <summary>
		/// The click properties go through the clickSettings indexer. The two Default* members
		/// below read the static table instead.
		/// </summary>
		public ImmutableList<MouseClickInfo> ContextMenuButtons
		{
			get { return clickSettings[ContextMenuClickStr].Value; }
			set { clickSettings[ContextMenuClickStr].Value = value; }
		}

		public ImmutableList<MouseClickInfo> AddTrailerButtons
		{
			get { return clickSettings[AddTrailerClickStr].Value; }
			set { clickSettings[AddTrailerClickStr].Value = value; }
		}

		public ImmutableList<MouseClickInfo> SetPhonogramReleasedClick
		{
			get { return clickSettings[SetPhonogramReleasedClickStr].Value; }
			set { clickSettings[SetPhonogramReleasedClickStr].Value = value; }
		}

		public ImmutableList<MouseClickInfo> DefaultSetPhonogramReleasedClick
		{
			get { return (ImmutableList<MouseClickInfo>)defaultSettingsValues[SetPhonogramReleasedClickStr]; }
		}

		public ImmutableList<MouseClickInfo> SetPhonogramNotReleasedClick
		{
			get { return clickSettings[SetPhonogramNotReleasedClickStr].Value; }
			set { clickSettings[SetPhonogramNotReleasedClickStr].Value = value; }
		}

		public ImmutableList<MouseClickInfo> DefaultSetPhonogramNotReleasedClick
		{
			get { return (ImmutableList<MouseClickInfo>)defaultSettingsValues[SetPhonogramNotReleasedClickStr]; }
		}

		#endregion

		/// <summary>
		/// Scans the current column list for the first horizontal column of the given type. When
		/// none matches, it returns a new default-constructed column that is not added to the list,
		/// so changes made to that column are not kept.
		/// </summary>
		public IAdvertisingGridColumn GetHorizontalGridColumnByType(HorizontalGridColumn gridType)
		{
			foreach (IAdvertisingGridColumn column in AdvertisingGridColumnSettings)
			{
				if (column is AdvertisingHorizontalGridColumn)
				{
					AdvertisingHorizontalGridColumn horizontalColumn = (AdvertisingHorizontalGridColumn)column;
                    if (horizontalColumn.GridColumnType == gridType) return column;
				}
			}
            //        Not found - not set                
            return new AdvertisingHorizontalGridColumn();
		}

		/// <summary>
		/// Same lookup as the horizontal version, restricted to AdvertisingVerticalGridColumn
		/// items. With no match it returns a new column that is not in the list.
		/// </summary>
		public IAdvertisingGridColumn GetVerticalGridColumnByType(VerticalGridColumn gridType)
		{
			foreach (IAdvertisingGridColumn column in AdvertisingGridColumnSettings)
			{
				if (column is AdvertisingVerticalGridColumn)
				{
					AdvertisingVerticalGridColumn verticalColumn = (AdvertisingVerticalGridColumn)column;
                    if (verticalColumn.GridColumnType == gridType) return column;
				}
			}
            //        Not found - not set                
            return new AdvertisingVerticalGridColumn();
		}

		public ImmutableList<IAdvertisingGridColumn> AdvertisingGridColumnSettings
		{
			get { return advertisingGridColumn[AGColumnSettingsStr].Value; }
			set
			{
                // A null assignment is ignored, so the list can be replaced but not set to null.
                // The other list properties below follow the same rule.
                if (value == null)
                    return;
				advertisingGridColumn[AGColumnSettingsStr].Value = value;
			}
		}

		public int AdvertisingVerticalGridCellWidth
		{
			get { return advertisingVerticalGridCellWidth.Value; }
			set { advertisingVerticalGridCellWidth.Value = value; }
		}

		public ImmutableList<DoubleClickAction> DoubleClickActionSettings
		{
			get { return doubleClickActionList[DoubleClickActionsStr].Value; }
			set
			{
                if (value == null)
                    return;
				doubleClickActionList[DoubleClickActionsStr].Value = value;
			}
		}

		/// <summary>
		/// Returns the first action in list order that has UseAction set, or NoneAction when none
		/// has it.
		/// </summary>
		public DoubleClickActions GetActiveDoubleClickAction()
		{
			foreach (DoubleClickAction action in DoubleClickActionSettings)
			{
				if (action.UseAction)
					return action.Action;
			}
			return DoubleClickActions.NoneAction;
		}

		/// <summary>
		/// Clears UseAction on every other action and sets it on the matching one, changing the
		/// list's items in place rather than assigning a new list. If the action is not in the
		/// list, every flag ends up false, and GetActiveDoubleClickAction then returns NoneAction.
		/// </summary>
		public void SetActiveDoubleClickAction(DoubleClickActions activeAction)
		{
			foreach (DoubleClickAction action in DoubleClickActionSettings)
			{
				if (action.Action != activeAction && action.UseAction)
					action.UseAction = false;
				if (action.Action == activeAction)
					action.UseAction = true;
			}
		}

		public ImmutableList<CommitedOperation> CommitedOperationGroup
		{
			get { return commitedOperationGroup[CommitedOperationSettingsStr].Value; }
			set
			{
				if (value == null)
					return;
				commitedOperationGroup[CommitedOperationSettingsStr].Value = value;
			}
		}

		/// <summary>
		/// Returns the first operation with the given CommitedOperations value, or null when the
		/// list has none, so callers must check for null.
		/// </summary>
		public CommitedOperation GetCommitedOperationByType(CommitedOperations currentOperation)
		{
			foreach (CommitedOperation operation in CommitedOperationGroup)
			{
				if (operation.CommitedOperations == currentOperation)
					return operation;
			}
			return null;
		}

		public ImmutableList<UserAttributeSetting> UserAttributeSettings
		{
			get 
			{
				// When no user attribute settings are stored but the id list is, each id becomes a
				// setting that checks conflicts and does not disallow them. For example, ids 5 and
				// 9 give two entries. The result is stored in the setting, so the next Save writes
				// it to the database.
				if (null == userAttributeSettings.Value && null != checkedAttributesConflictsSetting.Value)
				{
					List<UserAttributeSetting> temp = new List<UserAttributeSetting>();
					foreach (int i in checkedAttributesConflictsSetting.Value)
					{
						UserAttributeSetting setting = new UserAttributeSetting()
						{
							AttributeId = i,
							CheckConflicts = true,
							DisallowConflicts = false
							
						};
						temp.Add(setting);
					}
					userAttributeSettings.Value = new ImmutableList<UserAttributeSetting>(temp);
				}

				return userAttributeSettings.Value; 
			}
			// Unlike the list setters that follow, this setter accepts null. A later read may then
			// rebuild the list from the stored ids.
			set	{ userAttributeSettings.Value = value; }
		}


		public ImmutableList<ConflictValue> ClosedDayPossibleConflicts
		{
			get { return closedDayPossibleConflicts.Value; }
			set
			{
				// Ignores null, so the closed-day list is never cleared. Load relies on this list
				// having a value when it merges in the supported conflicts.
				if (value == null)
					return;
				closedDayPossibleConflicts.Value = value;
			}
		}

		public ImmutableList<ConflictValue> VisibleConflicts
	    {
		    get { return visibleConflicts.Value; }
		    set
		    {
		        if (value == null)
		            return;
		        visibleConflicts.Value = value;
		    }
		}

		public ImmutableList<LogbookAction> LogbookActions
		{
			get { return logbookActions.Value; }
			set
			{
				if (value == null)
					return;
				logbookActions.Value = value;
			}
		}

		public ImmutableList<StaticBlock> StaticSpotsInBlock
		{
			get { return staticSpotsInBlock.Value; }
			set
			{
				if (value == null)
					return;
				staticSpotsInBlock.Value = value;
			}
		}

		public ImmutableList<MpShortcut> ShortCuts
		{
			get { return shortCuts[ShortCutsStr].Value; }
			set
			{
				if (value == null)
					return;
				shortCuts[ShortCutsStr].Value = value;
			}
		}

		public ImmutableList<RegionItem> RegionItems
		{
			get { return regionItems.Value; }
			set
			{
				if (value == null)
					return;
				regionItems.Value = value;
			}
		}

	    /// <summary>
	    /// Builds a default instance and overlays the database settings one by one through
	    /// LoadSetting. When settingsNode is given, it also reads the ExternalSettings values and
	    /// groups. It then adds enum members and supported conflicts missing from the stored lists,
	    /// and finally converts the obsolete auto-generate flag into the counter template. A null
	    /// settingsNode skips only the external part; the later merges still run.
	    /// </summary>
	    public static MediaPlannerComponentSettings Load(MediaPlanDBAccessor dbAccessor, ExternalSettings settingsNode)
		{
			MediaPlannerComponentSettings result = new MediaPlannerComponentSettings();
			// The fields are passed by ref because LoadSetting may replace them with the
			// database's objects. Each call touches a single setting, so their order does not
			// change the result.
			result.LoadSetting(ref result.minNonRepeatableInterval, dbAccessor);
			result.LoadSetting(ref result.voiceRepeatCheck, dbAccessor);
			result.LoadSetting(ref result.lengthOverflowCheck, dbAccessor);
			result.LoadSetting(ref result.notEmptyBlockOverflowLenghtCheck, dbAccessor);
			result.LoadSetting(ref result.currencyName, dbAccessor);
			result.LoadSetting(ref result.mpNameTemplate, dbAccessor);
			result.LoadSetting(ref result.severalSpotsInBlockState, dbAccessor);
			result.LoadSetting(ref result.phLabelsExists, dbAccessor);
			result.LoadSetting(ref result.useStaticSpotsInBlockCheck, dbAccessor);
			result.LoadSetting(ref result.activityCategoryCheck, dbAccessor);
			result.LoadSetting(ref result.simplifiedMediaPlanStateCheck, dbAccessor);
			result.LoadSetting(ref result.disableEqualsMediaPlanNameCheck, dbAccessor);
			result.LoadSetting(ref result.lastClosedDay, dbAccessor);
			result.LoadSetting(ref result.defaultPhonogramDuration, dbAccessor);
			result.LoadSetting(ref result.defaultDirectInclusionDuration, dbAccessor);
			result.LoadSetting(ref result.defaultInnerPhonogramDuration, dbAccessor);
			result.LoadSetting(ref result.defaultPeridDelayForBill, dbAccessor);
			result.LoadSetting(ref result.userAttributeSettings, dbAccessor);
			// Loaded after userAttributeSettings but consulted only later, lazily, by the
			// UserAttributeSettings getter.
			result.LoadSetting(ref result.checkedAttributesConflictsSetting, dbAccessor);
			result.LoadSetting(ref result.closedDayPossibleConflicts, dbAccessor);
			result.LoadSetting(ref result.logbookEnableCheck, dbAccessor);
			result.LoadSetting(ref result.phonogramBroadcastNotEqualsToBlockBroadcast, dbAccessor);
			result.LoadSetting(ref result.phWithBroadcastInBlockWithoutBroadcast, dbAccessor);
			result.LoadSetting(ref result.phWithoutBroadcastInBlockWithBroadcast, dbAccessor);
			result.LoadSetting(ref result.spotsWithSamePositions, dbAccessor);
			result.LoadSetting(ref result.logbookActions, dbAccessor);
			result.LoadSetting(ref result.regionItems, dbAccessor);
			result.LoadSetting(ref result.oneClientConflictCheck, dbAccessor);
			result.LoadSetting(ref result.staticSpotsInBlock, dbAccessor);
			result.LoadSetting(ref result.visibleConflicts, dbAccessor);
			result.LoadSetting(ref result.disallowAddSpotToOverflowBlock, dbAccessor);
			result.LoadSetting(ref result.disallowChangeStateToReservedWithOverflowBlock, dbAccessor);
			result.LoadSetting(ref result.mediaPlanReadOnlyStatuses, dbAccessor);
			result.LoadSetting(ref result.mediaplanNameAutoGenerate, dbAccessor);
			result.LoadSetting(ref result.billNameAutoGenerate, dbAccessor);
			result.LoadSetting(ref result.occupationTimeExtendedInfo, dbAccessor);
			result.LoadSetting(ref result.mediaPlanCalculateBalanceStatuses, dbAccessor);
			result.LoadSetting(ref result.vatValue, dbAccessor);
			result.LoadSetting(ref result.mediaplanPeriodBySpotsPositions, dbAccessor);
			result.LoadSetting(ref result.roundPrecission, dbAccessor);
			result.LoadSetting(ref result.precissionType, dbAccessor);


			// Everything in this block comes from ExternalSettings. A key that returns null keeps
			// the value the constructor set.
			if (settingsNode != null)
			{
				object propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, LogbookPathStr));
				if (propValue != null)
					result.logbookPath.Value = Convert.ToString(propValue);
				
				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, MediaPlanDefaultPeriodViewStr));
				if (propValue != null)
					result.defaultPeriodView = Convert.ToInt32(propValue);
				// A stored 0 is turned into 1, the same value the field starts with.
				if (result.defaultPeriodView == 0) 
					result.defaultPeriodView = 1;
				
				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, AlphaIdentifierStr));
				if (propValue != null)
					result.AlphaIdentifierCheck = Convert.ToBoolean(propValue);

                propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, HorizontalGridScaleIdentifierStr));
				if (propValue != null)
					result.HorizontalGridScaleValue = Convert.ToSingle(propValue);

				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, FillingProgressScaleStr));
				if (propValue != null)
					result.FillingProgressScale = Convert.ToSingle(propValue);

				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, FillingProgressEnabledStr));
				if (propValue != null)
					result.FillingProgressEnabled = Convert.ToBoolean(propValue);

				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, VGCellWidthStr));
				if (propValue != null)
					result.AdvertisingVerticalGridCellWidth = Convert.ToInt32(propValue);

				// Each group reads its serialized values. Absent keys fall back to the static
				// table, and none of these settings are subscribed to Changed.
				result.colorSettings.Load(settingsNode);
				result.mouseSettings.Load(settingsNode);
				result.clickSettings.Load(settingsNode);
				result.trailerStyleSettings.Load(settingsNode);
				result.shortCuts.Load(settingsNode);

				// A snapshot of the constructor's default columns, taken before the stored list
				// overwrites them.
				List<IAdvertisingGridColumn> tempList = new List<IAdvertisingGridColumn>(result.AdvertisingGridColumnSettings);

                result.advertisingGridColumn.Load(settingsNode);

                List<IAdvertisingGridColumn> currentList = new List<IAdvertisingGridColumn>(result.AdvertisingGridColumnSettings);
                
				if (tempList != null)
				{
                    // Appends each default column whose GridColumnTypeInt is missing from the
                    // stored list; stored columns keep their order and flags. For example, a
                    // stored list without the broadcast column gets the default broadcast column,
                    // flag false, at the end.
                    foreach (var column in tempList)
                    {
                        if (!currentList.Exists(x => x.GridColumnTypeInt == column.GridColumnTypeInt))
                        {
                            currentList.Add(column);
                        }
                    }
				}

				// Assigned through the property. Its null check never fires here, because a new
				// list is always built.
				result.AdvertisingGridColumnSettings = new ImmutableList<IAdvertisingGridColumn>(currentList);

				result.commitedOperationGroup.Load(settingsNode);
				result.doubleClickActionList.Load(settingsNode);


				// Appends a default MpShortcut for each ShortCutType the stored list lacks. The
				// ShortcutByType method of a fresh shortcut of that type serves as the Find
				// predicate.
				List<MpShortcut> currentShortcutList = new List<MpShortcut>(result.shortCuts[ShortCutsStr].Value.ToArray());
				foreach (ShortCutType shortcutType in Enum.GetValues(typeof(ShortCutType)))
					if (currentShortcutList.Find(new MpShortcut(shortcutType).ShortcutByType) == null)
						currentShortcutList.Add(new MpShortcut(shortcutType));

				result.shortCuts[ShortCutsStr].Value = new ImmutableList<MpShortcut>(currentShortcutList);

				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, CascadeMediaplanSelectionStr));
				if (propValue != null)
					result.CascadeMediaplanSelection = Convert.ToBoolean(propValue);
				
				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, BackgroundColorFromAttributeStr));
				if (propValue != null)
					result.BackgroundColorFromAttribute = Convert.ToBoolean(propValue);

				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, SplitGridByHourStr));
				if (propValue != null)
					result.SplitGridByHour = Convert.ToBoolean(propValue);

				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, ReportCatalogStr));
				if (propValue != null)
					result.ReportCatalog = Convert.ToString(propValue);

				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, AutoOpenReportStr));
				if (propValue != null)
					result.AutoOpenReport = Convert.ToBoolean(propValue);

				propValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, ReportSaveTypeStr));
				// Read as an integer and cast back, matching how Save writes this value with
				// Convert.ToInt32.
				if (propValue != null)
					result.ReportSaveType = (ReportSaveType)Convert.ToInt32(propValue);
			}

			// Runs with or without settingsNode. Every Actions member missing from the stored list
			// is appended disabled, unlike the enabled entries the constructor creates.
			List<LogbookAction> actionsList = new List<LogbookAction>(result.logbookActions.Value.ToArray());
			foreach (Actions action in Enum.GetValues(typeof(Actions)))
			{
				if (actionsList.Exists(delegate(LogbookAction compareAction) { return compareAction.Action == action; }) == false)
					actionsList.Add(new LogbookAction(action, false));
			}
			result.logbookActions.Value = new ImmutableList<LogbookAction>(actionsList);

			// A static-spots setting that is still without a value at this point is given an empty
			// list. Code that reads StaticSpotsInBlock after Load can then iterate it without a
			// null check.
			if (result.staticSpotsInBlock.Value == null)
				result.staticSpotsInBlock.Value = new ImmutableList<StaticBlock>(new List<StaticBlock>());

			if (result.closedDayPossibleConflicts != null)
			{
				// Appends, unchecked, each supported conflict that the stored closed-day list
				// lacks, and keeps stored entries with their flags. For example, a stored list
				// without WorkTimeExtensionConflict gets it appended with Checked false.
				List<ConflictValue> closedDayList = new List<ConflictValue>(result.closedDayPossibleConflicts.Value.ToArray());
				foreach (ConflictValue conflictItem in result.supportedConflicts)
				{
				    if (!closedDayList.Exists(delegate(ConflictValue conflictValue) { return conflictValue.Conflict == conflictItem.Conflict; }))
				    {
				        closedDayList.Add(new ConflictValue(conflictItem.Conflict, false));
				    }
				}
				result.closedDayPossibleConflicts.Value = new ImmutableList<ConflictValue>(closedDayList);
			}

			// One-time conversion of the obsolete flag. The next name from the database, minus
			// one, becomes the stored counter, the template becomes "<COUNTER>", and the flag is
			// cleared in memory. The cleared flag reaches the database only when Save runs.
			if (result.MediaplanNameAutoGenerate)
			{
				int cnt;
				if (!int.TryParse(dbAccessor.GetNextMediaplanName(), out cnt))
					cnt = 0;
				// Worked values: a returned "15" stores 14. A returned "0", or text that does not
				// parse and so becomes 0, drops to -1 and is clamped back to 0.
				--cnt;
				if (cnt < 0)
					cnt = 0;
				result.SaveMediaPlanNameTemplateCounter(dbAccessor, cnt);
				result.MpNameTemplate = "<COUNTER>";
				result.MediaplanNameAutoGenerate = false;
			}

			return result;
		}

		/// <summary>
		/// Writes the database settings first and then, when settingsNode is given, the external
		/// values and groups. Booleans go to ExternalSettings as 0 or 1 through Convert.ToInt32,
		/// except FillingProgressEnabled, which is passed as the bool. Enums are written as their
		/// integer values. checkedAttributesConflictsSetting is not written.
		/// </summary>
		public void Save(MediaPlanDBAccessor dbAccessor, ExternalSettings settingsNode)
		{
			// The four check settings are saved through their properties, which return the same
			// Setting objects the fields hold.
			dbAccessor.UpdateSetting(MinNonRepeatableInterval);
			dbAccessor.UpdateSetting(VoiceRepeatCheck);
			dbAccessor.UpdateSetting(LengthOverflowCheck);
			dbAccessor.UpdateSetting(NotEmptyBlockOverflowLenghtCheck);
			dbAccessor.UpdateSetting(currencyName);
			dbAccessor.UpdateSetting(mpNameTemplate);
			dbAccessor.UpdateSetting(severalSpotsInBlockState);
			dbAccessor.UpdateSetting(phLabelsExists);
			dbAccessor.UpdateSetting(useStaticSpotsInBlockCheck);
			dbAccessor.UpdateSetting(activityCategoryCheck);
            dbAccessor.UpdateSetting(simplifiedMediaPlanStateCheck);
            dbAccessor.UpdateSetting(disableEqualsMediaPlanNameCheck);
			dbAccessor.UpdateSetting(lastClosedDay);
			dbAccessor.UpdateSetting(defaultPhonogramDuration);
			dbAccessor.UpdateSetting(defaultDirectInclusionDuration);
			dbAccessor.UpdateSetting(defaultInnerPhonogramDuration);
			dbAccessor.UpdateSetting(defaultPeridDelayForBill);
			dbAccessor.UpdateSetting(userAttributeSettings);
			dbAccessor.UpdateSetting(closedDayPossibleConflicts);
			dbAccessor.UpdateSetting(logbookEnableCheck);
			dbAccessor.UpdateSetting(phonogramBroadcastNotEqualsToBlockBroadcast);
			dbAccessor.UpdateSetting(phWithBroadcastInBlockWithoutBroadcast);
			dbAccessor.UpdateSetting(phWithoutBroadcastInBlockWithBroadcast);
			dbAccessor.UpdateSetting(spotsWithSamePositions);
			dbAccessor.UpdateSetting(logbookActions);
			dbAccessor.UpdateSetting(regionItems);
			dbAccessor.UpdateSetting(oneClientConflictCheck);
			dbAccessor.UpdateSetting(staticSpotsInBlock);
			dbAccessor.UpdateSetting(visibleConflicts);
			dbAccessor.UpdateSetting(disallowAddSpotToOverflowBlock);
			dbAccessor.UpdateSetting(disallowChangeStateToReservedWithOverflowBlock);
			dbAccessor.UpdateSetting(mediaPlanReadOnlyStatuses);
			dbAccessor.UpdateSetting(mediaplanNameAutoGenerate);
			dbAccessor.UpdateSetting(billNameAutoGenerate);
			dbAccessor.UpdateSetting(occupationTimeExtendedInfo);
			dbAccessor.UpdateSetting(mediaPlanCalculateBalanceStatuses);
			dbAccessor.UpdateSetting(vatValue);
			dbAccessor.UpdateSetting(mediaplanPeriodBySpotsPositions);
			dbAccessor.UpdateSetting(roundPrecission);
			dbAccessor.UpdateSetting(precissionType);

			if (settingsNode != null)
			{
				// defaultPeriodView and the logbook path exist only in ExternalSettings. Load
				// reads them back under the same keys.
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, MediaPlanDefaultPeriodViewStr), defaultPeriodView);				
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, LogbookPathStr), LogbookPath);

				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, AlphaIdentifierStr), Convert.ToInt32(alphaIdentifierCheck.Value));
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, HorizontalGridScaleIdentifierStr), horizontalGridScaleValue.Value);
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, FillingProgressScaleStr), fillingProgressScale.Value);
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, FillingProgressEnabledStr), fillingProgressEnabled.Value);
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, VGCellWidthStr), advertisingVerticalGridCellWidth.Value);

				// Each group serializes its settings to base64 text under its own names.
				// Deserialize reads this format back.
				colorSettings.Save(settingsNode);
				mouseSettings.Save(settingsNode);
				clickSettings.Save(settingsNode);
				trailerStyleSettings.Save(settingsNode);
				shortCuts.Save(settingsNode);
				advertisingGridColumn.Save(settingsNode);
				commitedOperationGroup.Save(settingsNode);
				doubleClickActionList.Save(settingsNode);

				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, CascadeMediaplanSelectionStr), Convert.ToInt32(cascadeMediaplanSelection.Value));
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, BackgroundColorFromAttributeStr), Convert.ToInt32(backgroundColorFromAttribute.Value));
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, SplitGridByHourStr), Convert.ToInt32(splitGridByHour.Value));
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, ReportCatalogStr), ReportCatalog);
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, AutoOpenReportStr), Convert.ToInt32(autoOpenReport.Value));
				settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, ReportSaveTypeStr), Convert.ToInt32(reportSaveType.Value));
			} 
		}

		/// <summary>
		/// Replaces the passed setting with the database's object when one is returned, so Id,
		/// Enabled and Value then come from the store. A setting that still has InvalidId
		/// afterwards takes the static default for its name, if one exists. For example, a currency
		/// setting with no stored value becomes the culture's symbol instead of the empty string.
		/// </summary>
		private void LoadSetting<T>(ref Setting<T> setting, MediaPlanDBAccessor dbAccessor)
		{
			try
			{
				Setting<T> loadedSetting = dbAccessor.GetSetting<T>(setting.Name);
				if (loadedSetting != null)
					setting = loadedSetting;
				
				// This branch covers both cases: no object returned, and an object that still
				// carries InvalidId.
				if (setting.Id == InvalidId)
				{
					object defVal;
					// A stored default whose type does not match T throws InvalidCastException
					// here, and the catch below logs it.
					if (defaultSettingsValues.TryGetValue(setting.Name, out defVal))
						setting.Value = (T)defVal;
				}
                
				// Each call adds one handler, so a change to this setting raises this class's
				// Changed with empty arguments.
				setting.Changed += (sender, e) => OnChange(EventArgs.Empty);
			}
			catch (Exception ex)
			{
                // Any exception is logged. The setting stays as it was at the point of failure,
                // possibly already replaced, and is left unsubscribed.
                Solrovan.Sys.DebugLog.DoDbgLog(LogClientName, LogMessageKey, ex.Message, ErrorLogType);
			}
		}

		/// <summary>
		/// Raises Changed with this instance as the sender. With no subscribers nothing happens.
		/// </summary>
		private void OnChange(EventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}

		/// <summary>
		/// Keeps settings of one type by name so they can be read, loaded and saved together. The
		/// owner is needed only to reach LoadSetting.
		/// </summary>
		private class SettingGroup<T>
		{
			private readonly Dictionary<string, Setting<T>> settings;
			private readonly MediaPlannerComponentSettings owner;

			public SettingGroup(MediaPlannerComponentSettings owner)
			{
				settings = new Dictionary<string, Setting<T>>();
				this.owner = owner;
			}

			/// <summary>
			/// Dictionary.Add throws on a duplicate name, so each name may join a group only once.
			/// </summary>
			public void Add(Setting<T> setting)
			{
				settings.Add(setting.Name, setting);
			}

			/// <summary>
			/// Throws KeyNotFoundException for a name that was never added. The owner's properties
			/// therefore depend on the registrations made in the constructor.
			/// </summary>
			public Setting<T> this[string settingName]
			{
				get { return settings[settingName]; }
			}

			/// <summary>
			/// The keys are copied first because LoadSetting may replace a setting, and the
			/// replacement is written back into the dictionary while the loop runs.
			/// </summary>
			public void Load(MediaPlanDBAccessor dbAccessor)
			{
				List<string> keys = new List<string>(settings.Keys);
				foreach (string key in keys)
				{
					Setting<T> val = settings[key];
					owner.LoadSetting(ref val, dbAccessor);
					settings[key] = val;
				}
			}

			/// <summary>
			/// For each member, a stored value marks the setting enabled and is then deserialized;
			/// an exception there is logged and leaves the value as it was. An absent key applies
			/// the static default, if one exists, and leaves Enabled untouched.
			/// </summary>
			public void Load(ExternalSettings settingsNode)
			{
				List<string> keys = new List<string>(settings.Keys);
				foreach (string key in keys)
				{
					Setting<T> val = settings[key];
					object serializeValue = settingsNode.GetValue(string.Format("{0}\\{1}", SettingsPath, val.Name));
					if (serializeValue != null)
					{
						// Enabled is set before deserializing, so it stays true even when
						// deserializing fails.
						val.Enabled = true;
						try
						{
							Deserialize(ref val, serializeValue);
						}
						catch (Exception ex)
						{
                            Solrovan.Sys.DebugLog.DoDbgLog(LogClientName, LogMessageKey, ex.Message, ErrorLogType);
						}
					}
					else
					{
						// With no stored value and no static default, the setting keeps its
						// current value. For constructor-created group members that means no Value
						// at all.
						object defVal;
						if (MediaPlannerComponentSettings.defaultSettingsValues.TryGetValue(val.Name, out defVal))
							val.Value = (T)defVal;
					}
				}
			}

			/// <summary>
			/// The stored text is base64 of BinaryFormatter output. Text that is not valid base64,
			/// or that decodes to nothing, falls back to the static default, and without a default
			/// the value is left unchanged. Otherwise the bytes are deserialized with
			/// SettingSerializationBinder.
			/// </summary>
			private void Deserialize(ref Setting<T> setting, object serializeValue)
			{
				byte[] buffer = null;
				try
				{
					string str = Convert.ToString(serializeValue);
					// Convert.FromBase64String throws FormatException on malformed text. The empty
					// catch below then leaves buffer null.
					buffer = Convert.FromBase64String(str);
				}

				catch
				{
					//the stored value is not valid base64; fall back to the default below
				}

				// A failed decode and an empty decode take the same default path.
				if (buffer == null || (buffer != null && buffer.Length == 0))
				{
					object defVal;
					if (MediaPlannerComponentSettings.defaultSettingsValues.TryGetValue(setting.Name, out defVal))
					{
						setting.Value = (T)defVal;
						return;
					}
				}
				else
				{
					using (MemoryStream stream = new MemoryStream(buffer))
					{
						BinaryFormatter formatter = new BinaryFormatter();
						formatter.Binder = new SettingSerializationBinder();
						try
						{
							// A result of the wrong type throws InvalidCastException, which is not
							// caught here. It reaches Load, which logs it and keeps the old value.
							setting.Value = (T)formatter.Deserialize(stream);
						}
						catch (System.Runtime.Serialization.SerializationException)
						{
							// A SerializationException sets default(T), such as null for the list
							// types, instead of keeping the previous value.
							setting.Value = default(T);
						}
					}
				}				
			}
			
			public void Save(MediaPlanDBAccessor dbAccessor)
			{
				foreach (Setting<T> setting in settings.Values)
				{
					dbAccessor.UpdateSetting(setting);
				}
			}

			/// <summary>
			/// Each value is serialized with a plain BinaryFormatter, without a binder, and stored
			/// as base64 under SettingsPath plus the setting's name. Deserialize reads exactly this
			/// format back.
			/// </summary>
			public void Save(ExternalSettings settingsNode)
			{
				foreach (Setting<T> setting in settings.Values)
				{
					using (MemoryStream stream = new MemoryStream())
					{
						BinaryFormatter formatter = new BinaryFormatter();
						formatter.Serialize(stream, setting.Value);
						string str = Convert.ToBase64String(stream.ToArray());
						settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, setting.Name), str);
					}
				}
			}
		}
	}
}
