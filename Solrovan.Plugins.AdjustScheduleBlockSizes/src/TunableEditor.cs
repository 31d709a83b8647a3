/*
 * Edits the settings of a block-size adjustment batch and exposes them through
 * ITunable.TunableSettings. The constructor fills the fill-type choices and both schedule lists
 * once. Setting TunableSettings stores the AdjustBlkSizesArgs, checks its schedules and loads the
 * processing page. Reading it validates the controls and writes them back into that same stored
 * object, so a read needs a prior set, because _currentSettings is assigned only there.
 */
using Solrovan.AirSchedule;
using Solrovan.Sys;

namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
    public partial class TunableEditor : System.Windows.Forms.UserControl, ITunable
    {
        public TunableEditor()
        {
            InitializeComponent();
            InitUI();

        }

        private void InitUI()
        {
            // Kept in a local so that this no-fill entry can be made the initial selection by
            // reference.
            var noFillSetup = new BlockFillItemSetup(MediaType.MT_UNDEFINED);

            FillinTypeCombo.Items.Add(noFillSetup);
            FillinTypeCombo.Items.Add(new BlockFillItemSetup(MediaType.MT_COMMERCIALS));
            FillinTypeCombo.Items.Add(new BlockFillItemSetup(MediaType.MT_JINGLES));
            FillinTypeCombo.Items.Add(new BlockFillItemSetup(MediaType.MT_MUSIC));
            FillinTypeCombo.Items.Add(new BlockFillItemSetup(MediaType.MT_RECORDED_MATERIAL));
            FillinTypeCombo.Items.Add(new BlockFillItemSetup(MediaType.MID_MEDIATYPE_ANY));
            FillinTypeCombo.SelectedItem = noFillSetup;

            SchedulesList.Items.Clear();
            // SchedulesList is sorted, so the main-schedule combo, copied from it afterwards,
            // lists the same names in the same order.
            var schedules = ScheduleManager.GetScheduleFolders(true);
            foreach (var item in schedules)
            {
                SchedulesList.Items.Add(item.Name!);
            }

            MainScheduleCombo.Items.Clear();
            foreach (var item in SchedulesList.Items)
            {
                MainScheduleCombo.Items.Add(item);
            }
        }

        /// <summary>
        /// Runs only after SettingsToUI has assigned _currentSettings. A stored main schedule that
        /// is not in the combo is logged, and the combo keeps its previous selection.
        /// </summary>
        private void InitProcessingPage()
        {
            var batchSettings = _currentSettings.BatchArgs;

            if (batchSettings.ProcSetup is not null)
            {
                int mainSchedIdx = MainScheduleCombo.Items.IndexOf(batchSettings.ProcSetup.MainSchedule);
                if (mainSchedIdx >= 0)
                {
                    MainScheduleCombo.SelectedIndex = mainSchedIdx;
                }
                else
                {
                    DebugLog.DoDbgLog("AdjustScheduleBlockSizes", "Open batch for edit", $"Main schedule cannot be found anymore: '{batchSettings.ProcSetup.MainSchedule}'", EVT_LOG_TYPE.DL_WARN);
                }

                // NumericUpDown throws ArgumentOutOfRangeException for values outside 0..31, so
                // DaysAhead must lie in that range.
                DaysAheadNud.Value = _currentSettings.DaysAhead;

                IncreaseBlockDurWItemsCheck.Checked = batchSettings.ProcSetup.FillCommBlkWithItems.Enabled;

                // Selects the first fill entry that equals the stored setup; if none matches, the
                // current selection stays.
                foreach (var cmboItem in FillinTypeCombo.Items)
                {
                    if (cmboItem is BlockFillItemSetup fillSetup && fillSetup == batchSettings.ProcSetup.FillCommBlkWithItems)
                    {
                        FillinTypeCombo.SelectedItem = cmboItem;
                        break;
                    }
                }

                ModifyBlockPlanSizeCheck.Checked = batchSettings.ProcSetup.ModifyBlockPlanSizes;

                DeleteZeroBlocksCheck.Checked = batchSettings.ProcSetup.DeleteZeroPlanedBlocks;

            }
            else
            {
                // With no processing setup, the page shows the first schedule, zero days ahead and
                // every method unchecked, while the fill-type combo is left unchanged.
                if (MainScheduleCombo.Items.Count > 0)
                    MainScheduleCombo.SelectedIndex = 0;

                DaysAheadNud.Value = 0;

                IncreaseBlockDurWItemsCheck.Checked = false;

                ModifyBlockPlanSizeCheck.Checked = false;

                DeleteZeroBlocksCheck.Checked = false;
            }
        }

        /// <summary>
        /// A drop-down-list combo has empty Text until an item is chosen, which is what the
        /// main-schedule check relies on.
        /// </summary>
        private void ValidateBatch()
        {
            if (SchedulesList.CheckedItems.Count == 0)
                throw new FentetorException("Auxiliary list is empty: at least one schedule must be selected.");

            if (MainScheduleCombo.Text.Length == 0)
                throw new FentetorException("Main schedule is not selected.");

            if (!(IncreaseBlockDurWItemsCheck.Checked || ModifyBlockPlanSizeCheck.Checked || DeleteZeroBlocksCheck.Checked))
                throw new FentetorException("At least one of the possible block adjustment methods must be selected.");
        }

        /// <summary>
        /// UIToSettings writes into this object and returns it, so the caller gets back the same
        /// instance it set.
        /// </summary>
        private AdjustBlkSizesArgs _currentSettings;

        private void SettingsToUI(AdjustBlkSizesArgs args)
        {
            _currentSettings = args;

            ScheduleBatch batchSettings = args.BatchArgs;

            // Checks left from a previously loaded batch are cleared, so that only this batch's
            // schedules end up checked.
            foreach (int chkIdx in SchedulesList.CheckedIndices)
                SchedulesList.SetItemChecked(chkIdx, false);

            if (batchSettings.Schedules is not null)
            {
                //set checks for selected schedules
                foreach (var sched in batchSettings.Schedules!)
                {
                    // Names are matched exactly against the list items; a schedule that no longer
                    // exists is logged as a warning and skipped.
                    int idxSch = SchedulesList.Items.IndexOf(sched);
                    if (idxSch >= 0)
                    {
                        SchedulesList.SetItemChecked(idxSch, true);
                    }
                    else
                    {
                        DebugLog.DoDbgLog("AdjustScheduleBlockSizes", "Open batch for edit", $"Batch schedule cannot be found anymore: '{sched}'", EVT_LOG_TYPE.DL_WARN);
                    }
                }
            }

            InitProcessingPage();
        }

        private AdjustBlkSizesArgs UIToSettings()
        {
            // Throws FentetorException before anything is changed, so invalid input leaves the
            // settings as they were.
            ValidateBatch();

            ScheduleBatch batchSettings = _currentSettings.BatchArgs;

            // Schedules and ProcSetup are replaced rather than edited, so FillCommBlkWithItems,
            // which is set only when its check is on, otherwise keeps ProcessingSetup's initial
            // value.
            batchSettings.Schedules = new();
            foreach (var item in SchedulesList.CheckedItems)
                batchSettings.Schedules.Add(item as string);

            batchSettings.ProcSetup = new ProcessingSetup();
            batchSettings.ProcSetup.MainSchedule = MainScheduleCombo.SelectedItem as string;
            if (IncreaseBlockDurWItemsCheck.Checked) 
                batchSettings.ProcSetup.FillCommBlkWithItems = ((BlockFillItemSetup)FillinTypeCombo.SelectedItem);

            batchSettings.ProcSetup.ModifyBlockPlanSizes = ModifyBlockPlanSizeCheck.Checked;
            batchSettings.ProcSetup.DeleteZeroPlanedBlocks = DeleteZeroBlocksCheck.Checked;
            _currentSettings.DaysAhead = (int)DaysAheadNud.Value;

            return _currentSettings;
        }

        #region ITunable members...

        public object TunableSettings
        {
            // Every read revalidates the controls and rewrites the stored settings.
            get => UIToSettings();

            set => SettingsToUI(value as AdjustBlkSizesArgs);
        }

        #endregion
    }
}
