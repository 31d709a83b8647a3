/*
 * Shows one media plan's spots on a grid of days by time of day. Columns are the days from Begin
 * to End, rows are the distinct (start time, block type) pairs seen over those days, and each cell
 * holds the GridBlock that the MediaGrid loaded for that day and row. BuildView loads the blocks,
 * derives the rows and fills the cells array; the public methods then add, move, remove,
 * re-version and re-attribute spots inside those blocks. Edits that go through OnBlockChanged mark
 * their block modified and drop the cached column summaries, row totals, costs and conflicts
 * before events are raised. SaveChanges writes the marked blocks and RejectChanges restores them,
 * while visibility, occupation drawing and conflict checks all read the same cells, filtered by
 * version range, schedule and occupation settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using Utils;
using storm.controls.planningGrid;
using MediaPlanner.Properties;
using System.Collections;
using MediaPlanner.Utilities;
using Wintellect.PowerCollections;
using System.ComponentModel;

using MediaPlanner.Forms;
namespace MediaPlanner
{
    /// <summary>
    /// Implements IMediaPlanSource so the grid control can ask for drag sources, drop targets and
    /// stable cell ids, and IDisposable so the per-day block lists it holds can be released.
    /// </summary>
    public class MediaGridView : GridViewBase, IMediaPlanSource, IDisposable
    {
	    private MediaPlan mediaPlan;

        /// <summary>
        /// The constructor is private and both factory methods subscribe to this set's
        /// FiltersChanged, so a filter change always ends in a Changed event for the view.
        /// </summary>
        private readonly MediaGridFilterSet filters = new MediaGridFilterSet();

	    /// <summary>
	    /// Inclusive day range of the view, stored without time of day; ColumnsCount, GetColumnDate
	    /// and the CellID mapping are derived from it.
	    /// </summary>
	    private DateTime beginDate;
	    private DateTime endDate;

	    /// <summary>
	    /// Row keys sorted by time of day, then block type; the index of a key in this list is the
	    /// row index used by cells, rowCost, rowCount and GetIDOfCell.
	    /// </summary>
	    private SortedList<RowInfo, MediaPlanRow> rows;
	    /// <summary>
	    /// Day block lists fetched by BuildView. UnlockUnusedDays disposes those whose day has no
	    /// modified block and keeps the rest; Dispose releases all of them.
	    /// </summary>
	    private readonly LinkedList<GridBlockList> disposeList = new LinkedList<GridBlockList>();
	    /// <summary>
	    /// Per-column cache of spot-count strings; a null entry means GetColumnSummary must count
	    /// that day again.
	    /// </summary>
	    private string[] columnSummary;

	    private IMediaPlanEditor mediaPlanEditor;

        /// <summary>
        /// Blocks edited since the last save or reject. SaveChanges hands this set to
        /// MediaGrid.SaveBlocks and RejectChanges restores each block in it, so every edit path
        /// must add its block here.
        /// </summary>
        private Set<GridBlock> modifiedBlocks = new Set<GridBlock>();
        /// <summary>
        /// Position ids that ArrangeInvalidBlocks skips; SaveChanges deletes them from mp_positions
        /// and then clears the set.
        /// </summary>
        private Set<int> invalidBlocksRemoved = new Set<int>();
	    private Random random = new Random();
	    /// <summary>
	    /// Per-block cost cache filled by GetCost, dropped for one block in OnBlockChanged and
	    /// AddBlock and dropped entirely in OnMetadataChanged.
	    /// </summary>
	    private Dictionary<GridBlock, decimal> costs = new Dictionary<GridBlock, decimal>();
	    /// <summary>
	    /// Per-block conflict lists filled lazily by GetConflicts and dropped under the same rules
	    /// as costs.
	    /// </summary>
	    private Dictionary<GridBlock, List<ConflictBlock>> conflicts = new Dictionary<GridBlock, List<ConflictBlock>>();
        /// <summary>
        /// Per-row caches sized to RowsCount in BuildView; a null slot means the row total must be
        /// recomputed on the next request.
        /// </summary>
        private int?[] rowCount;
        private decimal?[] rowCost;

        /// <summary>
        /// Inclusive version range used by GetPhonogramIndices. When both ends are equal only
        /// references of that exact version are shown; toVersion is also the only version that
        /// moves, RemoveTrailers and HardSpotUpdate act on.
        /// </summary>
        private int fromVersion;
        private int toVersion;

	    /// <summary>
	    /// Earliest and latest blocks holding a spot of this plan. OnTrailerAdded, OnTrailersMoved
	    /// and OnTrailersRemoved keep them current, and they are exposed as FirstBlockDateTime and
	    /// LastBlockDateTime.
	    /// </summary>
	    private GridBlock firstBlock;
	    private GridBlock lastBlock;
        private bool allowAdd = true;
        private bool allowRemove = true;
        private bool allowMove = true;
        /// <summary>
        /// When false, GetMediaBlock returns an empty trailer icon list for every cell.
        /// </summary>
        private bool blockOccupation = true;
        /// <summary>
        /// Saved position attributes of edited spots, keyed by cell and reference, which
        /// RestoreSpotStates reapplies after SetPeriod reloads the blocks.
        /// </summary>
        private List<RecycleSpotData> RecycleList = new List<RecycleSpotData>();
        /// <summary>
        /// Nesting depth of BeginBatchModifications; while it is above zero, OnBlockChanged holds
        /// back its events, and EndBatchModifications raises one Changed when the depth returns to
        /// zero.
        /// </summary>
        private int suspendEvents;

        /// <summary>
        /// Only stores state; no blocks are loaded until BuildView, which both factories call after
        /// subscribing to filter changes.
        /// </summary>
        private MediaGridView(MediaGrid mediaGrid, MediaPlan mediaPlan, IMediaPlanEditor mediaPlanEditor, DateTime begin, DateTime end)
        {
            this.mediaGrid = mediaGrid;
            this.mediaPlan = mediaPlan;
            this.mediaPlanEditor = mediaPlanEditor;

            // Goes through the private setters so both dates are truncated to midnight before any
            // column arithmetic.
            Begin = begin;
            End = end;

            // Starts with an empty broadcast filter container so visibility checks can read
            // BroadcastItems without a null check on the first draw.
            Broadcasts = new BroadcastFilters();
        }

        /// <summary>
        /// Builds without a progress display or cancel option and returns the view whatever
        /// BuildView reports.
        /// </summary>
        public static MediaGridView Build(MediaGrid mediaGrid, MediaPlan mediaPlan, IMediaPlanEditor mediaPlanEditor, DateTime begin, DateTime end)
        {
            MediaGridView view = new MediaGridView(mediaGrid, mediaPlan, mediaPlanEditor, begin, end);
            view.filters.FiltersChanged += view.filters_FiltersChanged;
            view.BuildView(false);

            return view;
        }

        /// <summary>
        /// Returns null when BuildView reports that MediaGrid.LoadBlocks did not succeed;
        /// allowCancel is passed through to that load.
        /// </summary>
        public static MediaGridView BuildWithProgress(MediaGrid mediaGrid, MediaPlan mediaPlan, IMediaPlanEditor mediaPlanEditor, DateTime begin, DateTime end, bool allowCancel)
        {
            MediaGridView view = new MediaGridView(mediaGrid, mediaPlan, mediaPlanEditor, begin, end);
            view.filters.FiltersChanged += view.filters_FiltersChanged;
            bool success = view.BuildView(true, allowCancel);

            return success ? view : null;
        }

        /// <summary>
        /// The base grid's schedule is the media plan's own schedule.
        /// </summary>
        public override Schedule Schedule
        {
            get { return MediaPlan.Schedule; }
        }

        /// <summary>
        /// Counts this plan's stored positions of one version whose date lies from begDate up to
        /// but not including endDate, reading mp_positions directly rather than the loaded blocks,
        /// so unsaved edits are not included.
        /// </summary>
        public static int GetPhonogramsCount(MediaPlan selectedMediaPlan, IMediaPlannerComponent component, DateTime begDate, DateTime endDate, int version)
        {
            if (selectedMediaPlan == null)
            {
                throw new Exception("mediaplan null reference exception");
            }

            // Values are sent as named parameters of the scalar query, so the dates compare as
            // values rather than text.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["@mediaplan_id"] = selectedMediaPlan.Id;
            param["@version"] = version;
            param["@begDate"] = begDate;
            param["@endDate"] = endDate;

            int result = Convert.ToInt32(component.DataAccessor.SelectScalar("select count(*) from mp_positions where mediaplans_id = @mediaplan_id and version = @version and @begDate<=date and date<@endDate", param));

            // For a multi-local plan the stored count is multiplied by the number of schedule
            // items less one. Example: 10 positions and 4 schedule items give 30; with exactly one
            // item the count stays 10.
            if (selectedMediaPlan.PlanType == MediaPlanType.MultiLocal)
            {
                int schedLocalCount = selectedMediaPlan.ScheduleItems.Count - 1;
                if (schedLocalCount != 0)
                    result *= schedLocalCount;
            }

            return result;
        }
	    #region Properties

        private BlockOccupationType blockOccupationType;
        /// <summary>
        /// Chooses whose spots count toward occupation; with OnlyCurrentSpots, GetMediaBlock drops
        /// other plans' spots. The setter raises Changed directly, even while a batch is open.
        /// </summary>
        public BlockOccupationType BlockOccupationType
        {
            get { return blockOccupationType; }
            set
            {
                blockOccupationType = value;
                if (Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }


        private int highLightPlacementPosition = 0;

        /// <summary>
        /// Zero-based placement selector read by GetMediaBlock, which looks for the placement value
        /// one higher. The setter raises Changed directly, even while a batch is open.
        /// </summary>
        public int HighLightPlacementPosition
        {
            get { return highLightPlacementPosition; }
            set
            {
                highLightPlacementPosition = value;
                if (Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gates AddTrailer, AddSpotToIndex and ChangeTrailers.
        /// </summary>
        public bool AllowAdd
        {
            get { return allowAdd; }
            set { allowAdd = value; }
        }

        /// <summary>
        /// Gates RemoveTrailer, RemoveTrailers and CanRemoveTrailer.
        /// </summary>
        public bool AllowRemove
        {
            get { return allowRemove; }
            set { allowRemove = value; }
        }

        /// <summary>
        /// Gates IsDragSource and both CanMove overloads, and through them DoDragAndDrop.
        /// </summary>
        public bool AllowMove
        {
            get { return allowMove; }
            set { allowMove = value; }
        }

        /// <summary>
        /// Reads true only when all three permissions are off; setting it switches all three
        /// together, so setting it to false also turns on any permission that was off before.
        /// </summary>
        public bool ReadOnly
        {
            get { return !AllowMove && !AllowAdd && !AllowRemove; }
            set { AllowMove = AllowAdd = AllowRemove = !value; }
        }

        /// <summary>
        /// When false, moves and removals are limited to spots of this view's plan.
        /// </summary>
        private bool editOthersMediaplans = false;
        public bool EditOthersMediaplans { get { return editOthersMediaplans; } set { editOthersMediaplans = value; } }


        /// <summary>
        /// The range decides which references GetPhonogramIndices returns, so every cached total
        /// and conflict is cleared before listeners redraw.
        /// </summary>
        public void SetVersionRange(int fromVersion, int toVersion)
        {
            this.fromVersion = fromVersion;
            this.toVersion = toVersion;
            OnMetadataChanged(new UpdateVersionEventArgs(fromVersion, toVersion));
            OnChanged(EventArgs.Empty);
        }

        public IMediaPlanEditor MediaPlanEditor
        {
            get { return mediaPlanEditor; }
        }

        public MediaGrid MediaGrid
        {
            get { return mediaGrid; }
        }

        public MediaPlan MediaPlan
        {
            get { return mediaPlan; }
        }

        public int FromVersion
        {
            get { return fromVersion; }
        }

        public int ToVersion
        {
            get { return toVersion; }
        }

        /// <summary>
        /// Broadcast filter. When it has items, rows and columns without an accepted block
        /// broadcast are hidden, and GetMediaBlock can flag a block that has no broadcast.
        /// </summary>
        public BroadcastFilters Broadcasts { get; set; }

        private bool showAir  = false;

        /// <summary>
        /// Switches trailer icons between showing release state and showing version with bonus; see
        /// GetCellTrailers.
        /// </summary>
        public bool ShowAir
        {
            get { return showAir; }
            set
            {
                showAir = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rebuilds the grid for the current dates. It releases unused day lists, loads blocks,
        /// derives the sorted row keys, places each block in its cell, resets the caches and finds
        /// the first and last blocks holding this plan's spots. It returns false as soon as the
        /// load fails, after the row list has already been replaced.
        /// </summary>
        private bool BuildView(bool showProgress, bool allowCancel = false)
        {
            // Runs first so that day lists with unsaved edits stay held while the others are
            // disposed.
            UnlockUnusedDays();

            costs.Clear();
	        rows = new SortedList<RowInfo, MediaPlanRow>();

            // The -1 argument and both progress flags are passed unchanged to the grid's loader.
            if (!mediaGrid.LoadBlocks(beginDate, endDate, -1, showProgress, allowCancel))
            {
                return false;
            }

	        // First pass: the union of (time of day, block type) pairs over all days becomes the
	        // row set, so a row exists if any single day has such a block.
	        foreach (DateTime date in MediaPlannerUtils.EachDay(beginDate, endDate))
	        {
                GridBlockList day = mediaGrid[date];
		        // Kept so that UnlockUnusedDays and Dispose can release this day's list later.
		        disposeList.AddLast(day);

		        foreach (GridBlock block in day)
		        {
                    if (!mediaGrid.SpotSimpleLoad)//Если SpotSimpleLoad = true сортировка выбрасывает ссылки
                    {
                        SortTrailers(block);
                    }
			        RowInfo info = new RowInfo(block.DayOffset, block.Type);

			        // The first block seen for a key defines the row's start, end and label, so a
			        // later day with the same key but another duration does not change the row.
			        if (!rows.ContainsKey(info))
				        rows[info] = GridBlockToRow(block);
		        }
	        }

            // Cells are indexed [column, row]; a slot stays null where a day has no block for that
            // row.
            cells = new GridBlock[ColumnsCount, RowsCount];

            {
                int columnIndex = 0;
                foreach (DateTime date in MediaPlannerUtils.EachDay(beginDate, endDate))
                {
                    using (GridBlockList day = mediaGrid[date])
                    {
                        // Merge walk over two sorted sequences, the day's blocks and the row keys;
                        // it relies on the day list being ordered like RowInfo, by time and then
                        // by type. Example: rows (08:00,A), (08:00,B), (09:00,A) and day blocks
                        // (08:00,B), (09:00,A). At row 0 the times match but the types differ, so
                        // the row advances; (08:00,B) then fills row 1 and (09:00,A) fills row 2,
                        // leaving row 0 null.
                        for (int dayIndex = 0, rowIndex = 0; dayIndex < day.Count && rowIndex < rows.Count; )
                        {
                            TimeSpan dayTime = day[dayIndex].DayOffset;
                            TimeSpan rowTime = rows.Keys[rowIndex].Time;

                            // The block's time is earlier than this row key, so the block has no
                            // row at this position; move on to the next block.
                            if (dayTime < rowTime)
                            {
                                ++dayIndex;
                            }
                            else if (dayTime > rowTime)
                            {
                                ++rowIndex;
                            }
                            else if (day[dayIndex].Type == rows.Keys[rowIndex].BlockType)
                            {
                                // A match fills the cell and advances both sequences.
                                cells[columnIndex, rowIndex++] = day[dayIndex++];
                            }
                            else
                            {
                                ++rowIndex;
                            }
                        }
                        ++columnIndex;
                    }
                }
            }

	        // Fresh caches sized to the new grid; every slot starts null and is filled on demand.
	        columnSummary = new string[ColumnsCount];
            rowCost = new decimal?[RowsCount];
            rowCount = new int?[RowsCount];

	        // A new plan has no stored spots, so the search for the first and last blocks is
	        // skipped and the previous markers are left as they were.
	        if (!mediaPlan.IsNew())
	        {
		        firstBlock = FindFirstBlock(beginDate, endDate);
		        // No spot of this plan in the range means both markers end up null.
		        if (firstBlock == null)
		        {
			        lastBlock = null;
		        }
		        else
		        {
			        lastBlock = FindLastBlock(beginDate, endDate);
		        }
	        }

            return true;
        }

        #region Block dates

        /// <summary>
        /// Scans days in order and each day's blocks in list order, returning the first block that
        /// holds any item of this plan in any version, or null when none does.
        /// </summary>
        private GridBlock FindFirstBlock(DateTime fromDate, DateTime toDate)
        {
            foreach (DateTime date in MediaPlannerUtils.EachDay(fromDate, toDate))
	        {
		        using(GridBlockList blockList = mediaGrid[date])
		        {
			        foreach (GridBlock block in blockList)
			        {
                        foreach (Phonogram ph in block.Phonograms.Items)
				        {
					        if (ph.MediaPlan == mediaPlan)
					        {
						        return block;
					        }
				        }
			        }
		        }
	        }

	        return null;
        }

        /// <summary>
        /// Mirror of FindFirstBlock with the dates passed end first and each day's blocks read
        /// through Reverse; the first block found holding an item of this plan is taken as the last
        /// one.
        /// </summary>
        private GridBlock FindLastBlock(DateTime fromDate, DateTime toDate)
        {
            foreach (DateTime date in MediaPlannerUtils.EachDay(toDate, fromDate))
	        {
		        using (GridBlockList blockList = mediaGrid[date])
		        {
			        foreach (GridBlock block in blockList.Reverse)
			        {
                        foreach (Phonogram ph in block.Phonograms.Items)
				        {
					        if (ph.MediaPlan == mediaPlan)
					        {
						        return block;
					        }
				        }
			        }
		        }
	        }

	        return null;
        }

        #endregion

        /// <summary>
        /// The setter truncates to the date so that column arithmetic counts whole days.
        /// </summary>
        public DateTime Begin
        {
            get { return beginDate; }
            private set
            {
                beginDate = value.Date;
            }
        }

        public DateTime End
        {
            get { return endDate; }
            private set
            {
                endDate = value.Date;
            }
        }

        /// <summary>
        /// Перестраиет кэш текущей панели, если естьнеобходимость изменения дат - используется этот метод
        /// </summary>
        public void SetPeriod(DateTime begin, DateTime end, bool showProgress)
        {
            // Order matters: the grid is rebuilt, then the recorded spot attributes are reapplied
            // to the reloaded references, then caches are cleared and MetadataChanged and Changed
            // tell listeners to redraw.
            beginDate = begin.Date;
            endDate = end.Date;
            BuildView(showProgress);
            RestoreSpotStates();

            OnMetadataChanged(EventArgs.Empty);
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Filters only affect visibility, so a plain Changed is raised without clearing the cost
        /// and conflict caches.
        /// </summary>
        private void filters_FiltersChanged(object sender, EventArgs e)
        {
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Inclusive day count; from 1 March to 7 March the difference is 6 days, plus one gives 7
        /// columns.
        /// </summary>
        public int ColumnsCount { get { return (endDate - beginDate).Days + 1; } }

        public int RowsCount { get { return rows.Count; } }

        /// <summary>
        /// Row descriptions in row index order, since SortedList.Values follows key order.
        /// </summary>
        public IList<MediaPlanRow> Rows { get { return rows.Values; } }

        public MediaGridFilterSet Filters { get { return filters; } }

        /// <summary>
        /// Null when no block in the range holds a spot of this plan.
        /// </summary>
        public DateTime? FirstBlockDateTime
        {
            get
            {
                return firstBlock == null ? default(DateTime?) : firstBlock.DateTime;
            }
        }

        public DateTime? LastBlockDateTime
        {
            get
            {
                return lastBlock == null ? default(DateTime?) : lastBlock.DateTime;
            }
        }
	    #endregion

	    #region Method

        /// <summary>
        /// Only checks that x, the column, and y, the row, lie inside the cells array; the cell
        /// itself may still be null.
        /// </summary>
        public bool HasBlock(int x, int y) { return x >= 0 && x <= cells.GetUpperBound(0) && y >= 0 && y <= cells.GetUpperBound(1); }

        /// <summary>
        /// Flattens GetPhonogramReleases with its default schedule filtering, so counts match what
        /// summaries and visibility checks see.
        /// </summary>
        public IList<Phonogram> GetPhonograms(GridBlock block, bool allPhonograms)
        {
            List<Phonogram> result = new List<Phonogram>();

            foreach (PhonogramRelease release in GetPhonogramReleases(block, allPhonograms))
            {
                result.Add(release.Phonogram);
            }

            return result;
        }

        /// <summary>
        /// Returns positions in block.Phonograms of the references shown for the current version
        /// range. This plan's references pass when their version equals the single selected version
        /// or, for a range, the highest in-range version recorded for their plan number. With
        /// allPhonograms, other plans' references pass when their version matches
        /// GetMaxVersionFormMediaplan for their plan. A null block gives an empty list.
        /// </summary>
        public IList<int> GetPhonogramIndices(GridBlock block, bool allPhonograms)
        {
            if (block == null)
            {
                return new int[0];
            }

            Dictionary<short, int> versions = null;
            // For a range, first record for each plan number the highest version within
            // fromVersion..toVersion. Example: range 1..3 with plan number 5 at versions 1 and 2
            // records 2, so only the version-2 copy is returned.
            if (fromVersion != toVersion)
            {
                versions = new Dictionary<short, int>();
                foreach (ReferenceSet<Phonogram>.ReferenceItem ph in block.Phonograms)
                {
                    // References are resolved to their local spot for this plan's schedule before
                    // plan and plan number are compared.
                    Phonogram p = ph.Value.GetLocalSpot(mediaPlan.Schedule);
                    if (p.MediaPlan == mediaPlan && ph.Version >= fromVersion && ph.Version <= toVersion)
                    {
                        int val;
                        if (!versions.TryGetValue(p.PlanNumber, out val) || ph.Version > val)
                        {
                            versions[p.PlanNumber] = ph.Version;
                        }
                    }
                }
            }

            List<int> result = new List<int>();

            for (int i = 0; i < block.Phonograms.Count; ++i)
            {
                ReferenceSet<Phonogram>.ReferenceItem ph = block.Phonograms[i];
                Phonogram p = ph.Value.GetLocalSpot(mediaPlan.Schedule);

                // Other plans' references appear only when allPhonograms is true, and only in the
                // version chosen by their plan's status.
                if (p.MediaPlan != mediaPlan && allPhonograms)
                {
                    if (ph.Version == GetMaxVersionFormMediaplan(p.MediaPlan))
                    {
                        result.Add(i);
                    }
                }
                else if (p.MediaPlan == mediaPlan)
                {
                    int maxVersion;
                    if ((fromVersion == toVersion && fromVersion == ph.Version)
                        || (fromVersion != toVersion && versions.TryGetValue(p.PlanNumber, out maxVersion)
                            && maxVersion == ph.Version))
                    {
                        result.Add(i);
                    }
                }
            }

            return result;
        }

        private bool currentIsBonus;

        public bool CurrentIsBonus { get { return currentIsBonus; } set { currentIsBonus = value; } }

        /// <summary>
        /// Selects how GetCurrentMpSpots narrows a block's spots for conflict checks.
        /// </summary>
        public enum MediaGridType
        {
            MediaplanGrid,
            ScheduleGrid
        }

        /// <summary>
        /// All is zero, so HasFlag(Bonused) is false for it, and GetSpotsCount then counts bonus
        /// and non-bonus spots alike.
        /// </summary>
        [Flags]
        public enum SpotsCountFlags
        {
            All = 0,
            Bonused = 1
        }

        public MediaGridType MediaGridViewType { get; set; }

        private bool isDragAndDropActive;

        public bool IsDragAndDropActive { get { return isDragAndDropActive; } set { isDragAndDropActive = value; } }

        private bool doClosedDay = false;

        public bool DoClosedDay { get { return doClosedDay; } set { doClosedDay = value; } }

	    /// <summary>
	    /// Builds display records for the references chosen by GetPhonogramIndices, in block order.
	    /// A spot is dropped when its plan's schedule is neither dontExcludeScheduleId, nor
	    /// federal, nor this plan's schedule, or when checkFunc returns true. Position attributes
	    /// are read for this plan's schedule id, or for the spot's current schedule when the plan
	    /// has no schedule; a missing entry is replaced by a new PositionAttribute.
	    /// </summary>
	    public IList<PhonogramRelease> GetPhonogramReleases(GridBlock block, bool allPhonograms,
           Func<BlockOccupationType, Phonogram, bool> checkFunc = null, int? dontExcludeScheduleId = null)
        {

            MediaPlannerComponentSettings settings = this.MediaGrid.Component.Settings;
            List<PhonogramRelease> result = new List<PhonogramRelease>();
            foreach (int index in GetPhonogramIndices(block, allPhonograms))
            {
                ReferenceSet<Phonogram>.ReferenceItem reference = block.Phonograms[index];
                Phonogram localSpot = reference.Value.GetLocalSpot(mediaPlan.Schedule);

                if (localSpot.MediaPlan.Schedule.Id != dontExcludeScheduleId
                  && !localSpot.MediaPlan.Schedule.IsFederalSchedule && localSpot.MediaPlan.Schedule != MediaPlan.Schedule)
                    continue;
                if (checkFunc != null)
                {
                    if (checkFunc(this.blockOccupationType, localSpot))
                        continue;
                }
                int cur_sched_id = mediaPlan.Schedule != null ? mediaPlan.Schedule.Id : localSpot.CurrentSchedule.Id;

                PositionAttribute positionAttr = reference.ContainsParam(cur_sched_id)?reference[cur_sched_id]:new PositionAttribute();

                PhonogramRelease release = new PhonogramRelease(localSpot, positionAttr.Bonus.Value , settings.AlphaIdentifierCheck);
                object released = positionAttr.Released;

                // A DBNull in Released is mapped to null, so callers see an undecided state
                // instead of a cast failure.
                release.Released = released != DBNull.Value ? (bool?)released : null;
                release.ReleasedDate = positionAttr.ReleaseDate;
                release.PlacementMethod = positionAttr.Placement;
                release.Version = reference.Version;
                release.ReferenceItemNumber = reference.Number;
                // OrdinalNumber is one-based among the releases kept, so skipped references leave
                // no gaps in the numbering.
                release.OrdinalNumber = result.Count + 1;
                release.Vocal = localSpot.Voice;
                release.Activity = localSpot.Activity;
                release.SortPosition = positionAttr.SortPosition;
                // When the local spot's PlanIdentifier is the string "-1", plan number and
                // identifier are taken from the referenced spot instead, and the plan number is
                // also written back to the release's phonogram.
                if (localSpot.PlanIdentifier.Equals("-1"))
                {
                    release.PlanNumber = reference.Value.PlanNumber;
                    release.PlanIdentifier = reference.Value.PlanIdentifier;
                    release.Phonogram.PlanNumber = reference.Value.PlanNumber;
                }


                result.Add(release);
            }

            return result;
        }

        /// <summary>
        /// Single-reference form of the record building in GetPhonogramReleases. It always reads
        /// attributes for this plan's schedule id, sets no ordinal number or sort position, and
        /// does not write the plan number back to the phonogram.
        /// </summary>
        public PhonogramRelease ConvertPhRefToPhRelease(ReferenceSet<Phonogram>.ReferenceItem reference)
        {
            MediaPlannerComponentSettings settings = this.MediaGrid.Component.Settings;
            Phonogram localSpot = reference.Value.GetLocalSpot(mediaPlan.Schedule);

            PositionAttribute positionAttr = reference.ContainsParam(mediaPlan.Schedule.Id)
                ? reference[mediaPlan.Schedule.Id] : new PositionAttribute();

            PhonogramRelease release = new PhonogramRelease(localSpot, positionAttr.Bonus.Value, settings.AlphaIdentifierCheck);
            object released = positionAttr.Released;

            release.Released = released != DBNull.Value ? (bool?)released : null;
            release.ReleasedDate = positionAttr.ReleaseDate;
            release.PlacementMethod = positionAttr.Placement;
            release.Version = reference.Version;
            release.ReferenceItemNumber = reference.Number;
            release.Vocal = localSpot.Voice;
            release.Activity = localSpot.Activity;

            if (localSpot.PlanIdentifier.Equals("-1"))
            {
                release.PlanNumber = reference.Value.PlanNumber;
                release.PlanIdentifier = reference.Value.PlanIdentifier;
            }

            return release;
        }

        /// <summary>
        /// Chooses which version of another plan is shown: 0 while that plan's status is below
        /// Reserved, otherwise 1.
        /// </summary>
        private int GetMaxVersionFormMediaplan(MediaPlan mediaPlan)
        {
            if (mediaPlan.Status < MediaPlanStatus.Reserved)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Calls nest, and each one must be paired with EndBatchModifications or block events stay
        /// held.
        /// </summary>
        public void BeginBatchModifications()
        {
            ++suspendEvents;
        }

        /// <summary>
        /// Extra calls at depth zero are ignored; leaving the outermost level raises one Changed to
        /// cover the block events that were held back.
        /// </summary>
        public void EndBatchModifications()
        {
            if (suspendEvents < 1)
            {
                return;
            }

            --suspendEvents;
            if (suspendEvents == 0 && Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        public event EventHandler ChangesSaved;
        public event EventHandler Changed;
        public event EventHandler MetadataChanged;
        public event EventHandler CostChanged;
        public event MediaBlockEventHandler TrailerAdded;
        public event MediaBlockEventHandler BlockChanged;
        public event MediaBlockEventHandler BlockContentChanged;
        public event BeforeSpotChanged OnBeforeSpotChanged;

        /// <summary>
        /// Marks the cell's block modified and drops every cache that depends on it: the column
        /// summary, the row totals, and the block's cost and conflict entries. The caches are
        /// cleared even inside a batch; only the two events are held back.
        /// </summary>
        private void OnBlockChanged(MediaBlockEventArgs e)
        {
            GridBlock block = GetBlock(e.Column, e.Row);
            if (block != null)
            {
                modifiedBlocks.Add(block);
            }

            columnSummary[e.Column] = null;
            rowCost[e.Row] = null;
            rowCount[e.Row] = null;
            conflicts.Remove(block);
            costs.Remove(block);

            if (BlockChanged != null && suspendEvents == 0)
            {
                BlockChanged(this, e);
            }
            if (BlockContentChanged != null && suspendEvents == 0)
            {
                BlockContentChanged(this, e);
            }
        }

        /// <summary>
        /// Clears all per-row, per-column and per-block caches, because a version, period or
        /// schedule change can alter every cell.
        /// </summary>
        private void OnMetadataChanged(EventArgs e)
        {
            for (int i = 0; i < rowCost.Length; ++i)
            {
                rowCost[i] = null;
                rowCount[i] = null;
            }

            for (int i = 0; i < columnSummary.Length; ++i)
            {
                columnSummary[i] = null;
            }

            costs.Clear();
            conflicts.Clear();

            if (MetadataChanged != null)
            {
                MetadataChanged(this, e);
            }
        }

        private void OnChanged(EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        private void OnCostChanged(EventArgs e)
        {
            if (CostChanged != null)
            {
                CostChanged(this, e);
            }
        }

        /// <summary>
        /// Takes row first, while HasBlock and GetBlock take the column first. Results are cached
        /// per block until OnBlockChanged or OnMetadataChanged drops them; cells outside the grid
        /// or without a block give an empty list.
        /// </summary>
        public List<ConflictBlock> GetConflicts(int row, int column)
        {
            List<ConflictBlock> result = new List<ConflictBlock>();

            if (!HasBlock(column, row))
            {
                return result;
            }

            GridBlock block = GetBlock(column, row);

            if (block == null)
            {
                return result;
            }

            if (!conflicts.TryGetValue(block, out result))
            {
                result = GetConflictSpots(block, row, column);
                conflicts[block] = result;
            }
 
            return result;
        }

        /// <summary>
        /// True when the block holds any reference of the current version, whatever its plan; a
        /// null block gives false.
        /// </summary>
        bool SpotContains(GridBlock block, TrailerPlacementMethod placement)
        {
            if (block == null)
                return false;

            var phonogram = block.Phonograms.FindReference(ph => ph.Version == CurrentVersion);
            return phonogram != null;
        }

        /// <summary>
        /// In MediaplanGrid mode the list is returned whole when at least one spot belongs to this
        /// plan; otherwise removing every spot of other plans leaves it empty. Any other grid type
        /// keeps every spot.
        /// </summary>
        List<Phonogram> GetCurrentMpSpots(IList<PhonogramRelease> allPhonogramsReleases)
        {
            //все спотов, которые попадают в блоки
            var allspots = new List<Phonogram>(Algorithms.Convert(allPhonogramsReleases, r => r.Phonogram.GetLocalSpot(mediaPlan.Schedule)));

            switch (MediaGridViewType)
            {
                case MediaGridType.MediaplanGrid:
                    if(allspots.Exists(ph => mediaPlan.Id == ph.MediaPlan.Id))
                        return allspots;                    
                    else
                    {
                        allspots.RemoveAll(ph => mediaPlan.Id != ph.MediaPlan.Id);
                        return allspots;                                           
                    }
                default:
                    return allspots; //специально уточнено, что правила распространяются на все спотов, а не только на спотов из сетки расписаний
            }
        }

        /// <summary>
        /// Computes a block's conflicts from the active spots of all plans, this plan's subset, the
        /// overflow margin and the placement counts, and hands them to SpotConflicts.GetConflicts.
        /// A failed block stops early with a single FailBlock entry.
        /// </summary>
        public List<ConflictBlock> GetConflictSpots(GridBlock block, int row, int column)
        {
            List<ConflictBlock> result = new List<ConflictBlock>();
            
            if (this.IsBlockFail(block))
            {
                result.Add(new ConflictBlock(-11, Conflicts.FailBlock));
                return result;
            }


            MediaPlannerComponentSettings settings = this.MediaGrid.Component.Settings; 

            // Set only for a federal schedule: the local schedule whose spots run longest is kept
            // in the active set.
            int? dontExcludeScheduleId = GetTrafficLongestScheduleId(block);
            List<PhonogramRelease> allPhonogramsReleases = GetActiveSpots(GetPhonogramReleases(block, true, null, dontExcludeScheduleId), dontExcludeScheduleId);       
            List<Phonogram> currentMpSpotsReleases = GetCurrentMpSpots(allPhonogramsReleases);

            int defaulMsgPeriod = (int)this.mediaGrid.Component.CallbackTable.GetDefaultFrequency();
            // Overflow margin in milliseconds: summed spot durations minus the block length, plus
            // the static-spot time and, when that check is on, the block's run time; the margin is
            // passed negated. Example: 20 s and 25 s give 45000, a 30000 ms block leaves 15000, no
            // static time, so -15000 is passed. A federal schedule measures all active spots,
            // others only this plan's.
            int minTimeDiff = GetPhonogramsDuration(MediaPlan.Schedule.IsFederalSchedule ? GetPhonogramsFromRelease(allPhonogramsReleases) : currentMpSpotsReleases, false) - block.Duration;
            minTimeDiff += MediaPlanUtils.GetStaticBlockValue(MediaPlan.Network.Id, new List<StaticBlock>(settings.StaticSpotsInBlock.ToArray()));

            if (settings.UseStaticSpotsInBlockCheck)
            {
                minTimeDiff += block.RunTime;
            }

            // Count of active spots per placement method; two FirstInBlock and one ClockBound give
            // FirstInBlock 2 and ClockBound 1.
            Dictionary<TrailerPlacementMethod, int> count_placements = allPhonogramsReleases.Select(x => x.PlacementMethod).GroupBy(x => x).ToDictionary(x => x.Key, y => y.Count());
            List<Phonogram> allPhonograms = allPhonogramsReleases.Select(x =>x.Phonogram).ToList();
            // With maxDuration 0 and type 0 this only asks whether two different spots in this
            // plan's list share a non-empty Cast.
            var voiceRepeatFlag = TimeRepeatableConflictsCrossBlocks(currentMpSpotsReleases, block, row, column, 0, 0, 1);
            result.AddRange(SpotConflicts.GetConflicts(block, allPhonograms, settings, defaulMsgPeriod, -minTimeDiff, count_placements, currentMpSpotsReleases, voiceRepeatFlag, DoClosedDay, 
                                                       CheckedAttributesIds, CheckedDisallowDuplicateAttributesIds, currentMpSpotsReleases, true));
            return result;
        }

        /// <summary>
        /// For a federal-schedule plan, groups the block's version-1 references that share a
        /// schedule with this plan by local schedule and returns the schedule id with the largest
        /// summed Duration. It returns null for a non-federal plan or when nothing qualifies. A
        /// federal plan's reference counts under every non-federal schedule of its plan, any other
        /// under its plan's schedule. Example: schedule 7 with 20 and 30, schedule 9 with 40 gives
        /// 7.
        /// </summary>
        private int? GetTrafficLongestScheduleId(GridBlock block, bool check_only_current_mediaplan = false)
        {
            if (!this.MediaPlan.Schedule.IsFederalSchedule)
                return null;
            
            var version = 1;

            var phonograms_references_list = GetPhonogramIndices(block, true)
                .Select(index => block.Phonograms[index]).Where(x =>x.Version== version && this.MediaPlan.ScheduleItems.Any(y=>x.Value.MediaPlan.ScheduleExists(y.Id))).ToList();
               
            Dictionary<int, List<ReferenceSet<Phonogram>.ReferenceItem>> dict = new Dictionary<int, List<ReferenceSet<Phonogram>.ReferenceItem>>();

            foreach (var phonogram_reference in phonograms_references_list)
            {
                if (!check_only_current_mediaplan || phonogram_reference.Value.MediaPlan.Id == MediaPlan.Id)
                {
                    if (phonogram_reference.Value.MediaPlan.Schedule.IsFederalSchedule)
                    {
                        foreach (var sched in phonogram_reference.Value.MediaPlan.ScheduleItems)
                        {
                            if (!sched.IsFederalSchedule)
                            {
                                if (!dict.ContainsKey(sched.Id))
                                    dict[sched.Id] = new List<ReferenceSet<Phonogram>.ReferenceItem>();
                                dict[sched.Id].Add(phonogram_reference);
                            }
                        }
                    }
                    else
                    {
                        int scheduleId = phonogram_reference.Value.MediaPlan.Schedule.Id;
                        if (!dict.ContainsKey(scheduleId))
                            dict[scheduleId] = new List<ReferenceSet<Phonogram>.ReferenceItem>();

                        dict[scheduleId].Add(phonogram_reference);
                    }
                }
            }

            // OrderByDescending keeps equal totals in input order, so ties go to whichever key the
            // dictionary enumerates first.
            var longest = dict.Select(g => new ScheduleDuration<int, int>(g.Key, g.Value.Sum(y => y.Value.Duration))).OrderByDescending(x => x.TotalDuration).FirstOrDefault();

            return longest != null ? longest.ScheduleId : (int?) null;
        }

        /// <summary>
        /// Looks for two different spots that repeat the same Cast (type 0) or DDB_ID (other
        /// types). With maxDuration at most 0, any pair with equal non-empty Cast, or equal DDB_ID,
        /// counts. Otherwise a pair counts only while the running duration total stays within
        /// maxDuration. If nothing is found, the repeat setting is positive and maxDuration exceeds
        /// the block length, neighbouring blocks are searched too.
        /// </summary>
        private bool TimeRepeatableConflictsCrossBlocks(List<Phonogram> spots, GridBlock block, int row, int column, int maxDuration, int type, int cursor)
        {
            MediaPlannerComponentSettings settings = this.MediaGrid.Component.Settings;
            // maxExceeded means the block alone already covers maxDuration, so no neighbour search
            // is needed; with maxDuration 0 and a non-negative block length it is always true.
            bool maxExceeded = maxDuration <= block.Duration;

            // period is shared by every predicate call in the loop below, so it grows across all
            // compared pairs rather than starting again for each spot.
            int period = 0;
            foreach (var spot in spots)
            {
                if (spots.Exists(delegate(Phonogram phItem)
                    {
                        if (maxDuration <= 0 && spot != phItem)
                        {
                            return (type == 0) ? (!string.IsNullOrEmpty(spot.Cast) && !string.IsNullOrEmpty(phItem.Cast) && (spot.Cast == phItem.Cast)) :
                            (spot.DDB_ID == phItem.DDB_ID);
                        }
                        if (spot != phItem)
                        {
                            period += spot.Duration;
                        }
                        return (type == 0) ? (spot != phItem && period <= maxDuration && spot.Cast == phItem.Cast) :
                        (spot != phItem && period <= maxDuration && spot.DDB_ID == phItem.DDB_ID);
                    }))
                {
                    return true;
                }                
            }


            if (settings.VoiceRepeatCheck.Value > 0 && !maxExceeded)
            {
                return CheckNextBlockForConflicts(spots, row, column, block.Duration, maxDuration, type, cursor);
            }

            return false;
        }

        /// <summary>
        /// Checks one neighbouring block: compares each checked spot with that block's current-plan
        /// spots by Cast or DDB_ID. spotPeriod starts at the distance already covered and grows by
        /// the checked spot's duration for each comparison with a different spot; a match within
        /// maxDuration is a conflict.
        /// </summary>
        private bool ContainsVoiceRepeatConflict(List<Phonogram> checkedSpots, GridBlock checkedBlock, int curDurationPos, int maxDuration, int type)
        {
            var checkReleases = GetPhonogramReleases(checkedBlock, true);
            List<Phonogram> currentMpSpotsReleases = GetCurrentMpSpots(checkReleases);
            int spotPeriod = curDurationPos;
            foreach (var spot in checkedSpots)
            {
                if (currentMpSpotsReleases.Exists(delegate (Phonogram phItem)
                    {
                        if (spot != phItem)
                        {
                            spotPeriod += spot.Duration;
                        }
                        return (type == 0) ? (spotPeriod <= maxDuration && spot.Cast == phItem.Cast) :
                        (spotPeriod <= maxDuration && spot.DDB_ID == phItem.DDB_ID);
                    }))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the rows of the same column, downward when cursor is positive and upward
        /// otherwise, until the grid edge, an empty cell, a conflict, or the accumulated block
        /// length reaching maxDuration. Example: starting with 30000 ms covered and maxDuration
        /// 60000, the next 30000 ms block is checked, the total reaches 60000 and the walk stops.
        /// </summary>
        private bool CheckNextBlockForConflicts(List<Phonogram> checkedSpots, int row, int column, int curDurationPos, int maxDuration, int type, int cursor)
        {
            int currentCol = column;
            int currentRow = row;
            int spotCurDuration = curDurationPos;
            while (currentRow < RowsCount)
            {
                if (cursor > 0)
                    currentRow += 1;
                else
                    currentRow -= 1;

                if (!HasBlock(currentCol, currentRow))
                {
                    break;
                }
                GridBlock block = GetBlock(currentCol, currentRow);
                if (block == null)
                {
                    break;
                }
                else
                {
                    if (ContainsVoiceRepeatConflict(checkedSpots, block, spotCurDuration, maxDuration, type))
                        return true;
                    spotCurDuration += block.Duration;
                    if (spotCurDuration >= maxDuration)
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Total in milliseconds: each spot's seconds times 1000, or, when that is zero, the
        /// helper's default duration for its template. checkForTariffication uses PlannedDuration
        /// instead of Duration. Example: 15 s and 20 s give 35000.
        /// </summary>
        public override int GetPhonogramsDuration(IEnumerable<Phonogram> phonograms, bool checkForTariffication = false)
        {
            int totalDuration = 0;
            foreach (Phonogram ph in phonograms)
            {
                int dur = checkForTariffication ? ph.PlannedDuration : ph.Duration;
                totalDuration += dur == 0 ? MediaPlannerControlHelper.GetDefaultSpotDuration(this.MediaGrid.Component, ph.Type.Template) : dur * 1000;
            }
            return totalDuration;
        }

        /// <summary>
        /// Same sum as GetPhonogramsDuration, but only over spots whose plan status is exactly
        /// Reserved; feeds the extended occupation figure.
        /// </summary>
        private int GetReservedPhonogramsDuration(IEnumerable<Phonogram> phonograms)
        {
            int totalDuration = 0;
            foreach (Phonogram ph in phonograms)
            {
                if (ph.MediaPlan.Status == MediaPlanStatus.Reserved)
                {
                    int dur = ph.Duration;
                    totalDuration += dur == 0 ? MediaPlannerControlHelper.GetDefaultSpotDuration(this.MediaGrid.Component, ph.Type.Template) : dur * 1000;
                }
            }
            return totalDuration;
        }

        /// <summary>
        /// Raises BlockChanged alone, without clearing caches or marking the block modified, and
        /// regardless of an open batch.
        /// </summary>
        private void RefreshBlock(int row, int column)
        {
            if (BlockChanged != null)
            {
                BlockChanged(this, new MediaBlockEventArgs(row, column));
            }
        }
	    #endregion

        /// <summary>
        /// Clears every cache and redraws, passing the current version range to metadata listeners.
        /// </summary>
        public void RefreshMetadata()
        {
            OnMetadataChanged(new UpdateVersionEventArgs(fromVersion, toVersion));
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Redraw only; the caches are kept.
        /// </summary>
        public void RefreshAll()
        {
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the releases that count toward occupation for this plan and orders them by
        /// SortPosition. List.Sort is not stable, so releases with equal SortPosition may change
        /// their relative order.
        /// </summary>
        private List<PhonogramRelease> GetActiveSpots(IList<PhonogramRelease> spotReleases, int? dontExcludeScheduleId = null)
        {
            var releases = new List<PhonogramRelease>(spotReleases);
            List<PhonogramRelease> spotsInPlan = releases.FindAll(
                delegate(PhonogramRelease phRel)
                {
                    if (phRel.MediaPlan == MediaPlan)//Если спот относится к данному медиаплану, вернем его для показа на блоке
                        return true;
                    if (phRel.MediaPlan.Version == 0)//Проект не участвует в расчете кубиков.
                        return false;
                    // When this plan is at version 1, other plans at a different version are left
                    // out.
                    if (phRel.MediaPlan.Version != MediaPlan.Version && MediaPlan.Version == 1)
                        return false;
                    if (phRel.MediaPlan.Schedule == null || MediaPlan.Schedule == null)
                        return false;
                    if (phRel.MediaPlan.ScheduleExists(MediaPlan.Schedule.Id) ) //если спот относится к одному расписанию с делающимся расчетом
                       return true;

                    // Spots whose plan fails ScheduleExists for this plan are excluded; the
                    // remaining ones count only when their plan's schedule is
                    // dontExcludeScheduleId.
                    if (!phRel.MediaPlan.ScheduleExists(MediaPlan))
                        return false;
                    if (dontExcludeScheduleId != null)
                        return phRel.MediaPlan.Schedule.Id == dontExcludeScheduleId;
                    return false;
                }
            );

            spotsInPlan.Sort(delegate(PhonogramRelease x, PhonogramRelease y)
            {
                return x.SortPosition.CompareTo(y.SortPosition);
            });

            return spotsInPlan;
        }

        /// <summary>
        /// Gathers what the cell renderer needs: fill state, conflict flag, highlighted placement,
        /// occupied, extended, free and run seconds, trailer icons and the broadcast warning.
        /// Occupation uses the same active-spot set as the conflict checks, narrowed further to the
        /// longest local schedule and, under OnlyCurrentSpots, to this plan.
        /// </summary>
        public MediaBlockInfo GetMediaBlock(int row, int column)
        {         
            GridBlock block = GetBlock(column, row);

            int? dontExcludeScheduleId = GetTrafficLongestScheduleId(block);

            List<PhonogramRelease> spotReleases = GetActiveSpots(GetPhonogramReleases(block, true, null, dontExcludeScheduleId), dontExcludeScheduleId);

            if (dontExcludeScheduleId != null)
                //спотов из другого плана не считаем
                spotReleases.RemoveAll(x => !x.Phonogram.MediaPlan.ScheduleExists(dontExcludeScheduleId.Value));

            if (blockOccupationType == BlockOccupationType.OnlyCurrentSpots)
                spotReleases.RemoveAll(x => x.MediaPlan.Id != mediaPlan.Id);


            List<Phonogram> phonograms = GetPhonogramsFromRelease(spotReleases);
            int duration = GetPhonogramsDuration(phonograms);

            MediaBlockFillType drawType = MediaBlockFillType.NoBlock;

            // A missing block that is not marked failed stays NoBlock.
            if (block != null && !IsBlockFail(block))
            {
                if (phonograms.Count > 0)
                {
                    // Full once the spots fill or exceed the block: a 30000 ms block with 30000 ms
                    // of spots is Full, with 25000 ms it is Partial.
                    drawType = block.Duration - duration <= 0 ? MediaBlockFillType.Full : MediaBlockFillType.Partial;
                }
                else
                {
                    drawType = MediaBlockFillType.Empty;
                }

                // An empty weekend block is drawn as Weekend alone. A non-empty one keeps
                // its fill state and gets the flag added.
                if (drawType == MediaBlockFillType.Empty && (block.DateTime.DayOfWeek == DayOfWeek.Saturday || block.DateTime.DayOfWeek == DayOfWeek.Sunday))
                    drawType = MediaBlockFillType.Weekend;


                if (drawType != MediaBlockFillType.Empty && (block.DateTime.DayOfWeek == DayOfWeek.Saturday || block.DateTime.DayOfWeek == DayOfWeek.Sunday))
                {
                    drawType |= MediaBlockFillType.Weekend;
                }

                // A closed day replaces every other fill state, the weekend flag included.
                if (IsDayClosed(block))
                {
                    drawType = MediaBlockFillType.Closed;
                }

            }
            else if (IsBlockFail(block))
            {
                drawType = MediaBlockFillType.FailBlock;
            }

            // The shown run time is the block's own run time, when that setting is on, plus the
            // network's static-spot value; the free time is block length minus occupied length and
            // can be negative.
            var static_block = MediaPlanUtils.GetStaticBlockValue(mediaPlan.Network.Id, new List<StaticBlock>(mediaGrid.Component.Settings.StaticSpotsInBlock.ToArray()));
            int block_left_time = block == null ? 0 : block.Duration - duration;
            int block_run_time = (block != null && mediaGrid.Component.Settings.UseStaticSpotsInBlockCheck) ? block.RunTime : 0;
            block_run_time += static_block;
            IList<TrailerInfo> conflictsIcons;

            // The icons come from GetCellTrailers, which yields entries only for this plan's
            // spots.
            if (!blockOccupation)
            {
                conflictsIcons = new TrailerInfo[0];
            }
            else
            {
                conflictsIcons = new List<TrailerInfo>(GetCellTrailers(spotReleases));
            }

            // Computing this flag also fills the conflict cache for the cell.
            bool conflictsMark = GetConflicts(row, column).Count > 0;
            bool mediaPlansMark = phonograms.Exists(delegate(Phonogram ph) { return ph.MediaPlan == mediaPlan; });
       
            // -1 means no highlight. A placement value is looked for as highLightPlacementPosition
            // plus one, so position 0 looks for value 1; if that value is absent but some spot's
            // placement is at or above FirstInBlock, position 0 is highlighted.
            int highLightPlacement = -1;
            if (phonograms.Count > 0)
            {
                if (ContainsPlacement(spotReleases, (TrailerPlacementMethod)(highLightPlacementPosition + 1)))
                {
                    highLightPlacement = highLightPlacementPosition;
                }
                else if (GetMaxPlacement(spotReleases) >= TrailerPlacementMethod.FirstInBlock)
                {
                    highLightPlacement = 0;
                }
 
               
            }

            float scale = mediaGrid.Component.Settings.HorizontalGridScaleValue;
            // Milliseconds are converted to whole seconds with Math.Round's default rounding to
            // even: 14500 gives 14 and 15500 gives 16.
            int reservedSecs = (int)Math.Round(duration / 1000.0);

            int reservedExtendedSecs = 0;

   
            if (mediaGrid.Component.Settings.OccupationTimeExtendedInfo)
            {
                reservedExtendedSecs = (int)Math.Round(GetReservedPhonogramsDuration(phonograms) / 1000.0);
            }
            int leftSecs = (int)Math.Round(block_left_time / 1000.0);
            int runSecs = (int)Math.Round(block_run_time / 1000.0);
            bool fillingmode = mediaGrid.Component.Settings.FillingProgressEnabled;
            float fillingScale = mediaGrid.Component.Settings.FillingProgressScale;

            // Flags a block that has no broadcast id while a broadcast filter is set and none of
            // the filter items has an Id equal to the block's.
            bool missingBroadcast = (block != null) && (!block.BroadcastId.HasValue) && Broadcasts.BroadcastItems.Any()
                && Broadcasts.BroadcastItems.All(x => x.Id != block.BroadcastId);

            return new MediaBlockInfo(drawType, conflictsMark, highLightPlacement, reservedSecs, reservedExtendedSecs, leftSecs, runSecs, 
                                      blockOccupationType, conflictsIcons, MediaPlan.Id, mediaPlansMark, scale, fillingmode, fillingScale, missingBroadcast);
        }

        /// <summary>
        /// Version 0 never counts as closed; other versions use the base rule.
        /// </summary>
        public override bool IsDayClosed(GridBlock block)
        {
            if (CurrentVersion == 0)
            {
                return false;
            }
            else
            {
                return base.IsDayClosed(block);
            }
        }

        /// <summary>
        /// Highest placement value among the releases, starting from ClockBound, so an empty list
        /// returns ClockBound.
        /// </summary>
        private TrailerPlacementMethod GetMaxPlacement(IList<PhonogramRelease> releases)
        {
            TrailerPlacementMethod result = TrailerPlacementMethod.ClockBound;
            foreach (var release in releases)
            {
                result = (TrailerPlacementMethod)Math.Max((int)result, (int)release.PlacementMethod);
            }
            return result;
        }

        private bool ContainsPlacement(IList<PhonogramRelease> releases, TrailerPlacementMethod item)
        {
            foreach (var release in releases)
            {
                if (release.PlacementMethod == item)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Lazily yields one icon for each release of this plan. With showAir the icon carries
        /// release state and no version; otherwise it carries version and bonus. The plan number is
        /// passed minus one.
        /// </summary>
        private IEnumerable<TrailerInfo> GetCellTrailers(IList<PhonogramRelease> releases)
        {
            MediaPlannerComponentSettings settings = this.MediaGrid.Component.Settings;
            foreach (var release in releases)
            {
                Phonogram ph = release.Phonogram;
                if (ph.MediaPlan != this.MediaPlan)
                {
                    continue;
                }

                if (showAir)
                {
                    yield return new TrailerInfo(release.PlanNumber - 1, null,
                        release.Released, false, (int)release.PlacementMethod, release.ReferenceItemNumber,
                        settings.AlphaIdentifierCheck);
                }
                else
                {
                    yield return new TrailerInfo(release.PlanNumber - 1, release.Version, null,
                        release.Bonus, (int)release.PlacementMethod, release.ReferenceItemNumber,
                        settings.AlphaIdentifierCheck);
                }
            }
        }

        /// <summary>
        /// Counts this plan's shown spots over every block of the day, hidden rows included, and
        /// caches the string until the column is invalidated.
        /// </summary>
        public string GetColumnSummary(int column)
        {
            string result = columnSummary[column];
            if (result == null)
            {
                DateTime date = beginDate.AddDays(column);
                int phCount = 0;

                using (GridBlockList day = mediaGrid[date])
                {
                    foreach (GridBlock block in day)
                    {
                        phCount += GetPhonograms(block, false).Count;
                    }
                }

                result = phCount.ToString();
                columnSummary[column] = result;
            }

            return result;
        }

	    /// <summary>
	    /// Row label runs from the block's begin time of day to that time plus its duration in
	    /// milliseconds; 08:00 and 90000 ms give 08:00 to 08:01:30.
	    /// </summary>
	    private MediaPlanRow GridBlockToRow(GridBlock block)
	    {
		    TimeSpan start = block.GetBeginTime().TimeOfDay;
		    TimeSpan end = start + TimeSpan.FromMilliseconds(block.Duration);

		    return new MediaPlanRow(start, end, MediaPlannerUtils.GridBlockTypeToString(block.Type), IsBlockFail(block));
	    }

        #region IMediaPlanSource Members

        /// <summary>
        /// A cell can be dragged only when moves are allowed and its block shows at least one spot
        /// of this plan.
        /// </summary>
        public bool IsDragSource(int row, int column)
        {
            if (!AllowMove)
                return false;

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return false;
            }

            return GetPhonograms(block, false).Count > 0;
        }

        /// <summary>
        /// Runs the base check, rejects failed blocks and, with an alert, closed days, then asks
        /// the block to accept the spot for each schedule: this view's schedule for a Local plan,
        /// every plan schedule otherwise. The first refusal sends its alert and returns false; a
        /// non-empty alert on acceptance is still sent and checking continues.
        /// </summary>
        public override bool CanAddSpot(GridBlock dest, ReferenceSet<Phonogram>.ReferenceItem newPhonogram)
        {
            if (!base.CanAddSpot(dest, newPhonogram))
            {
                return false;
            }

            if (IsBlockFail(dest))
            {
                return false;
            }

            if (IsDayClosed(dest))
            {
                mediaGrid.Component.SendAlert(String.Format(Resources.AlertAddingBlockIsClosed));
                return false;
            }

            MediaPlannerComponentSettings settings = mediaGrid.Component.Settings;

            List<Schedule> scheduleList = new List<Schedule>();
            if (MediaPlan.PlanType == MediaPlanType.Local)
                scheduleList.Add(Schedule);
            else
                scheduleList.AddRange(MediaPlan.ScheduleItems);
            foreach (Schedule schedule in scheduleList)
            {
                string alert;
                if (!dest.CanAddSpot(newPhonogram, settings, this.AllowAddToOverflowBlock, CheckedDisallowDuplicateAttributesIds, schedule.Id, out alert))
                {
                    mediaGrid.Component.SendAlert(alert);
                    return false;
                }
                else if (!string.IsNullOrEmpty(alert))
                {
                    mediaGrid.Component.SendAlert(alert);
                }
            }


            return true;
        }

        /// <summary>
        /// Drops stay within one day, and the target cell must have a block with a positive Id.
        /// </summary>
        public bool CanDrop(int fromRow, int fromColumn, int toRow, int toColumn)
        {
            if (fromColumn != toColumn)
            {
                return false;
            }

            GridBlock block = GetBlock(toColumn, toRow);
            return block != null && block.Id > 0;
        }

        /// <summary>
        /// A release can move only within its day, only in toVersion, and only when it belongs to
        /// this plan unless editing other plans is allowed. Neither day may be closed, and the
        /// destination must accept the reference found for the release in the source cell.
        /// </summary>
        public bool CanMove(int sourceRow, int sourceColumn, PhonogramRelease release, int destRow, int destColumn, PhonogramRelease beforeRelease)
        {
            if (!AllowMove || (!EditOthersMediaplans && release.Phonogram.MediaPlan != MediaPlan) || sourceColumn != destColumn || release.Version != this.toVersion)
                return false;

            GridBlock sourceBlock = GetBlock(sourceColumn, sourceRow);
            if (sourceBlock == null)
            {
                return false;
            }

            GridBlock destBlock = GetBlock(destColumn, destRow);

            if (destBlock == null)
            {
                return false;
            }
            if (IsDayClosed(sourceBlock) || IsDayClosed(destBlock))
            {
                return false;
            }

            return CanAddSpot(destBlock, GetSpotRefrence(sourceRow, sourceColumn, release));
        }

        /// <summary>
        /// True when removal is allowed for this spot's plan and the block holds a reference to
        /// exactly this spot in the given version.
        /// </summary>
        public bool CanRemoveTrailer(int row, int column, Phonogram trailer, int version)
        {
            if (!AllowRemove || (!EditOthersMediaplans && trailer.MediaPlan != MediaPlan))
                return false;

            GridBlock block = GetBlock(column, row);

            if (block == null)
            {
                return false;
            }


            ReferenceSet<Phonogram>.ReferenceItem reference = block.Phonograms.FindReference(delegate(ReferenceSet<Phonogram>.ReferenceItem phRef)
            {
                return phRef.Value == trailer && phRef.Version == version;
            });

            return reference != null;
        }

        /// <summary>
        /// Moves every spot of this plan in toVersion that CanMove accepts from the source block to
        /// the destination block of the same day. Clones are added to the destination first, then
        /// each original is removed through RemoveTrailer; the destination is re-sorted and both
        /// cells are reported changed. OnBeforeSpotChanged can veto the whole operation.
        /// </summary>
        public void DoDragAndDrop(int fromRow, int fromColumn, int toRow, int toColumn)
        {
            if (fromColumn != toColumn)
            {
                return;
            }
            if (OnBeforeSpotChanged != null && !(OnBeforeSpotChanged()))
                return;

            GridBlock sourceBlock = GetBlock(fromColumn, fromRow);
            if (sourceBlock == null)
            {
                return;
            }

            GridBlock destBlock = GetBlock(toColumn, toRow);
            if (destBlock == null)
            {
                return;
            }

            if (IsDayClosed(sourceBlock))
            {
                return;
            }
            if (IsBlockFail(destBlock))
            {
                return;
            }
            
            // Set for the whole move and cleared in finally, so listeners can tell drag edits
            // apart even when an exception escapes.
            IsDragAndDropActive = true;
            try
            {


                // Originals are only collected inside the loop and removed afterwards, so the
                // source collection is not changed while it is being enumerated.
                List<ReferenceSet<Phonogram>.ReferenceItem> moved = new List<ReferenceSet<Phonogram>.ReferenceItem>();
                foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in sourceBlock.Phonograms)
                {
                    if (phRef.Value.MediaPlan != mediaPlan || phRef.Version != toVersion)
                    {
                        continue;
                    }

                    if (CanMove(sourceBlock, destBlock, phRef))
                    {
                        moved.Add(phRef);
                        ReferenceSet<Phonogram>.ReferenceItem clone = CloneSpot(phRef);
                        // The clone is bound to the destination block's id before it is inserted.
                        clone.BlockId = destBlock.Id;
                        destBlock.Phonograms.Add(clone);
                    }
                }

                if (moved.Count > 0)
                {
                    foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in moved)
                    {
                        // Removal matches by plan number, plan and version; if any removal fails,
                        // the method returns before re-sorting and before the move events.
                        if (!RemoveTrailer(fromRow, fromColumn, phRef.Value, toVersion, true))
                        {
                            return;
                        }
                    }

                    SortTrailers(destBlock.Phonograms);
                    // Updates the first and last block markers from the two blocks involved.
                    OnTrailersMoved(sourceBlock, destBlock);

                    OnBlockChanged(new MediaBlockEventArgs(fromRow, fromColumn));
                    OnBlockChanged(new MediaBlockEventArgs(toRow, toColumn));
                }
            }
            finally
            {
                IsDragAndDropActive = false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps firstBlock and lastBlock in step with a move, using GridBlock ordering. A block
        /// earlier or later than the current markers simply replaces them, while moving spots away
        /// from a marker block triggers a rescan to find the new marker.
        /// </summary>
        private void OnTrailersMoved(GridBlock sourceBlock, GridBlock destBlock)
        {
            if (sourceBlock != destBlock)
            {
                GridBlock min, max;
                if (sourceBlock < destBlock)
                {
                    min = sourceBlock;
                    max = destBlock;
                }
                else
                {
                    min = destBlock;
                    max = sourceBlock;
                }

                if (min < firstBlock)
                {
                    firstBlock = min;
                }
                else if (min == this.firstBlock)
                {
                    // The old first block may now be empty, so the range is rescanned from its
                    // date up to the later of lastBlock and the moved-to block.
                    firstBlock = FindFirstBlock(firstBlock.Date, GridBlock.Max(lastBlock, max).Date);
                }

                if (max > lastBlock)
                {
                    lastBlock = max;
                }
                else if (max == lastBlock)
                {
                    // Same for the last block, scanning from the updated firstBlock.
                    lastBlock = FindLastBlock(firstBlock.Date, lastBlock.Date);
                }
            }
        }

        /// <summary>
        /// Rescans only when the affected block was a marker; a null result from the first-block
        /// scan means the plan has no spots left, so both markers are cleared.
        /// </summary>
        private void OnTrailersRemoved(GridBlock block)
        {
            if (firstBlock == block)
            {
                firstBlock = FindFirstBlock(firstBlock.Date, lastBlock.Date);
            }
            if (firstBlock == null)
            {
                lastBlock = null;
                return;
            }

            if (lastBlock == block)
            {
                lastBlock = FindLastBlock(firstBlock.Date, lastBlock.Date);
            }
        }

        /// <summary>
        /// Widens the marker range to include block; the first spot ever added sets both markers.
        /// After moving firstBlock the method returns without comparing the block to lastBlock.
        /// </summary>
        private void OnTrailerAdded(GridBlock block)
        {
            if (firstBlock == null || lastBlock == null)
            {
                firstBlock = lastBlock = block;
                return;
            }

            if (block < firstBlock)
            {
                firstBlock = block;
                return;
            }

            if (block > lastBlock)
            {
                lastBlock = block;
            }
        }

        private void OnTrailerChange(GridBlock blok)
        {
        }

        #region Public

        /// <summary>
        /// Removes this plan's references of one version from every cell inside a batch, marking
        /// the touched blocks modified, and returns whether anything was removed. Any exception is
        /// caught and the flag gathered so far is returned.
        /// </summary>
        public bool RemoveAllFromVersion(int version)
        {
            bool someRemoved = false;
            try
            {
                BeginBatchModifications();
                for (int i = 0; i < ColumnsCount; ++i)
                {
                    for (int j = 0; j < RowsCount; ++j)
                    {
                        GridBlock block = GetBlock(i, j);

                        if (block == null)
                        {
                            continue;
                        }

                        // Matches are collected first and removed afterwards because the set
                        // cannot change while it is being enumerated.
                        List<ReferenceSet<Phonogram>.ReferenceItem> release = new List<ReferenceSet<Phonogram>.ReferenceItem>();

                        foreach (ReferenceSet<Phonogram>.ReferenceItem reference in block.Phonograms)
                        {
                            if (reference.Version == version && reference.Value.MediaPlan == mediaPlan)
                            {
                                release.Add(reference);
                            }
                        }

                        foreach (ReferenceSet<Phonogram>.ReferenceItem reference in release)
                        {
                            block.Phonograms.Remove(reference);
                        }

                        if (release.Count > 0)
                        {
                            modifiedBlocks.Add(block);
                        }

                        if (release.Count > 0 && !someRemoved)
                        {
                            someRemoved = true;
                        }
                    }
                }
                EndBatchModifications();
            }
            catch
            {
            }

            return someRemoved;
        }

        /// <summary>
        /// Rebuilds one block's list of this plan's spots in the given version, putting
        /// replacementSpots where replaceableSpot stood. Each entry is checked with TryAddToResult
        /// and the new total must fit; only then are the old spots removed, the new ones added by
        /// plan number and each change logged. Any failed check returns false and leaves the block
        /// as it was.
        /// </summary>
        public bool ChangeTrailers(int row, int column, Phonogram replaceableSpot, IEnumerable<Phonogram> replacementSpots, int version)
        {
            if (mediaPlanEditor == null || !AllowAdd)
            {
                return false;
            }

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return false;
            }

            if (IsDayClosed(block))
            {
                return false;
            }

            List<Phonogram> spotList = block.GetPhonograms(mediaPlan, version);

           var result_changes = new List<KeyValuePair<Phonogram, Phonogram>>(); //список для записи в лог

            List<Phonogram> result = new List<Phonogram>();

            foreach (Phonogram ph in spotList)
            {
                if (ph.Equals(replaceableSpot))
                {
                    foreach (Phonogram replace in replacementSpots)
                    {
                        if (!TryAddToResult(block,result, replace, ph,result_changes))
                        {
                            return false;
                        }
                    }
                }
                else if (!TryAddToResult(block,result, ph, ph,result_changes))
                {
                    return false;
                }
            }

            // An empty result, such as a block with no spots of this plan in that version, returns
            // false without touching the block.
            if(result.Count == 0)
            {    return false; }
            else//проверяем, что переставляемые ролики вообще влезут в блок
            {
                // The fit check wraps the summed duration of the new list in a temporary phonogram
                // of the same plan and asks AllowAddToOverflowBlock whether it fits, passing the
                // block's current occupied time negated.
                TextPhonogram tmpTextPh = new TextPhonogram();
                tmpTextPh.Text = "tmpTextPh";
                tmpTextPh.Duration = result.Sum(x => x.Duration);
                Phonogram ph_block = new Phonogram(null);
                ph_block.MediaPlan = result[0].MediaPlan;
                ph_block.InnerPhonograms.Add(null,null, tmpTextPh );


                var block_durarion = GetPhonogramDuration(block);
                if(!AllowAddToOverflowBlock(block, ph_block, -block_durarion))
                {
                    mediaGrid.Component.SendAlert(String.Format(Resources.AlertBlockOverflow, block.DateTime.ToString()));
                    return false;
                }
            }
           

            // The old spots are removed first; AddTrailer then re-adds each one by plan number and
            // runs its own checks, sorting, events and log entry for every spot.
            RemoveTrailers(row, column);

            foreach (Phonogram ph in result)
            {
                AddTrailer(row, column, ph.PlanNumber);
            }

            // One log line per entry, recording both the original spot and the spot now in its
            // place.
            foreach (var change in result_changes)
            {
                System.Text.StringBuilder log_builder = new System.Text.StringBuilder();
                log_builder.AppendFormat("@ Replace spot result @ Mediaplan={0}({1}), ", this.mediaPlan.Id, this.mediaPlan.Name);
                log_builder.AppendFormat("Contractor={0}({1}), ", this.mediaPlan.Covenantee.Id, this.mediaPlan.Covenantee.Name);          
                log_builder.AppendFormat("Position={0}, ", block.DateTime.ToString());
                log_builder.AppendFormat("SpotFrom={0}({1}), ", change.Value.Id, change.Value.Text);
                log_builder.AppendFormat("SpotTo={0}({1})", change.Key.Id, change.Key.Text);

                this.mediaGrid.Component.WriteLog(log_builder.ToString(), Utilities.Actions.SpotsReplaced);
            }
           

            return true;
        }


        /// <summary>
        /// Checks one spot against the list being built and against the block, sending an alert and
        /// returning false on the first rule set to Disallow that it breaks: duplicated disallowed
        /// attributes, broadcast mismatches in either direction, a second copy of the same spot, or
        /// a fixed placement already taken for one of the plan's schedules. On success the spot is
        /// appended and paired with the spot it replaces for the log.
        /// </summary>
        bool TryAddToResult(GridBlock block, List<Phonogram> spotsChanging, Phonogram spot, Phonogram existingSpot, List<KeyValuePair<Phonogram, Phonogram>>  changedSpotsForLog)
        {
            MediaPlannerComponentSettings settings = this.MediaGrid.Component.Settings;

            if (SpotConflicts.GetAttributeConflicts(spotsChanging, this.CheckedDisallowDuplicateAttributesIds, spot).Any())
            {
                mediaGrid.Component.SendAlert(String.Format(Resources.AlertAttributeDuplicate, ""));
                return false;
            }

            if(settings.PhonogramBroadcastNotEqualsToBlockBroadcast == ConflictWorkType.Disallow)
            if (SpotConflicts.GetBroadcastEqualsConflict(block, settings, new List<Phonogram>() { spot }).Any())
            {
                mediaGrid.Component.SendAlert(Resources.AlertBroadcastNotEqualError);
                return false;
            }

            if(settings.PhWithBroadcastInBlockWithoutBroadcast == ConflictWorkType.Disallow)
            if (SpotConflicts.GetPhWithBroadcastInBlockWithoutBroadcastConflict(block, settings, new List<Phonogram>() { spot }).Any())
            {
                mediaGrid.Component.SendAlert(Resources.AlertBlocWithoutBroadcastError);
                return false;
            }

            if (settings.PhWithoutBroadcastInBlockWithBroadcast == ConflictWorkType.Disallow)
           if (SpotConflicts.GetPhWithoutBroadcastInBlockWithBroadcastConflict(block, settings, new List<Phonogram>() { spot }).Any())
            {
                mediaGrid.Component.SendAlert(Resources.AlertPhWithoutBroadcastError);
                return false;
            }

            // The duplicate check compares against spots already accepted in this call, not
            // against the block's current contents.
            if (settings.SeveralSpotsInBlock == ConflictWorkType.Disallow && spotsChanging.Contains(spot))
            {
                mediaGrid.Component.SendAlert(String.Format(Resources.AlertSpotDuplicateError, existingSpot.DDB_ID, existingSpot.Text));
                return false;
            }
            // For placements at or above FirstInBlock, any other current-version reference in the
            // block that holds the same placement for one of the plan's schedules blocks the
            // change; the spot being replaced is skipped by Id.
            if (settings.SpotsWithSamePositions == ConflictWorkType.Disallow && spot.PlacementMethod >= TrailerPlacementMethod.FirstInBlock)
            {
                var scheds = new List<Schedule>();
                if (this.mediaPlan.PlanType == MediaPlanType.Local)
                    scheds.Add(this.mediaPlan.Schedule);
                else
                    scheds.AddRange(this.mediaPlan.ScheduleItems);
                foreach (var item in scheds)
                {
                    bool placementTaken = block.Phonograms.Exists(x => x.Version == this.CurrentVersion     
                                                    && x.Value.Id != existingSpot.Id
                                                    && x.ContainsParam(item.Id)
                                                    && x[item.Id].Placement == spot.PlacementMethod);
                    if (placementTaken)
                    {
                        var message = string.Format(Resources.Str_SpotsWithSamePositions2, block.DayOffset.ToString(), item.Name.ToString());
                        mediaGrid.Component.SendAlert(message);
                        return false;
                    }
                   
                }
               
            }

            spotsChanging.Add(spot);
            changedSpotsForLog.Add(new KeyValuePair<Phonogram, Phonogram>(spot,existingSpot));
            return true;
        }

        /// <summary>
        /// Passes -1 as the reference number, which matches every reference.
        /// </summary>
        public void SetPhonogramReleased(int row, int column, int? planNumber, bool? value)
        {
            SetPhonogramReleased(row, column, planNumber, value, -1);
        }

        /// <summary>
        /// Sets the release state on one reference for the spot's current schedule: true stamps the
        /// block's date and time as the release date, false or null clears it. A current schedule
        /// id of -1 writes the state for every schedule of the plan as well. The change is logged,
        /// recorded for RestoreSpotStates and reported for the cell; ReadOnly and the editor are
        /// not checked here.
        /// </summary>
        public void SetSpotReleased(int row, int column, ReferenceSet<Phonogram>.ReferenceItem phRef, bool? value)
        {
            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return;
            }

            Phonogram ph = phRef.Value;
            var positionAttr = phRef[ph.CurrentSchedule.Id];
            positionAttr.Released = value;


            if (value.HasValue && value.Value)
            {
                positionAttr.ReleaseDate = block.DateTime;
            }
            else
            {
                positionAttr.ReleaseDate = null;
            }

            // A current schedule id of -1 means the attributes are kept for each of the plan's
            // schedules, so each one gets the same state.
            if (phRef.Value.CurrentSchedule.Id == -1)
            {
                foreach (var sch in phRef.Value.MediaPlan.ScheduleItems)
                {
                    positionAttr = phRef[sch.Id];
                    positionAttr.Released = value;

                    if (value.HasValue && value.Value)
                    {
                        positionAttr.ReleaseDate = block.DateTime;
                    }
                    else
                    {
                        positionAttr.ReleaseDate = null;
                    }
                }
            }


            WriteSpotPropertiesChangedToLog(block, phRef);
            AddSpotStateToRecycle(row, column, phRef);
            OnBlockChanged(new MediaBlockEventArgs(row, column));
        }

        /// <summary>
        /// Log line with plan, contractor, schedule, spot, position and the current release, bonus
        /// and placement values read for the spot's current schedule.
        /// </summary>
        private void WriteSpotPropertiesChangedToLog(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem phRef)
        {
            Phonogram ph = phRef.Value;
            var positionAttr = phRef[ph.CurrentSchedule.Id];
            MediaPlan mp = ph.MediaPlan;
            var log_builder = new System.Text.StringBuilder();
            log_builder.AppendFormat("@ Change spot properties @ Mediaplan={0}({1}), ", mp.Id, mp.Name);
            log_builder.AppendFormat("Contractor={0}({1}), ", mp.Covenantee.Id, mp.Covenantee.Name);
            log_builder.AppendFormat("Schedule={0}({1}), ", ph.CurrentSchedule.Id, ph.CurrentSchedule.Name);
            log_builder.AppendFormat("Spot={0}({1}), ", ph.Id, ph.Text);
            log_builder.AppendFormat("Position={0}({1}), ", phRef.Id, block.DateTime.ToString());
            log_builder.AppendFormat("Release={0}, ", positionAttr.Released.HasValue ? (positionAttr.Released.Value ? "true" : "false") : "undefined");
            log_builder.AppendFormat("ReleaseDate={0}, ", positionAttr.ReleaseDate.HasValue ? positionAttr.ReleaseDate.Value.ToString() : "none");
            log_builder.AppendFormat("Bonus={0}, ", positionAttr.Bonus.HasValue ? (positionAttr.Bonus.Value ? "true" : "false") : "none");
            log_builder.AppendFormat("Placement={0}", positionAttr.Placement);
            mediaGrid.Component.WriteLog(log_builder.ToString(), Utilities.Actions.CustomAction);
        }

        /// <summary>
        /// Applies the release state to each reference of this plan in the block that matches
        /// refItemNum (unless it is -1) and planNumber (unless it is null), using the same
        /// per-schedule rules as SetSpotReleased, then reports the cell once. Does nothing when the
        /// view is read-only or has no editor.
        /// </summary>
        public void SetPhonogramReleased(int row, int column, int? planNumber, bool? value, int refItemNum)
        {
            if (ReadOnly || MediaPlanEditor == null)
            {
                return;
            }

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return;
            }

            foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms)
            {
                Phonogram ph = phRef.Value;
                if (ph.MediaPlan != mediaPlan)
                {
                    continue;
                }
                if (refItemNum != -1 && phRef.Number != refItemNum)
                {
                    continue;
                }
                if (planNumber != null && planNumber.Value != ph.PlanNumber)
                {
                    continue;
                }
                var positionAttr = phRef[ph.CurrentSchedule.Id];
                positionAttr.Released = value;

                if (value.HasValue && value.Value)
                {
                    positionAttr.ReleaseDate = block.DateTime;
                }
                else
                {
                    positionAttr.ReleaseDate = null;
                }
                if (phRef.Value.CurrentSchedule.Id == -1)
                {
                    foreach (var sch in phRef.Value.MediaPlan.ScheduleItems)
                    {
                        positionAttr = phRef[sch.Id];
                        positionAttr.Released = value;

                        if (value.HasValue && value.Value)
                        {
                            positionAttr.ReleaseDate = block.DateTime;
                        }
                        else
                        {
                            positionAttr.ReleaseDate = null;
                        }
                    }
                }

                AddSpotStateToRecycle(row, column, phRef);

                WriteSpotPropertiesChangedToLog(block, phRef);
            }

            OnBlockChanged(new MediaBlockEventArgs(row, column));
        }

        /// <summary>
        /// Adds a clone of spotRef to the block at index, or at the end when index is past the
        /// count. The block is re-sorted right after, so the final position is the one the sorter
        /// gives. A multi-local plan without schedules is refused with a message box.
        /// </summary>
        public bool AddSpotToIndex(int row, int column, ReferenceSet<Phonogram>.ReferenceItem spotRef, int index)
        {


            if (mediaPlan.PlanType == MediaPlanType.MultiLocal && mediaPlan.ScheduleItems.Count == 0)
            {
                MessageBox.Show(Resources.Str_MultiLocalCantSpotAdded
                                , Resources.Str_Warning
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Warning);
                return false;
            }

            if (MediaPlanEditor == null || !AllowAdd)
            {
                return false;
            }

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return false;
            }

            if (!CanAddSpot(block, spotRef))
            {
                return false;
            }

            ReferenceSet<Phonogram>.ReferenceItem clone = CloneSpot(spotRef);
            clone.BlockId = block.Id;

            if (index >= block.Phonograms.Count)
            {
                block.Phonograms.Add(clone);
            }
            else
            {
                block.Phonograms.Insert(index, clone);
            }

            // The marker update runs before sorting and the change event so that listeners see the
            // new first and last dates.
            OnTrailerAdded(block);

            SortTrailers(block.Phonograms);
            OnBlockChanged(new MediaBlockEventArgs(row, column));
            return true;
        }
        #endregion

        #endregion



        internal void AddPhonograms(IEnumerable<Phonogram> phonograms)
        {
        }

        #region IMediaPlanSource Members

        /// <summary>
        /// Returns an id made of the column's date and the row key, which survives rebuilds that
        /// shift indices. Hidden or invalid cells get a new object, which is equal to no other id.
        /// </summary>
        object IMediaPlanSource.GetIDOfCell(CellLocation location)
        {
            try
            {
                if (!ColumnVisible(location.Column) || !RowVisible(location.Row))
                {
                    return new object();
                }

                return new CellID(beginDate.AddDays(location.Column), rows.Keys[location.Row]);
            }
            catch
            {
                return new object();
            }
        }

        /// <summary>
        /// Reverse of GetIDOfCell: the date gives the column and the row key is looked up in the
        /// current rows. A non-CellID id, a position outside the grid or a hidden cell gives
        /// CellLocation.Empty.
        /// </summary>
        CellLocation IMediaPlanSource.GetLocationByID(object id)
        {
            try
            {
                CellID cellID = (CellID)id;
                int column = (cellID.Date - beginDate).Days;
                int row = rows.IndexOfKey(cellID.RowInfo);

                if (column < 0 || row < 0 || column >= this.ColumnsCount || !this.ColumnVisible(column) || !this.RowVisible(row))
                {
                    return CellLocation.Empty;
                }
                else
                {
                    return new CellLocation(row, column);
                }
            }
            catch
            {
                return CellLocation.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Bounds check plus both visibility rules, so it is as costly as ColumnVisible and
        /// RowVisible together.
        /// </summary>
        public bool IsVisible(int row, int column)
        {
            return row >= 0 && row < RowsCount && column >= 0 && column < ColumnsCount 
                && ColumnVisible(column) && RowVisible(row);
        }

        /// <summary>
        /// Visits every block of the view's own period, day by day, disposing each day list
        /// afterwards; ForEachMediaPlanBlock does the same over the plan's dates.
        /// </summary>
        public void ForEachBlock(Action<GridBlock> action)
        {
            foreach (DateTime date in MediaPlannerUtils.EachDay(beginDate, endDate))
            {
                using (GridBlockList blockList = mediaGrid[date])
                {
                    foreach (GridBlock block in blockList)
                    {
                        action(block);
                    }
                }
            }
        }

        public void ForEachMediaPlanBlock(Action<GridBlock> action)
        {
            foreach (DateTime date in MediaPlannerUtils.EachDay(mediaPlan.BeginDate, mediaPlan.EndDate))
            {
                using (GridBlockList blockList = mediaGrid[date])
                {
                    foreach (GridBlock block in blockList)
                    {
                        action(block);
                    }
                }
            }
        }

        /// <summary>
        /// Sums over the view's period, not the plan's, with this plan's spots alone unless
        /// allPhonograms is true.
        /// </summary>
        public int GetPhonogramsTotal(bool allPhonograms)
        {
            int count = 0;
            ForEachBlock(delegate(GridBlock block)
            {
                count += this.GetPhonograms(block, allPhonograms).Count;
            });

            return count;
        }

        /// <summary>
        /// Makes one pass over disposeList, taking each list off the front: lists for days with
        /// modified blocks go back on the end and are kept, others are disposed. The count is fixed
        /// before the loop, so a re-added list is not visited twice. Example: lists for days 1, 2
        /// and 3 with edits only on day 2 leave just day 2.
        /// </summary>
        private void UnlockUnusedDays()
        {
            Set<DateTime> modifiedDates = new Set<DateTime>();

            foreach (GridBlock block in modifiedBlocks)
            {
                modifiedDates.Add(block.Date);
            }

            for (int i = disposeList.Count; i > 0; --i)
            {
                GridBlockList list = disposeList.First.Value;
                disposeList.RemoveFirst();

                if (modifiedDates.Contains(list.Date))
                {
                    disposeList.AddLast(list);
                }
                else
                {
                    list.Dispose();
                }
            }
        }

        #region Структуры и переменные класса
        /// <summary>
        /// Row key made of time of day and block type. Ordering is by time and then type, the order
        /// that BuildView's merge walk and the rows list rely on; equality compares the same two
        /// fields.
        /// </summary>
        private struct RowInfo : IComparable<RowInfo>
        {
            public readonly TimeSpan Time;
            public readonly GridBlockType BlockType;

            public RowInfo(TimeSpan time, GridBlockType blockType)
            {
                Time = time;
                BlockType = blockType;
            }

            public override int GetHashCode()
            {
                return Time.GetHashCode() ^ BlockType.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                RowInfo info = (RowInfo)obj;
                return Time == info.Time && BlockType == info.BlockType;
            }

            #region IComparable<RowInfo> Members

            public int CompareTo(RowInfo other)
            {
                int result = Time.CompareTo(other.Time);
                if (result != 0)
                {
                    return result;
                }

                return BlockType.CompareTo(other.BlockType);
            }

            #endregion
        }

        /// <summary>
        /// Identity of a cell that does not depend on its index, used by the IMediaPlanSource id
        /// lookup.
        /// </summary>
        private struct CellID
        {
            public readonly DateTime Date;
            public readonly RowInfo RowInfo;

            public CellID(DateTime date, RowInfo rowInfo)
            {
                Date = date;
                RowInfo = rowInfo;
            }
        }
        #endregion






        /// <summary>
        /// True when any block in the plan's date range holds an item of the same plan with the
        /// same plan number, in any version.
        /// </summary>
        public bool CheckInUse(Phonogram ph)
        {
            IEnumerable<DateTime> datesRange = MediaPlannerUtils.EachDay(mediaPlan.BeginDate, mediaPlan.EndDate);
            foreach(DateTime time in datesRange)
            {
                using (GridBlockList blockList = this.mediaGrid[time])
                {
                    foreach (GridBlock gridBlock in blockList)
                    {
                        foreach (var item in gridBlock.Phonograms.Items)
                        {
                            if (ph.MediaPlan == item.MediaPlan && ph.PlanNumber == item.PlanNumber)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// проверяем ролик на использование в указанной версии медиаплана.
        /// </summary>
        /// <param name="ph"> ролик, для которого выполняется проверка</param>
        /// <param name="version"> версия медиаплана</param>
        public bool CheckInUse(Phonogram ph, int version)
        {
            // Same scan, but a plan-number match counts only when the block also has a reference
            // to ph itself in the given version.
            IEnumerable<DateTime> datesRange = MediaPlannerUtils.EachDay(mediaPlan.BeginDate, mediaPlan.EndDate);
            foreach (DateTime time in datesRange)
            {
                using (GridBlockList blockList = this.mediaGrid[time])
                {
                    foreach (GridBlock gridBlock in blockList)
                    {
                        foreach (var item in gridBlock.Phonograms.Items)
                        {
                            if (ph.MediaPlan == item.MediaPlan && ph.PlanNumber == item.PlanNumber)
                            {
                                ReferenceSet<Phonogram>.ReferenceItem reference = gridBlock.Phonograms.FindReference(delegate(ReferenceSet<Phonogram>.ReferenceItem phRef)
                                {
                                    return phRef.Value == ph && phRef.Version == version;
                                });
                                if (reference != null)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Необходимо перепривзяать спота к блокам в которые они попали после коррекции плана
        /// </summary>
        public void ArrangeInvalidBlocks(PhonogramArrangeType arrangeType, ref List<string> messages)
        {
            // For each day of the plan, tries to place spots that the day list reports as invalid
            // into a suitable block and adds a message for each one that cannot be placed; then
            // all caches are cleared and listeners are told about metadata, cost and content
            // changes.
            IEnumerable<DateTime> days = MediaPlannerUtils.EachDay(mediaPlan.BeginDate, mediaPlan.EndDate);
            foreach (var day in days)
            {
                using (var day_blocks = mediaGrid[day])
                {
                    List<GridBlockList.InvalidSpotInfo> spotInfoArray = new List<GridBlockList.InvalidSpotInfo>();
                    // Works on a copy of InvalidPhonograms, since placing a spot calls
                    // mediaGrid.ResetCache while this loop runs.
                    spotInfoArray.AddRange(day_blocks.InvalidPhonograms);
                    foreach (var spotInfo in spotInfoArray) //У нас может быть обработанный спот в кэше, но  назначения не было
                    {
                        if (invalidBlocksRemoved.Contains(spotInfo.Spot.Id))
                        {
                            continue;
                        }

                        ArrangeLostPhonogram(spotInfo, arrangeType, ref messages);
                    }
                }
            }

            OnMetadataChanged(EventArgs.Empty);
            OnCostChanged(EventArgs.Empty);
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Returns true with no change for other plans' spots and in Delete mode. Otherwise it
        /// binds the spot to the block chosen by GetTheBestBlock, marks that block modified and
        /// resets the grid cache; when no block of the spot's type exists it adds a message and
        /// returns false.
        /// </summary>
        private bool ArrangeLostPhonogram(GridBlockList.InvalidSpotInfo info, PhonogramArrangeType arrangeType, ref List<string> messages)
        {
            if (info.Spot.Value.MediaPlan != mediaPlan)//Если спот не принадлежит текущему медиаплану, то не следует указывать ему позицию
                return true;
            if (arrangeType == PhonogramArrangeType.Delete)//Следует удалить спот
            {
                return true;
            }

            GridBlockList dayBlockList = mediaGrid[info.SpotDate];//Берем все блоки

            GridBlock block = GetTheBestBlock(dayBlockList, info, arrangeType);//Вычисляем блок на который необходимо назначить ролик
            if (block == null)
            {
                messages.Add(String.Format(Resources.AlertCantArrangePhonogram, info.Spot.Value.Text, info.SpotDate, info.Spot.Value.MediaPlan.Network.Name, info.Spot.Value.MediaPlan.Name));
                return false;
            }

            info.Spot.BlockId = block.Id;
            block.Phonograms.Add(info.Spot);
            modifiedBlocks.Add(block);

            mediaGrid.ResetCache();
            return true;
        }


        /// <summary>
        /// Метод необходим для поиска лучшего блока для спота, который почему-то не может быть назначен на кубике
        /// </summary>
        /// <param name="day_blocks">Блоки для текущего дня</param>
        /// <param name="info">Спот, которому необходим блок для вывешивания</param>
        /// <param name="arrange_type">задает необходимое направлени спота - вперед или назад в блоках</param>
        private GridBlock GetTheBestBlock(GridBlockList day_blocks, GridBlockList.InvalidSpotInfo info, PhonogramArrangeType arrange_type)
        {
            // MoveForward takes the first block of the spot's type that starts after the spot
            // time. Otherwise the nearest block of that type is chosen, with the day list assumed
            // to be in time order: earlier blocks keep replacing the candidate, and the first
            // later block decides by distance, ties going to the later block. Example: a spot at
            // 10:05 with blocks at 09:00, 10:00 and 10:07 gets 10:07, since 120 s is less than 300
            // s.
            if (arrange_type == PhonogramArrangeType.MoveForward)
                return  day_blocks .FirstOrDefault(x => x.Type == info.BlockType && x.DateTime > info.SpotDate);
            
            //поиск ближайшего блока (даже если блок раньше)
            GridBlock minBlock = null;
            for (int i = 0; i < day_blocks.Count; i++)
            {
                var block = day_blocks[i];
                if (block.Type == info.BlockType)
                {
                    var diffTotalSecs = (block.DateTime - info.SpotDate).TotalSeconds;
                    if (minBlock == null)
                        minBlock = block;
                    else
                    {
                        // A block before the spot time becomes the candidate, since a later one in
                        // the list will be at least as near.
                        if (diffTotalSecs < 0)
                        {
                            minBlock = block;
                            continue;
                        }
                        var leftMin = Math.Abs((minBlock.DateTime - info.SpotDate).TotalSeconds);
                        var right = Math.Abs((diffTotalSecs));
                        if (leftMin >= right)
                            return block;
                        else
                            return minBlock;
                    }
                }
            }

            return minBlock;
        }

        #region Служебные методы, которые призваны сделать метод AddTrailer каким-то нормальным
        private List<Phonogram> GetPhonogramsFromRelease(List<PhonogramRelease> releases)
        {
            List<Phonogram> result = new List<Phonogram>();
            foreach (var release in releases)
            {
                result.Add(release.Phonogram);
            }

            return result;
        }

        /// <summary>
        /// Has the checkFunc shape of GetPhonogramReleases: under OnlyCurrentSpots it excludes
        /// other plans' spots, reading the field rather than its occupation argument.
        /// </summary>
        private bool CheckOnlyCurrentSpotsFunc(BlockOccupationType occupation, Phonogram ph)
        {
            return this.blockOccupationType == BlockOccupationType.OnlyCurrentSpots &&
                (ph.MediaPlan != this.MediaPlan);
        }

        /// <summary>
        /// Usable block time in milliseconds: length minus the network's static-spot value, minus
        /// excludeTime, minus the block's run time when that check is on. Example: 60000 - 5000 - 0
        /// - 10000 = 45000.
        /// </summary>
        private int GetBlockRunTime(GridBlock block, int excludeTime = 0)
        {
            MediaPlannerComponentSettings settings = this.MediaGrid.Component.Settings;
            int staticBlockValue = MediaPlanUtils.GetStaticBlockValue(MediaPlan.Network.Id, new List<StaticBlock>(settings.StaticSpotsInBlock.ToArray()));

            int blockTime = block.Duration - staticBlockValue - excludeTime;
            if (settings.UseStaticSpotsInBlockCheck)
            {
                blockTime -= block.RunTime;
            }

            return blockTime;
        }


        /// <summary>
        /// Free seconds, with occupation counted as in conflict checks, the longest local schedule
        /// included. Integer division truncates toward zero, so 2500 ms gives 2 and -1500 ms gives
        /// -1.
        /// </summary>
        protected override int GetFreeTime(GridBlock block, int excludeTime = 0)
        {
            int phonogramDuration = GetPhonogramDuration(block, true);
            int blockRunTime = GetBlockRunTime(block, excludeTime);

            return (blockRunTime - phonogramDuration) / 1000;
        }

        /// <summary>
        /// Evaluates the conflicts of every cell, filling the conflict cache as it goes, and stops
        /// at the first Overflow.
        /// </summary>
        public bool CheckAnyBlockHaveOverflow()
        {
            for (int i = 0; i < ColumnsCount; ++i)
            {
                for (int j = 0; j < RowsCount; ++j)
                {
                    if (GetConflicts(j, i).Any(x => x.ConflictType == Conflicts.Overflow))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Occupied milliseconds of a block over the active spots; includeLongestSchedule keeps the
        /// longest local schedule's spots, as GetConflictSpots does.
        /// </summary>
        public int GetPhonogramDuration(GridBlock block, bool includeLongestSchedule = false)
        {
            
            int? dontExcludeScheduleId = includeLongestSchedule ? GetTrafficLongestScheduleId(block) : null;
            List<PhonogramRelease> spotReleases = GetActiveSpots(GetPhonogramReleases(block, true, null, dontExcludeScheduleId), dontExcludeScheduleId);
            List<Phonogram> phonograms = GetPhonogramsFromRelease(spotReleases);

            return GetPhonogramsDuration(phonograms);
        }

        #endregion


        /// <summary>
        /// Spots are looked up by number in the plan editor.
        /// </summary>
        public override Phonogram GetPhonogram(int number)
        {
            return this.MediaPlanEditor.GetPhonogram(number);
        }



        /// <summary>
        /// Adds the editor's spot with this number to a cell as a new reference in CurrentVersion.
        /// Checks run in order: multi-local plan without schedules, veto by OnBeforeSpotChanged,
        /// missing editor, AllowAdd, empty cell, unknown spot. After CanAddSpot passes, the block
        /// is updated, sorted and reported, TrailerAdded is raised and the addition is logged.
        /// </summary>
        public void AddTrailer(int row, int column, int index)
        {
            if (mediaPlan.PlanType == MediaPlanType.MultiLocal && mediaPlan.ScheduleItems.Count == 0)
            {
                MessageBox.Show(Resources.Str_MultiLocalCantSpotAdded
                                , Resources.Str_Warning
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Warning);
                return;
            }

            if (OnBeforeSpotChanged != null && !(OnBeforeSpotChanged()))
                return;

            if (MediaPlanEditor == null)
            {
                this.mediaGrid.Component.SendMessage(1, string.Format("Can`t add spot to grid, because MediaPlanEditor is null"));
                return;
            }

            if (!AllowAdd)
            {
                mediaGrid.Component.SendAlert(String.Format(Resources.AlertAddingOperationDisallowed));
                return;
            }

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return;
            }

            Phonogram spot = MediaPlanEditor.GetPhonogram(index);

            if (spot == null)
            {
                return;
            }
            

            // The new reference takes a fresh number from the block's set together with the
            // block's id and time offset.
            ReferenceSet<Phonogram>.ReferenceItem newPhonogram = new ReferenceSet<Phonogram>.ReferenceItem(spot, block.Id, block.DayOffset, block.Phonograms.GetNewNumber());
            newPhonogram.Version = CurrentVersion;


            List<Schedule> scheduleList = new List<Schedule>();
            // A Local plan gets one position attribute, for the spot's current schedule; other
            // plans get one per plan schedule, each with bonus from CurrentIsBonus, the spot's
            // default placement and no release.
            if (MediaPlan.PlanType == MediaPlanType.Local)
                scheduleList.Add(spot.CurrentSchedule);
            else
                scheduleList.AddRange(MediaPlan.ScheduleItems);
            foreach (Schedule schedule in scheduleList)
            {
                PositionAttribute attr = new PositionAttribute();
                attr.ScheduleId = schedule.Id;
                attr.Bonus = currentIsBonus;
                attr.Placement = spot.PlacementMethod;
                newPhonogram.Version = CurrentVersion;
                attr.Released = null;
                attr.ReleaseDate = null;
                newPhonogram.AddParam(schedule.Id, attr);
            }


            // Validation runs after the attributes are built because the destination checks look
            // at each schedule's entry.
            if (!CanAddSpot(block, newPhonogram))
            {
                return;
            }

            block.Phonograms.Add(newPhonogram);

            OnTrailerAdded(block);

            SortTrailers(block.Phonograms);
            OnBlockChanged(new MediaBlockEventArgs(row, column));
            if (TrailerAdded != null)
            {
                TrailerAdded(this, new MediaBlockEventArgs(row, column));
            }

            {
                var log_builder = new System.Text.StringBuilder();
                MediaPlan mp = newPhonogram.Value.MediaPlan;
                log_builder.AppendFormat("@ Add spot to grid @ Mediaplan={0}({1}), ", mp.Id, mp.Name);
                log_builder.AppendFormat("Contractor={0}({1}), ", mp.Covenantee.Id, mp.Covenantee.Name);
                log_builder.AppendFormat("Spot={0}({1}), ", newPhonogram.Value.Id, newPhonogram.Value.Text);
                log_builder.AppendFormat("Position={0}, ", block.DateTime.ToString());
                log_builder.AppendFormat("PlacementMethod={0}", newPhonogram.Value.PlacementMethod);
                mediaGrid.Component.WriteLog(log_builder.ToString(), Utilities.Actions.AddSpot);
            }
        }

        /// <summary>
        /// Block-level move rule used by DoDragAndDrop: permission, plan ownership unless editing
        /// others is allowed, toVersion only, an open source day and acceptance by the destination.
        /// </summary>
        public bool CanMove(GridBlock sourceBlock, GridBlock destBlock, ReferenceSet<Phonogram>.ReferenceItem spotMovedRef)
        {
            if (!AllowMove || (!EditOthersMediaplans && spotMovedRef.Value.MediaPlan != MediaPlan) || spotMovedRef.Version != this.toVersion)
                return false;
            return !IsDayClosed(sourceBlock) && CanAddSpot(destBlock, spotMovedRef);
        }




        /// <summary>
        /// Matches this plan's reference to exactly this spot in the current version; a null block
        /// gives false.
        /// </summary>
        public bool SpotsExist(GridBlock block, Phonogram spot)
        {
            if (block == null)
                return false;

            ReferenceSet<Phonogram>.ReferenceItem reference = block.Phonograms.FindReference(delegate(ReferenceSet<Phonogram>.ReferenceItem ph)
                                                                                                 {
                                                                                                     return ph.Value.MediaPlan == mediaPlan && ph.Value == spot && ph.Version == CurrentVersion;
                                                                                                 });
            return reference != null;
		}

        /// <summary>
        /// Reports a block whose spots were changed from outside: it updates the markers, re-sorts,
        /// marks the block modified and drops its cached totals, cost and conflicts. BlockChanged
        /// is raised even while a batch is open.
        /// </summary>
        public void AddBlock(int row, int column, GridBlock block)
        {
            OnTrailerAdded(block);
            SortTrailers(block.Phonograms);
            if (block != null)
            {
                modifiedBlocks.Add(block);
            }

            columnSummary[column] = null;
            rowCost[row] = null;
            rowCount[row] = null;
            conflicts.Remove(block);
            costs.Remove(block);

            if (BlockChanged != null)
            {
                BlockChanged(this, new MediaBlockEventArgs(row, column));
            }

        }

        /// <summary>
        /// Public re-sort that reports the cell as changed; does nothing without an editor, for an
        /// empty cell or for a block with no spots.
        /// </summary>
        public void SortTrailers(int row, int column)
        {
            if (MediaPlanEditor == null)
            {
                return;
            }

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return;
            }

            if (block.Phonograms.Count == 0)
                return;

            SortTrailers(block.Phonograms);
            OnBlockChanged(new MediaBlockEventArgs(row, column));
        }

        private void SortTrailers(GridBlock block)
        {
            if (block == null)
            {
                return;
            }
            SortTrailers(block.Phonograms);
        }

        /// <summary>
        /// The order of spots within a block is left to SpotsSorter, using this plan's schedule.
        /// </summary>
        private void SortTrailers(ReferenceSet<Phonogram> phonograms)
        {
            SpotsSorter.SortSpots(MediaPlan.Schedule, phonograms);
        }

        /// <summary>
        /// Removes the first reference in the block that matches trailer by plan number, plan and
        /// version, or whose replacement spots contain such a match, and logs it. With makeEvent
        /// false the marker update and the block change event are left to the caller, as
        /// RemoveTrailers does.
        /// </summary>
        public bool RemoveTrailer(int row, int column, Phonogram trailer, int version, bool makeEvent = true)
        {
            if (OnBeforeSpotChanged != null && !(OnBeforeSpotChanged()))
                return false;

            if (!AllowRemove || (!EditOthersMediaplans && trailer.MediaPlan != MediaPlan))
                return false;

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return false;
            }

            if (IsDayClosed(block))
            {
                return false;
            }

            ReferenceSet<Phonogram>.ReferenceItem reference = block.Phonograms.FindReference(delegate(ReferenceSet<Phonogram>.ReferenceItem phRef)
            {
                bool phonogramSpot = phRef.Value.PlanNumber == trailer.PlanNumber && phRef.Value.MediaPlan == trailer.MediaPlan && phRef.Version == version;
                if (phonogramSpot)
                    return true;
                foreach (ReplacementSpot substateSpot in phRef.Value.SubstSpots)
                {
                    bool substituteSpot = substateSpot.Spot.PlanNumber == trailer.PlanNumber &&
                                          (substateSpot.Spot.MediaPlan == trailer.MediaPlan) && phRef.Version == version;
                    if (substituteSpot)
                        return true;
                }
                return false;
            });

            if (reference != null)
            {
                if (block.Phonograms.Remove(reference))
                {
                    var log_builder = new System.Text.StringBuilder();
                    log_builder.AppendFormat("@ Delete spot from grid @ Mediaplan={0}({1}), ", mediaPlan.Id, mediaPlan.Name);
                    log_builder.AppendFormat("Contractor={0}({1}), ", mediaPlan.Covenantee.Id, mediaPlan.Covenantee.Name);
                    log_builder.AppendFormat("Spot={0}({1}), ", reference.Value.Id, reference.Value.Text);
                    log_builder.AppendFormat("Position={0}({1})", reference.Id, block.DateTime.ToString());
                    mediaGrid.Component.WriteLog(log_builder.ToString(), Utilities.Actions.DeleteSpot);

                    // On the quiet path the block is still changed and logged, but it is not added
                    // to modifiedBlocks until the caller reports it.
                    if (!makeEvent)
                    {
                        return true;
                    }

                    OnTrailersRemoved(block);

                    OnBlockChanged(new MediaBlockEventArgs(row, column));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes this plan's shown references in toVersion from one cell. Indices are walked from
        /// highest to lowest so that removing an entry does not shift the indices still to be read.
        /// Markers and the change event are handled once at the end; a failed removal stops the
        /// method without them.
        /// </summary>
        public void RemoveTrailers(int row, int column)
        {
            if (!AllowRemove)
                return;

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return;
            }

            if (IsDayClosed(block))
            {
                return;
            }
            List<int> indices = new List<int>(GetPhonogramIndices(block, false));
            indices.Reverse();

            foreach (int i in indices)
            {
                ReferenceSet<Phonogram>.ReferenceItem reference = block.Phonograms[i];

                if(reference.Version != toVersion)
                    continue;

                if (!RemoveTrailer(row, column, reference.Value, reference.Version, false))
                {
                    return;
                }
            }

            OnTrailersRemoved(block);

            OnBlockChanged(new MediaBlockEventArgs(row, column));
        }

        public Daypart Daypart { get; set; }

        /// <summary>
        /// A column is hidden when there are no rows, when a Daypart excludes the weekday of its
        /// row-0 block, or when a broadcast filter is set and no block of a shown type carries an
        /// accepted broadcast. Otherwise it is shown when a block of a shown type holds this plan's
        /// spot, and an empty column follows HideEmptyColumns of the Daypart or of the filters.
        /// </summary>
        public bool ColumnVisible(int column)
        {
            if (RowsCount == 0)
            {
                return false;
            }

            if (this.Daypart != null)
            {
                // The weekday comes from the block in row 0; a missing block there hides the whole
                // column.
                GridBlock block = GetBlock(column, 0);
                if (block == null || !this.Daypart.CheckWeekDay(block.DateTime.DayOfWeek))
                {
                    return false;
                }
            }

            bool hideEmptyColumn = (this.Daypart == null) ? Filters.HideEmptyColumns : this.Daypart.HideEmptyColumns;
            bool isUsed = false;
            bool isVisible = false;
            bool broadcast_filter_exist = this.Broadcasts != null && this.Broadcasts.BroadcastItems.Any();

            for (int j = 0; j < RowsCount; ++j)
            {
                GridBlock block = GetBlock(column, j);
                if (block == null)
                {
                    continue;
                }

                // Only blocks of a shown type count toward the broadcast and usage flags.
                bool inBlockTypes = (this.Daypart == null) ? Filters.Contains(block.Type) : this.Daypart.CheckBlockType(block.Type);

                if (inBlockTypes)
                {
                    if (broadcast_filter_exist)
                    {
                        if (block.BroadcastId != null)
                        {
                            isVisible |= this.Broadcasts.CheckBroadcastById(block.BroadcastId.Value);
                        }
                    }
                    isUsed |= GetPhonograms(block, false).Any();
                }

            }

            if (broadcast_filter_exist && !isVisible)
                return false;

            if (isUsed)
            {
                return true;
            }

            return !hideEmptyColumn;
        }

        /// <summary>
        /// Same rules for a row: a Daypart bounds its time inclusively and filters its type, a
        /// broadcast filter requires an accepted broadcast in some column, and an empty row follows
        /// HideEmptyRows. The column loop stops early once a spot is found and, with a broadcast
        /// filter, an accepted broadcast as well.
        /// </summary>
        public bool RowVisible(int row)
        {
            RowInfo info = rows.Keys[row];

            if (this.Daypart != null)
            {
                if ((this.Daypart.TimeStart != null) && this.Daypart.TimeStart > info.Time)
                {
                    return false;
                }
                if ((this.Daypart.TimeEnd != null) && this.Daypart.TimeEnd < info.Time)
                {
                    return false;
                }
            }

            bool inBlockTypes = (this.Daypart == null) ? Filters.Contains(info.BlockType) : this.Daypart.CheckBlockType(info.BlockType);

       

            if (!inBlockTypes)
            { 
                return false; 
            }

            bool hideEmptyRows = (this.Daypart == null) ? Filters.HideEmptyRows : this.Daypart.HideEmptyRows;

            bool isUsed = false;
            bool isVisible = false;
            bool broadcast_filter_exist = this.Broadcasts != null && this.Broadcasts.BroadcastItems.Any();
            for (int i = 0; i < ColumnsCount; ++i)
            {
                GridBlock block = GetBlock(i, row);
                if (block == null)
                {
                    continue;
                }

                if (broadcast_filter_exist)
                {
                    if (block.BroadcastId != null)
                    {
                        isVisible |= this.Broadcasts.CheckBroadcastById(block.BroadcastId.Value);
                    }
                }

                isUsed |= GetPhonograms(block, false).Any();
                if (isUsed)
                {
                    if (broadcast_filter_exist)
                    {
                        if (isVisible)
                            break;
                    }
                    else
                        break;
                }

            }

            if (broadcast_filter_exist && !isVisible)
                return false;


            if (isUsed)
            {
                return true;
            }

            return !hideEmptyRows;
        }		

	    /// <summary>
	    /// Row count and cost formatted for the row header; the cost has two decimals in the
	    /// current culture.
	    /// </summary>
	    public MediaPlanRowSummary GetRowSummary(int row)
	    {
		    return new MediaPlanRowSummary(GetRowCount(row).ToString(),
									       GetRowCost(row).ToString("N2")	);
        }

        /// <summary>
        /// Sums the cached per-cell costs over all columns, hidden ones included, and caches the
        /// total until the row is invalidated.
        /// </summary>
        private decimal GetRowCost(int row)
        {
            if (rowCost[row] != null)
            {
                return rowCost[row].Value;
            }

            decimal sum = new decimal(0);
            for (int i = 0; i < ColumnsCount; ++i)
            {
                sum += GetCost(row, i);
            }

            rowCost[row] = sum;
            return sum;
        }

        /// <summary>
        /// Counts this plan's shown spots over all columns and caches the total until the row is
        /// invalidated.
        /// </summary>
        private int GetRowCount(int row)
        {
            if (rowCount[row] != null)
            {
                return rowCount[row].Value;
            }

            int sum = 0;
            for (int i = 0; i < ColumnsCount; ++i)
            {
                GridBlock block = GetBlock(i, row);
                if (block != null)
                {
                    sum += GetPhonograms(block, false).Count;
                }
            }

            rowCount[row] = sum;
            return sum;
        }

        public decimal GetGridCost()
        {
            decimal total = new decimal(0);
            for (int i = 0; i < RowsCount; ++i)
            {
                total += GetRowCost(i);
            }
            return total;
        }

        /// <summary>
        /// Creates a version from the one before it: each reference of this plan in version - 1
        /// gets a new reference with the same spot, block, time offset and number. Each schedule's
        /// position attribute is copied with Id and PositionId set to -1. Example: MakeVersion(2)
        /// copies the version 1 references. New references are collected first and added after the
        /// enumeration.
        /// </summary>
        public void MakeVersion(int version)
        {
            for (int column = 0; column < ColumnsCount; ++column)
            {
                for (int row = 0; row < RowsCount; ++row) 
                {
                    GridBlock block = GetBlock(column, row);
                    if (block == null)
                    {
                        continue;
                    }

                    List<ReferenceSet<Phonogram>.ReferenceItem> newPhonograms = new List<ReferenceSet<Phonogram>.ReferenceItem>();
                    foreach (ReferenceSet<Phonogram>.ReferenceItem reference in block.Phonograms)
                    {
                        if (reference.Version == version - 1 && reference.Value.MediaPlan == mediaPlan)
                        {
                            Phonogram ph = reference.Value;
                            ReferenceSet<Phonogram>.ReferenceItem newRef = new ReferenceSet<Phonogram>.ReferenceItem(ph, block.Id, block.DayOffset, reference.Number);
                            foreach (var sch_id in reference.Parameters)
                            {
                                var val = new PositionAttribute(reference[sch_id]);
                                val.Id = -1;
                                val.PositionId = -1;
                                newRef.AddParam(sch_id, val);
                            }
                            newRef.Version = version;
                            newPhonograms.Add(newRef);
                        }
                    }


                    foreach (ReferenceSet<Phonogram>.ReferenceItem reference in newPhonograms)
                    {
                        block.Phonograms.Add(reference);
                    }

                    if (newPhonograms.Count > 0)
                    {
                        modifiedBlocks.Add(block);
                    }
                }
            }

            OnMetadataChanged(EventArgs.Empty);
            OnChanged(EventArgs.Empty);
            OnCostChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Removes this plan's references of one version from every cell and marks the changed
        /// blocks, then clears the caches and notifies metadata, cost and change listeners.
        /// </summary>
        public void DeleteVersion(int version)
        {
            for (int column = 0; column < ColumnsCount; ++column)
            {
                for (int row = 0; row < RowsCount; ++row)
                {
                    GridBlock block = GetBlock(column, row);
                    if (block == null)
                    {
                        continue;
                    }

                    List<ReferenceSet<Phonogram>.ReferenceItem> removed = new List<ReferenceSet<Phonogram>.ReferenceItem>();
                    foreach (ReferenceSet<Phonogram>.ReferenceItem reference in block.Phonograms)
                    {
                        if (reference.Version == version && reference.Value.MediaPlan == mediaPlan)
                        {
                            removed.Add(reference);
                        }
                    }

                    foreach (ReferenceSet<Phonogram>.ReferenceItem reference in removed)
                    {
                        block.Phonograms.Remove(reference);
                    }

                    if (removed.Count > 0)
                    {
                        modifiedBlocks.Add(block);
                    }
                }
            }

            OnMetadataChanged(EventArgs.Empty);
            OnCostChanged(EventArgs.Empty);
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Deletes stored positions by id with a single DELETE whose IN list is the comma-joined
        /// integer ids; SaveChanges calls it only with a non-empty set.
        /// </summary>
        private void RemoveInvalidBlocks(IEnumerable<int> ids)
        {
            List<string> sIds = new List<string>();
            foreach (int id in ids)
            {
                sIds.Add(id.ToString());
            }
            mediaGrid.Component.DataAccessor.Query("DELETE FROM mp_positions WHERE id IN (" + string.Join(", ", sIds.ToArray()) + ")");
        }

        /// <summary>
        /// Marks every block in the plan's period that holds any spot, of any plan, so that the
        /// next SaveChanges writes it.
        /// </summary>
        public void SetAllModified()
        {
            foreach (DateTime date in MediaPlannerUtils.EachDay(mediaPlan.BeginDate, mediaPlan.EndDate))
            {
                using (GridBlockList day = this.MediaGrid[date])
                {
                    foreach (GridBlock block in day)
                    {
                        if (block.Phonograms.Count > 0)
                        {
                            this.modifiedBlocks.Add(block);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each reference of this plan in the plan's period, removes position parameters for
        /// schedules the plan no longer has, keeping the -1 entry, and marks the block modified.
        /// </summary>
        public void SetMediaPlanAllModified()
        {
            List<Schedule> scheds = this.MediaPlan.ScheduleItems;
            foreach (DateTime date in MediaPlannerUtils.EachDay(mediaPlan.BeginDate, mediaPlan.EndDate))
            {
                using (GridBlockList day = this.MediaGrid[date])
                {
                    foreach (GridBlock block in day)
                    {
                        if (block.Phonograms.Count > 0)
                        {
                            foreach (ReferenceSet<Phonogram>.ReferenceItem slot in block.Phonograms)
                            {
                                if (slot.Value.MediaPlan.Id != this.MediaPlan.Id)
                                    continue;
                                List<int> current_schedule = new List<int>(slot.Parameters);
                                foreach (var sched in scheds)
	                            {
		                            if (!current_schedule.Contains(sched.Id))
                                    {
                                        PositionAttribute val = slot[sched.Id];
                                    }
	                            }
                                // After this step current_schedule holds only the ids to drop: -1
                                // and ids still in the plan are taken out. Example: parameters -1,
                                // 3 and 8 with plan schedules 3 and 5 leave 8, which is then
                                // removed from the slot.
                                current_schedule.RemoveAll(scheduleItem => { if (scheduleItem == -1) { return true; } 
                                    return scheds.Exists(item => { return item.Id == scheduleItem; }); });
                                foreach (var param in current_schedule)
                                {
                                    slot.RemoveParam(param);
                                }
                                this.modifiedBlocks.Add(block);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the modified blocks for this plan, deletes the recorded invalid positions and
        /// clears the grid's blocks if there were any, raises ChangesSaved, and only then clears
        /// the modified set, so handlers still see ContainsModifiedBlocks as true.
        /// </summary>
        public void SaveChanges(bool update_replacement_pos = true)
        {
            this.mediaGrid.SaveBlocks(mediaPlan.Id, modifiedBlocks, update_replacement_pos);
            if (invalidBlocksRemoved.Count > 0)
            {
                RemoveInvalidBlocks(invalidBlocksRemoved);
                invalidBlocksRemoved.Clear();

                this.MediaGrid.ClearBlocks();      
            }
            if (ChangesSaved != null)
            {
                ChangesSaved(this, EventArgs.Empty);
            }
            modifiedBlocks.Clear();
        }

        /// <summary>
        /// Restores each modified block from the grid, forgets pending invalid-position deletions
        /// and raises Changed only when something was restored.
        /// </summary>
        public void RejectChanges()
        {
            foreach (GridBlock block in this.modifiedBlocks)
            {
               mediaGrid.RestoreBlock(block);
            }
            invalidBlocksRemoved.Clear();
            if (Changed != null && modifiedBlocks.Count > 0)
            {
                Changed(this, EventArgs.Empty);
            }
            modifiedBlocks.Clear();
        }

        public bool ContainsModifiedBlocks() { return modifiedBlocks.Count > 0; }

        /// <summary>
        /// Each RowVisible call scans the row's columns, so this costs roughly rows times columns
        /// block checks.
        /// </summary>
        public int GetVisibleRowsCount()
        {
            int count = 0;
            for (int i = 0; i < RowsCount; ++i)
            {
                if (RowVisible(i))
                {
                    ++count;
                }
            }
            return count;
        }

        public int GetVisibleColumnsCount()
        {
            int count = 0;
            for (int i = 0; i < ColumnsCount; ++i)
            {
                if (ColumnVisible(i))
                {
                    ++count;
                }
            }
            return count;
        }

        /// <summary>
        /// Column index to date, counting whole days from Begin.
        /// </summary>
        public DateTime GetColumnDate(int column) { return Begin.AddDays(column); }

	    /// <summary>
	    /// Pure cost of a cell's block from the editor, cached per block; 0 when there is no editor
	    /// or no block.
	    /// </summary>
	    public decimal GetCost(int row, int column)
	    {
		    if (mediaPlanEditor == null)
			    return new decimal(0);

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return new decimal(0);
            }

            decimal cost;
            if (!costs.TryGetValue(block, out cost))
            {
                cost = mediaPlanEditor.GetBlockPureCost(block);
                costs[block] = cost;
            }
            return cost;
	    }

        /// <summary>
        /// Drops recycled states, resets and clears the grid's cache and blocks, clears the local
        /// caches and disposes every held day list; cells is set to null.
        /// </summary>
        public void Dispose()
        {
            RecycleList.Clear();
            mediaGrid.ResetCache();
            mediaGrid.ClearBlocks();
            conflicts.Clear();
            costs.Clear();
            foreach (IDisposable list in disposeList)
            {
                list.Dispose();
            }
            disposeList.Clear();
            cells = null;
        }

        /// <summary>
        /// Footer text: column 0 is the total spot count, column 1 the total cost with two
        /// decimals; any other column throws ArgumentException.
        /// </summary>
        public string GetRightBottomText(int column)
        {
            if (column == 0)
            {
                int count = 0;
                for (int i = 0; i < RowsCount; ++i)
                {
                    count += GetRowCount(i);
                }
                return count.ToString();
            }

            if (column == 1)
            {
                decimal cost = new decimal(0);
                for (int i = 0; i < RowsCount; ++i)
                {
                    cost += GetRowCost(i);
                }
                return cost.ToString("N2");
            }

            throw new ArgumentException("column");
        }

        /// <summary>
        /// Finds the block reference for a release. When several copies of a spot per block are
        /// disallowed, spot and version identify it; otherwise the reference number is compared as
        /// well.
        /// </summary>
        public ReferenceSet<Phonogram>.ReferenceItem GetSpotRefrence(int row, int column, PhonogramRelease release)
        {
            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return null;
            }

            ReferenceSet<Phonogram> phonograms = block.Phonograms;
            if (phonograms == null)
            {
                return null;
            }

            MediaPlannerComponentSettings settings = this.MediaGrid.Component.Settings;
            return phonograms.FindReference(delegate(ReferenceSet<Phonogram>.ReferenceItem phRef)
            {
                if (settings.SeveralSpotsInBlock == ConflictWorkType.Disallow)
                    return phRef.Value == release.Phonogram && phRef.Version == release.Version;
                return phRef.Number == release.ReferenceItemNumber && phRef.Value == release.Phonogram && phRef.Version == release.Version;
            });
        }

        /// <summary>
        /// Sets the bonus flag for the spot's current schedule, and for every plan schedule as well
        /// when that id is -1, then logs the change, records it for RestoreSpotStates and reports
        /// the cell.
        /// </summary>
        public void SetSpotBonusState(int row, int column, ReferenceSet<Phonogram>.ReferenceItem phRef, bool state)
        {
            if (phRef == null)
            {
                return;
            }

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return;
            }

            phRef[phRef.Value.CurrentSchedule.Id].Bonus = state;
            if (phRef.Value.CurrentSchedule.Id == -1)
            {
                foreach (var sch in phRef.Value.MediaPlan.ScheduleItems)
                {
                    PositionAttribute positionAttr = phRef[sch.Id];
                    positionAttr.Bonus = state;
                }
            }

            WriteSpotPropertiesChangedToLog(block, phRef);
            AddSpotStateToRecycle(row, column, phRef);
            OnBlockChanged(new MediaBlockEventArgs(row, column));
        }

        /// <summary>
        /// Lets callers that changed a block directly mark it modified and clear its caches.
        /// </summary>
        public void SetBlockModify(int row, int column)
        {
            OnBlockChanged(new MediaBlockEventArgs(row, column));
        }

        /// <summary>
        /// Resolves the release to its block reference first; a release with no matching reference
        /// is ignored.
        /// </summary>
        public void SetSpotBonusState(int row, int column, PhonogramRelease ph, bool state, bool refreshAll)
        {
            ReferenceSet<Phonogram>.ReferenceItem phRef = GetSpotRefrence(row, column, ph);
            if (phRef == null)
            {
                return;
            }

            SetSpotBonusState(row, column, phRef, state);
            if (refreshAll)
            {
                RefreshAll();
            }
        }

        /// <summary>
        /// Changes a reference's placement and checks it with CanChangeSpotAttributes. For a single
        /// schedule a rejected value is rolled back and false is returned; for current schedule -1
        /// each plan schedule is set and rolled back on its own, and the method still returns true.
        /// Accepted changes are recorded, logged, re-sorted and reported.
        /// </summary>
        public bool SetSpotPlacement(int row, int column, ReferenceSet<Phonogram>.ReferenceItem phRef, TrailerPlacementMethod placement)
        {
            if (phRef == null)
            {
                return false;
            }

            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return false;
            }

            PositionAttribute positionAttr = phRef[phRef.Value.CurrentSchedule.Id];
            TrailerPlacementMethod oldPlacement = positionAttr.Placement;
            positionAttr.Placement = placement;

            if (phRef.Value.CurrentSchedule.Id == -1)
            {
                foreach (var sch in phRef.Value.MediaPlan.ScheduleItems)
                {
                    positionAttr = phRef[sch.Id];
                    oldPlacement = positionAttr.Placement;
                    positionAttr.Placement = placement;
                    if (!CanChangeSpotAttributes(block, phRef, sch.Id))
                    {
                        positionAttr.Placement = oldPlacement;
                    }
                }
            }
            else if (!CanChangeSpotAttributes(block, phRef, phRef.Value.CurrentSchedule.Id))
            {
                positionAttr.Placement = oldPlacement;
                return false;
            }

            AddSpotStateToRecycle(row, column, phRef);
            WriteSpotPropertiesChangedToLog(block, phRef);
            // SortTrailers(row, column) itself raises OnBlockChanged when an editor is present, so
            // the cell can be reported twice.
            SortTrailers(row, column);
            OnBlockChanged(new MediaBlockEventArgs(row, column));
            return true;
        }

        public void SetSpotPlacement(int row, int column, PhonogramRelease ph, TrailerPlacementMethod placement, bool refreshAll)
        {
            ReferenceSet<Phonogram>.ReferenceItem phRef = GetSpotRefrence(row, column, ph);
            if (phRef == null)
            {
                return;
            }

            if (!SetSpotPlacement(row, column, phRef, placement))
            {
                return;
            }

            if (refreshAll)
            {
                RefreshAll();
            }
        }

        /// <summary>
        /// Replaces a reference with a clone in the same block: the clone is added first, then the
        /// original is removed by plan number in toVersion.
        /// </summary>
        private bool HardSpotUpdate(ReferenceSet<Phonogram>.ReferenceItem phRef, int row, int column)
        {
            GridBlock block = GetBlock(column, row);
            if (block == null)
            {
                return false;
            }

            ReferenceSet<Phonogram>.ReferenceItem clone = CloneSpot(phRef);
            clone.BlockId = block.Id;
            block.Phonograms.Add(clone);
            RemoveTrailer(row, column, phRef.Value, toVersion, true);
            return true;
        }

        /// <summary>
        /// Remembers a reference's current state by cell, reference id, spot id and plan, replacing
        /// an earlier entry with the same key. References with a negative Id are not recorded.
        /// </summary>
        private void AddSpotStateToRecycle(int row, int column, ReferenceSet<Phonogram>.ReferenceItem phRef)
        {
            if (phRef.Id < 0)
            {
                return;
            }

            int index = RecycleList.FindIndex(delegate(RecycleSpotData spotData)
            {
                return spotData.Row == row && spotData.Column == column && spotData.Id == phRef.Id
                    && spotData.Spot.Id == phRef.Value.Id && spotData.Spot.MediaPlan == phRef.Value.MediaPlan;
            });

            if (index != -1)
            {
                RecycleList[index] = new RecycleSpotData(row, column, phRef);
                return;
            }

            RecycleList.Add(new RecycleSpotData(row, column, phRef));
        }

        /// <summary>
        /// After a rebuild, reapplies each recorded parameter set to the reference at the same row
        /// and column with the same reference id, spot, plan and version.
        /// </summary>
        private void RestoreSpotStates()
        {
            if (RecycleList.Count == 0)
            {
                return;
            }

            for (int col = 0; col < ColumnsCount; ++col)
            {
                for (int row = 0; row < RowsCount; ++row)
                {
                    GridBlock block = GetBlock(col, row);
                    if (block == null)
                    {
                        continue;
                    }

                    foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms)
                    {
                        RecycleSpotData data = RecycleList.Find(delegate(RecycleSpotData spotData)
                        {
                            return spotData.Row == row && spotData.Column == col && spotData.Id == phRef.Id
                                && spotData.Spot.Id == phRef.Value.Id && spotData.Spot.MediaPlan == phRef.Value.MediaPlan
                                && spotData.Version == phRef.Version;
                        });

                        if (data != null)
                        {
                            foreach (KeyValuePair<int, PositionAttribute> param in data.Parameters)
                            {
                                phRef.AddParam(param.Key, param.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plan numbers of this plan's references in the modified blocks, one entry per reference,
        /// so a number repeats when it appears more than once.
        /// </summary>
        public List<short> GetModifiedBlocksSpotNumbers()
        {
            List<short> result = new List<short>();
            foreach (GridBlock block in modifiedBlocks)
            {
                foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms)
                {
                    if (phRef.Value.MediaPlan.Id == MediaPlan.Id)
                    {
                        result.Add(phRef.Value.PlanNumber);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reloads the grid over the plan's own dates without a progress display.
        /// </summary>
        public void UpdateGrid()
        {
            SetPeriod(MediaPlan.BeginDate, MediaPlan.EndDate, false);
        }

        /// <summary>
        /// Counts current-version references of this plan that match spot by Id, when spot.Id is
        /// non-zero, or by plan number; DaysCount is the number of columns with at least one match.
        /// Example: 2 on day 1 and 1 on day 3 give SpotsCount 3 and DaysCount 2.
        /// </summary>
        public SpotStatistics GetSpotStatistics(Phonogram spot)
        {
            SpotStatistics result = new SpotStatistics();
            for (int column = 0; column < ColumnsCount; ++column)
            {
                int dayCount = 0;
                for (int row = 0; row < RowsCount; ++row)
                {
                    GridBlock block = GetBlock(column, row);
                    if (block == null)
                    {
                        continue;
                    }

                    int count = block.Phonograms.Count(x =>
                        ((spot.Id != 0 && x.Value.Id == spot.Id) || x.Value.PlanNumber == spot.PlanNumber)
                        && x.Value.MediaPlan == MediaPlan && x.Version == CurrentVersion);
                    result.SpotsCount += count;
                    dayCount += count;
                }

                if (dayCount > 0)
                {
                    result.DaysCount += 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Counts current-version references of this plan that have parameters for the plan's
        /// schedule; with Bonused set, only those whose bonus is true.
        /// </summary>
        public int GetSpotsCount(SpotsCountFlags flags)
        {
            int count = 0;
            for (int column = 0; column < ColumnsCount; ++column)
            {
                for (int row = 0; row < RowsCount; ++row)
                {
                    GridBlock block = GetBlock(column, row);
                    if (block == null)
                    {
                        continue;
                    }

                    List<ReferenceSet<Phonogram>.ReferenceItem> found = block.Phonograms.FindAll(delegate(ReferenceSet<Phonogram>.ReferenceItem phRef)
                    {
                        if (!phRef.ContainsParam(mediaPlan.Schedule.Id))
                            return false;
                        bool? bonus = phRef[mediaPlan.Schedule.Id].Bonus;
                        if (flags.HasFlag(SpotsCountFlags.Bonused) && (!bonus.HasValue || !bonus.Value))
                            return false;
                        return phRef.Version == CurrentVersion && phRef.Value.MediaPlan == mediaPlan;
                    });

                    if (found != null)
                    {
                        count += found.Count;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Counts this plan's bonus references in the current version block by block and adds each
        /// block's count to the phonogram of the first match found in that block.
        /// </summary>
        public Dictionary<Phonogram, int> GetAllBonusCountForPhonograms()
        {
            Dictionary<Phonogram, int> result = new Dictionary<Phonogram, int>();
            for (int column = 0; column < ColumnsCount; ++column)
            {
                for (int row = 0; row < RowsCount; ++row)
                {
                    GridBlock block = GetBlock(column, row);
                    if (block == null)
                    {
                        continue;
                    }

                    List<ReferenceSet<Phonogram>.ReferenceItem> found = block.Phonograms.FindAll(delegate(ReferenceSet<Phonogram>.ReferenceItem phRef)
                    {
                        if (!phRef.ContainsParam(mediaPlan.Schedule.Id))
                            return false;
                        bool? bonus = phRef[mediaPlan.Schedule.Id].Bonus;
                        return bonus == true && phRef.Version == CurrentVersion && phRef.Value.MediaPlan == mediaPlan;
                    });

                    if (found.Count == 0)
                    {
                        continue;
                    }

                    Phonogram ph = found[0].Value;
                    if (!result.ContainsKey(ph))
                    {
                        result.Add(ph, 0);
                    }
                    result[ph] += found.Count;
                }
            }
            return result;
        }
    }
}
