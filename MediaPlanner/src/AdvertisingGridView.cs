/*
 * Builds a day-by-row grid of advertising blocks for a date range and runs spot edits on it.
 * BuildView loads the blocks from the media grid and makes one row per distinct (time of day,
 * block type) pair. It then fills a cells matrix in which each column is a day and each row is
 * such a pair. The add, insert, move and remove methods check the spot with CanAddSpot, change the
 * block's phonogram set, renumber and re-sort it, log the action and record the block in
 * modifiedBlocks. SaveChanges later writes the recorded blocks back through the media grid and
 * clears the record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using storm.controls.planningGrid;
using MediaPlanner.ObjectModel;
using MediaPlanner.Utilities;
using Wintellect.PowerCollections;

using MediaPlanner.Forms;
namespace MediaPlanner
{
    /// <summary>
    /// Signature of BlockChanged, which is raised with the block each time SetChangedBlock records
    /// it.
    /// </summary>
    public delegate void GridBlockUpdate(GridBlock block);

    public class AdvertisingGridView : GridViewBase
    {
        /// <summary>
        /// Supplies the currently selected media plan that GetPhonogram looks spot numbers up in.
        /// </summary>
        private IAdvertisingScheduleEditor scheduleEditor;

        /// <summary>
        /// Both bounds are stored as whole dates by the Begin and End setters, so ColumnsCount
        /// counts calendar days.
        /// </summary>
        private DateTime beginDate;
        private DateTime endDate;

        /// <summary>
        /// Key of one grid row. Ordering is by time of day first and block type second, so the
        /// SortedList keeps rows in broadcast order, and blocks of different types at the same time
        /// get separate rows.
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
                // Combines the same two fields that Equals compares, so equal keys always hash
                // alike.
                return Time.GetHashCode() ^ BlockType.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                RowInfo row = (RowInfo)obj;
                return (Time == row.Time) && (BlockType == row.BlockType);
            }

            public int CompareTo(RowInfo other)
            {
                int r = Time.CompareTo(other.Time);

                if (r != 0)
                {
                    return r;
                }
                return BlockType.CompareTo(other.BlockType);
            }
        }

        /// <summary>
        /// Built by BuildView. The value's index in this list is the row index used in cells.
        /// </summary>
        private SortedList<RowInfo, MediaPlanRow> rows;
        public IList<MediaPlanRow> Rows => rows.Values;

        /// <summary>
        /// Both bounds are inclusive: a begin and end six days apart give 7 columns.
        /// </summary>
        public int ColumnsCount => (endDate - beginDate).Days + 1;

        public int RowsCount => rows.Count;

        private BlockOccupationType blockOccupationType;
        public BlockOccupationType BlockOccupationType { get =>blockOccupationType; set => blockOccupationType = value; }

        /// <summary>
        /// A set, so a block edited several times between saves is still written only once by
        /// SaveChanges.
        /// </summary>
        private  Set<GridBlock> modifiedBlocks = new Set<GridBlock>();

        /// <summary>
        /// Plan statuses whose spots count toward block occupancy in GetPhonogramsDuration. When
        /// the list is empty, no spot counts.
        /// </summary>
        private List<MediaPlanStatus> gridBlockFilter = new List<MediaPlanStatus>();

        public event GridBlockUpdate BlockChanged;

        public override Schedule Schedule => MediaGrid.Schedule;

        public AdvertisingGridView(IAdvertisingScheduleEditor editor, MediaGrid grid, DateTime begin, DateTime end,
            int version)
        {
            this.scheduleEditor = editor;
            mediaGrid = grid;

            // The range must be set before BuildView, which iterates beginDate..endDate and sizes
            // cells from ColumnsCount.
            Begin = begin;
            End = end;
            CurrentVersion = 1;

            BuildView(version);
        }

        /// <summary>
        /// The list allows duplicates. Enabling a status twice and disabling it once leaves it in
        /// the filter, because Remove drops only one copy.
        /// </summary>
        public void UpdateStatusFilter(MediaPlanStatus status, bool enable)
        {
            if (enable)
            {
                gridBlockFilter.Add(status);
            }
            else
            {
                gridBlockFilter.Remove(status);
            }
        }

        public bool ContainsStatusFilter(MediaPlanStatus status)
        {
            return gridBlockFilter.Contains(status);
        }

        public DateTime Begin
        {
            get { return beginDate; }
            private set { beginDate = value.Date; }
        }

        public DateTime End
        {
            get { return endDate; }
            private set { endDate = value.Date; }
        }

        /// <summary>
        /// Runs in two passes over the same days. The first pass collects the row keys. The second
        /// places each block in its column by a merge walk against the sorted row keys. Returns
        /// false without filling cells when the media grid cannot load the blocks.
        /// </summary>
        private bool BuildView(int version)
        {
            rows = new SortedList<RowInfo, MediaPlanRow>();

            if (!mediaGrid.LoadBlocks(beginDate, endDate, version, false, false))
            {
                return false;
            }

            // Заполняем строки
            foreach (DateTime day in MediaPlannerUtils.EachDay(beginDate, endDate))
            {
                GridBlockList blocks = mediaGrid[day];
                foreach (GridBlock block in blocks)
                {
                    // Spots are sorted as each block is first seen, so every block starts in
                    // SpotsSorter order for the current schedule.
                    SortSpots(block);
                    RowInfo info = new RowInfo(block.DayOffset, block.Type);

                    // Only the first block seen for a key defines the row's times, label and fail
                    // flag; later blocks with the same key reuse that row.
                    if (!rows.ContainsKey(info))
                    {
                        rows[info] = GridBlockToRow(block);
                    }
                }
            }

            // Заполняем ячейки
            cells = new GridBlock[ColumnsCount, RowsCount];
            int col = 0;
            foreach (DateTime day in MediaPlannerUtils.EachDay(beginDate, endDate))
            {
                using (GridBlockList blocks = mediaGrid[day])
                {
                    int blockIndex = 0;
                    int rowIndex = 0;
                    // Merge walk: the side with the earlier time advances. Example: blocks at
                    // 08:00 and 09:00 against rows 08:00, 08:30 and 09:00 of matching types. 08:00
                    // fills row 0. 09:00 is later than 08:30, so the row index moves to 2. 09:00
                    // then fills row 2, and row 1 stays null for this day.
                    while (blockIndex < blocks.Count && rowIndex < rows.Count)
                    {
                        TimeSpan blockTime = blocks[blockIndex].DayOffset;
                        TimeSpan rowTime = rows.Keys[rowIndex].Time;

                        if (blockTime < rowTime)
                        {

                            blockIndex++;
                        }
                        else if (blockTime > rowTime)
                        {
                            rowIndex++;
                        }
                        else
                        {
                            // When the times are equal but the types differ, only the row index
                            // moves on, so the same block is compared with the next row at that
                            // time.
                            if (blocks[blockIndex].Type == rows.Keys[rowIndex].BlockType)
                            {
                                cells[col, rowIndex] = blocks[blockIndex];
                                blockIndex++;
                                rowIndex++;
                            }
                            else
                            {
                                rowIndex++;
                            }
                        }
                    }
                    col++;
                }
            }

          
            return true;
        }

        /// <summary>
        /// Re-sorts every cell. Null cells pass through SortSpots, which ignores them.
        /// </summary>
        private void SortAllBlocks()
        {
            for (int col = 0; col < ColumnsCount; col++)
            {
                for (int row = 0; row < RowsCount; row++)
                {
                    SortSpots(GetBlock(col, row));
                }
            }
        }

        /// <summary>
        /// The row shows the block's clock time and runs for the block's Duration, which is read as
        /// milliseconds. A 180000 block starting at 10:00 gives 10:00 to 10:03.
        /// </summary>
        private MediaPlanRow GridBlockToRow(GridBlock block)
        {
            TimeSpan beginTime = block.GetBeginTime().TimeOfDay;
            TimeSpan endTime = beginTime + TimeSpan.FromMilliseconds(block.Duration);

            return new MediaPlanRow(beginTime, endTime, MediaPlannerUtils.GridBlockTypeToString(block.Type),
                IsBlockFail(block));
        }

        /// <summary>
        /// Largest phonogram count among the non-null blocks of one day column. Returns 0 when
        /// every cell in the column is empty.
        /// </summary>
        public int GetMaxSpotsCountInColumn(int columnNumber)
        {
            int maxPhCount = 0;

            for (int row = 0; row < RowsCount; row++)
            {
                GridBlock block = GetBlock(columnNumber, row);
                if (block != null)
                {
                    maxPhCount = (block.Phonograms.Count > maxPhCount) ? block.Phonograms.Count : maxPhCount;
                }
            }

            return maxPhCount;
        }

        /// <summary>
        /// Total in milliseconds of the spots whose plan status passes gridBlockFilter. A stored
        /// duration of 0 takes the default spot duration for the spot's template; any other value
        /// is multiplied by 1000. Example: with both spots' statuses in the filter, spots of 30 and
        /// 15 give 45000.
        /// </summary>
        public override int GetPhonogramsDuration(IEnumerable<Phonogram> phonograms, bool checkForTariffication = false)
        {
            int sum = 0;

            foreach (Phonogram ph in phonograms)
            {
                if (ContainsStatusFilter(ph.MediaPlan.Status))
                {
                    sum += (ph.Duration == 0)
                        ? MediaPlannerControlHelper.GetDefaultSpotDuration(MediaGrid.Component, ph.Type.Template)
                        : ph.Duration*1000;
                }
            }

            return sum;
        }

        /// <summary>
        /// Occupied and free time of one block in whole seconds, with static spots from the
        /// settings counted as occupied. Example: Duration 180000, spots 150000 and static 10000
        /// give occupation 160 and free 20. free goes negative when the block is overfilled.
        /// </summary>
        public BlockDuration GetPhonogramsDuration(GridBlock gridBlock)
        {
            BlockDuration bd = new BlockDuration();
            if (gridBlock == null)
                return bd;

            int staticOccupation = MediaPlanUtils.GetStaticBlockValue(MediaGrid.Network.Id, new List<StaticBlock>(MediaGrid.Component.Settings.StaticSpotsInBlock.ToArray()));
            // With the static-spots check on, the block's own RunTime is used. When the check is
            // off, or RunTime is 0, the filtered spot durations are summed instead.
            int summTimeSpots = MediaGrid.Component.Settings.UseStaticSpotsInBlockCheck ? gridBlock.RunTime : 0;
            if (summTimeSpots == 0)
                summTimeSpots = GetPhonogramsDuration(gridBlock.Phonograms.Items, false);
            summTimeSpots = summTimeSpots + staticOccupation;

         
            // Integer division, so any part of a second is dropped.
            bd.occupation = summTimeSpots / 1000;
            bd.free = (gridBlock.Duration - summTimeSpots)/1000;

            return bd;
        }

        /// <summary>
        /// Scans every block in the date range and stops at the first placed spot with the same
        /// media plan, plan number and id. Blocks are read through MediaGrid by day, not through
        /// cells.
        /// </summary>
        public bool CheckInUse(Phonogram ph)
        {
            foreach (DateTime day in MediaPlannerUtils.EachDay(beginDate, endDate))
            {
                using (GridBlockList blocks = MediaGrid[day])
                {
                    foreach (GridBlock block in blocks)
                    {
                        ReferenceSet<Phonogram> phonograms = block.Phonograms;
                        // Проверяем текущие фоны
                        if (phonograms.FindReference(phRef => phRef.Value.MediaPlan==ph.MediaPlan 
                        && phRef.Value.PlanNumber == ph.PlanNumber && phRef.Value.Id == ph.Id) != null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The base check runs first. The block's own check then applies the overflow,
        /// duplicate-attribute and schedule rules from the component settings.
        /// </summary>
        public override bool CanAddSpot(GridBlock dest, ReferenceSet<Phonogram>.ReferenceItem newPhonogram)
        {
            if (!base.CanAddSpot(dest,newPhonogram))
            {
                return false;
            }
            var settings = mediaGrid.Component.Settings;
            String error;
            if (!dest.CanAddSpot(newPhonogram, settings, AllowAddToOverflowBlock, CheckedDisallowDuplicateAttributesIds,Schedule.Id,out error))
            {
                mediaGrid.Component.SendAlert(error);
                return false;
            }

            // The block check can accept the spot and still return a message; that message is sent
            // as an alert without blocking the add.
            if (!string.IsNullOrEmpty(error))
            {
                mediaGrid.Component.SendAlert(error);
            }
            return true;
        }

        /// <summary>
        /// Looks the number up only in the media plan selected in the editor. Returns null when no
        /// plan is selected or no spot has that PlanNumber.
        /// </summary>
        public override Phonogram GetPhonogram(int number)
        {
            MediaPlan mediaPlan = scheduleEditor.GetSelectedMediaPlan();

            if (mediaPlan == null)
            {
                return null;
            }

            return mediaPlan.Phonograms.FirstOrDefault((x) => { return x.PlanNumber == number; });
        }

        /// <summary>
        /// Same steps as AddSpot, but the new reference goes at insert_pos instead of the end.
        /// </summary>
        private bool InsertSpot(GridBlock block, int insert_pos, Phonogram spot, PositionAttribute attribs = null)
        {
            if (block == null || spot == null)
            {
                return false;
            }

            // A fresh reference bound to this block, with the block's next free number and Version
            // 1.
            ReferenceSet<Phonogram>.ReferenceItem spotRef = new ReferenceSet<Phonogram>.ReferenceItem(spot, block.Id, block.DayOffset, block.Phonograms.GetNewNumber()) { Version = 1 };

            // The attribute is attached before CanAddSpot so the check sees the placement and
            // bonus the spot will have.
            CreatePositionAttributeByTemplate(spotRef, attribs);

            if (!CanAddSpot(block, spotRef))
            {
                return false;
            }

            block.Phonograms.Insert(insert_pos, spotRef);
            // Positions are renumbered before logging and sorting.
            block.Phonograms.UpdateSortPositions(MediaGrid.Schedule.Id);

            // Logging sits in an empty catch, so a failed log write neither stops the insert nor
            // undoes it.
            try
            {
                var spotMediaPlan = spotRef.Value.MediaPlan;
                var builder = new StringBuilder();
                builder.AppendFormat("@ Insert spot to grid @ Mediaplan={0}({1}), ", spotMediaPlan.Id, spotMediaPlan.Name);
                builder.AppendFormat("Contractor={0}({1}), ", spotMediaPlan.Covenantee.Id, spotMediaPlan.Covenantee.Name);
                builder.AppendFormat("Spot={0}({1}), ", spotRef.Value.Id, spotRef.Value.Text);
                builder.AppendFormat("Position={0}, ", block.DateTime.ToString());
                builder.AppendFormat("PlacementMethod={0}", spotRef.Value.PlacementMethod);
           
                mediaGrid.Component.WriteLog(builder.ToString(), Actions.AddSpot);
            }
            catch
            {
            }

            SortSpots(block);
            SetChangedBlock(block);

            return true;
        }

        /// <summary>
        /// Appends a new reference for spot to the end of block, then re-sorts. Returns false
        /// without touching the block when either argument is null or the check refuses the spot.
        /// </summary>
        public bool AddSpot(GridBlock block, Phonogram spot, PositionAttribute attribs = null)
        {
            if (block == null || spot == null)
            {
                return false;
            }

            ReferenceSet<Phonogram>.ReferenceItem spotRef = new ReferenceSet<Phonogram>.ReferenceItem(spot, block.Id, block.DayOffset, block.Phonograms.GetNewNumber()) { Version = 1 };

            CreatePositionAttributeByTemplate(spotRef, attribs);

            if (!CanAddSpot(block, spotRef))
            {
                return false;
            }

            block.Phonograms.Add(spotRef);
            block.Phonograms.UpdateSortPositions(MediaGrid.Schedule.Id);

            try
            {
                var spotMediaPlan = spotRef.Value.MediaPlan;
                var builder = new StringBuilder();
                builder.AppendFormat("@ Add spot to grid @ Mediaplan={0}({1}), ", spotMediaPlan.Id, spotMediaPlan.Name);
                builder.AppendFormat("Contractor={0}({1}), ", spotMediaPlan.Covenantee.Id, spotMediaPlan.Covenantee.Name);
                builder.AppendFormat("Spot={0}({1}), ", spotRef.Value.Id, spotRef.Value.Text);
                builder.AppendFormat("Position={0}, ", block.DateTime.ToString());
                builder.AppendFormat("PlacementMethod={0}", spotRef.Value.PlacementMethod);

                mediaGrid.Component.WriteLog(builder.ToString(), Actions.AddSpot);
            }
            catch
            {
            }

            SortSpots(block);
            SetChangedBlock(block);

            return true;
        }

        /// <summary>
        /// Attaches one attribute for the current schedule only. Placement and bonus come from
        /// attribs when given; otherwise placement comes from the spot's own PlacementMethod and
        /// bonus is false.
        /// </summary>
        private void CreatePositionAttributeByTemplate(ReferenceSet<Phonogram>.ReferenceItem spotRef, PositionAttribute attribs = null)
        {
            PositionAttribute positionAttribute = new PositionAttribute
            {
                ScheduleId = MediaGrid.Schedule.Id,
                Placement = attribs != null ? attribs.Placement : spotRef.Value.PlacementMethod,
                Bonus = attribs != null ? attribs.Bonus : false
            };

            spotRef.AddParam(MediaGrid.Schedule.Id, positionAttribute);
        }

        /// <summary>
        /// The check runs on the incoming reference, so its existing attributes decide the outcome
        /// before a new reference is made for this block.
        /// </summary>
        public bool AddSpotRef(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem tmpSpotRef)
        {
            if (!CanAddSpot(block, tmpSpotRef))
            {
                return false;
            }

            var spotRef = new ReferenceSet<Phonogram>.ReferenceItem(tmpSpotRef.Value, block.Id, block.DayOffset, block.Phonograms.GetNewNumber()) { Version = 1 };

            // Each schedule's attribute is rebuilt with the PositionAttribute constructor that
            // takes an existing attribute. Unlike AddSpot, this keeps the entries for all
            // schedules, not just the current one.
            foreach (int scheduleId in tmpSpotRef.Parameters)
            {
                spotRef.AddParam(scheduleId, new PositionAttribute(tmpSpotRef[scheduleId]));
            }

            block.Phonograms.Add(spotRef);
            block.Phonograms.UpdateSortPositions(MediaGrid.Schedule.Id);

            try
            {
                var spotMediaPlan = spotRef.Value.MediaPlan;
                var builder = new StringBuilder();
                builder.AppendFormat("@ Add spot to grid @ Mediaplan={0}({1}), ", spotMediaPlan.Id, spotMediaPlan.Name);
                builder.AppendFormat("Contractor={0}({1}), ", spotMediaPlan.Covenantee.Id, spotMediaPlan.Covenantee.Name);
                builder.AppendFormat("Spot={0}({1}), ", spotRef.Value.Id, spotRef.Value.Text);
                builder.AppendFormat("Position={0}, ", block.DateTime.ToString());
                builder.AppendFormat("PlacementMethod={0}", spotRef.Value.PlacementMethod);

                mediaGrid.Component.WriteLog(builder.ToString(), Actions.AddSpot);
            }
            catch
            {
            }

            SortSpots(block);
            SetChangedBlock(block);

            return true;
        }

        /// <summary>
        /// Between two blocks, the spot is checked against the destination before it is removed
        /// from the source, so a refused move leaves the source as it was. Within one block, the
        /// spot is swapped to insertPos with no further check.
        /// </summary>
        public bool MoveSpot(GridBlock srcBlock, GridBlock dstBlock, int insertPos, ReferenceSet<Phonogram>.ReferenceItem spot)
        {
            if (srcBlock == null || dstBlock == null || spot == null)
            {
                return false;
            }

            if (srcBlock != dstBlock)
            {
                if (!CanAddSpot(dstBlock, spot))
                {
                    return false;
                }

                // RemoveSpot refuses MultiLocal plans and spots not in the block. Either case ends
                // the move with the source intact.
                if (!RemoveSpot(srcBlock, spot))
                {
                    return false;
                }

                // The clone's current-schedule attribute becomes the template, so the placement
                // and bonus the spot had in this schedule carry over to the destination.
                ReferenceSet<Phonogram>.ReferenceItem clonedSpot = CloneSpot(spot);
                clonedSpot.BlockId = dstBlock.Id;

                // A position at or past the end appends. Any smaller position inserts there.
                if (insertPos < dstBlock.Phonograms.Count)
                {
                    InsertSpot(dstBlock, insertPos, clonedSpot.Value, clonedSpot[MediaGrid.Schedule.Id]);
                }
                else
                {
                    AddSpot(dstBlock, clonedSpot.Value, clonedSpot[MediaGrid.Schedule.Id]);
                }

                // The source was already renumbered and marked changed by RemoveSpot. This
                // renumbers it again after the destination is filled.
                srcBlock.Phonograms.UpdateSortPositions(MediaGrid.Schedule.Id);
            }
            else
            {
                dstBlock.Phonograms.Swap(insertPos, spot);
                dstBlock.Phonograms.UpdateSortPositions(MediaGrid.Schedule.Id);
            }

            try
            {
                MediaPlan mp = spot.Value.MediaPlan;
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("@ Move spot @ Mediaplan={0}({1}), ", mp.Id, mp.Name);
                builder.AppendFormat("Contractor={0}({1}), ", mp.Covenantee.Id, mp.Covenantee.Name);
                builder.AppendFormat("Spot={0}({1}), ", spot.Value.Id, spot.Value.Text);
                builder.AppendFormat("PositionFrom={0}({1}), ", spot.Id, srcBlock.DateTime.ToString());
                builder.AppendFormat("PositionTo={0}", dstBlock.DateTime.ToString());

                mediaGrid.Component.WriteLog(builder.ToString(), Actions.MoveSpot);
            }
            catch
            {
            }

            SortSpots(dstBlock);
            SetChangedBlock(dstBlock);

            return true;
        }

        /// <summary>
        /// Refuses spots of MultiLocal plans and spots the block does not hold; both return false
        /// and leave the block unmarked.
        /// </summary>
        public bool RemoveSpot(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem spotRef)
        {
            if (block == null || spotRef == null)
            {
                return false;
            }
            
            MediaPlan spotMp = spotRef.Value.MediaPlan;

            if (spotMp.PlanType == MediaPlanType.MultiLocal)
            {
                return false;
            }

            if (!block.Phonograms.Remove(spotRef))
            {
                return false;
            }

            block.Phonograms.UpdateSortPositions(MediaGrid.Schedule.Id);

            try
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("@ Delete spot from grid @ Mediaplan={0}({1}), ", spotMp.Id, spotMp.Name);
                builder.AppendFormat("Contractor={0}({1}), ", spotMp.Covenantee.Id, spotMp.Covenantee.Name);
                builder.AppendFormat("Spot={0}({1}), ", spotRef.Value.Id, spotRef.Value.Text);
                builder.AppendFormat("Position={0}({1})", spotRef.Id, block.DateTime.ToString());

                mediaGrid.Component.WriteLog(builder.ToString(), Actions.DeleteSpot);
            }
            catch
            {
            }

            SortSpots(block);
            SetChangedBlock(block);

            return true;
        }

        /// <summary>
        /// Removes in list order, silently skips MultiLocal spots, and stops at the first spot the
        /// block does not hold. Example: for [a, b, c] with b absent, a is removed, c is never
        /// tried, and the result is false. An empty list, or one with only MultiLocal spots, still
        /// marks the block changed and returns true.
        /// </summary>
        public bool RemoveSpots(GridBlock block, List<ReferenceSet<Phonogram>.ReferenceItem> spotsRefs)
        {
            if (block == null)
            {
                return false;
            }
          
            bool removedAny = false;
            bool missing = false;
            foreach (var spotRef in spotsRefs)
            {
                MediaPlan spotMp = spotRef.Value.MediaPlan;
                if (spotMp.PlanType != MediaPlanType.MultiLocal)
                {
                    if (!block.Phonograms.Remove(spotRef))
                    {
                        missing = true;
                        break;
                    }
                    removedAny = true;

                    StringBuilder builder = new StringBuilder();
                    builder.AppendFormat("@ Delete spot from grid @ Mediaplan={0}({1}), ", spotMp.Id, spotMp.Name);
                    builder.AppendFormat("Contractor={0}({1}), ", spotMp.Covenantee.Id, spotMp.Covenantee.Name);
                    builder.AppendFormat("Spot={0}({1}), ", spotRef.Value.Id, spotRef.Value.Text);
                    builder.AppendFormat("Position={0}({1})", spotRef.Id, block.DateTime.ToString());

                    mediaGrid.Component.WriteLog(builder.ToString(), Actions.DeleteSpot);
                }
            }

            // The spots removed before a missing one are renumbered all the same.
            if (missing && !removedAny)
                return false;

            block.Phonograms.UpdateSortPositions(MediaGrid.Schedule.Id);
        
            SortSpots(block);
            SetChangedBlock(block);

            return !missing;
        }

        /// <summary>
        /// null or false clears the release date. Only true stamps the block's date and time as the
        /// release date.
        /// </summary>
        public void SetPhonogramReleased(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem spotRef, bool? value)
        {
            if (block == null || spotRef == null)
            {
                return;
            }

            PositionAttribute attrib = spotRef[MediaGrid.Schedule.Id];
            attrib.Released = value;
            if (value.HasValue&&value.Value)
            {
                attrib.ReleaseDate = block.DateTime;
            }
            else
            {
                attrib.ReleaseDate = null;
            }

            // For MultiLocal plans, the loop finds the entry for the current schedule among the
            // spot's schedules and sets the same value and date on it.
            if (spotRef.Value.MediaPlan.PlanType == MediaPlanType.MultiLocal) // For superMP
            {
                foreach (int scheduleId in spotRef.Parameters)
                {
                    if (scheduleId == MediaGrid.Schedule.Id)
                    {
                        spotRef[scheduleId].Released = value;
                        if (value.HasValue && value.Value)
                        {
                            spotRef[scheduleId].ReleaseDate = block.DateTime;
                        }
                        else
                        {
                            spotRef[scheduleId].ReleaseDate = null;
                        }
                    }
                }
            }

            SetChangedBlock(block);

            WriteSpotPropertiesChangedToLog(block, spotRef);
        }

        /// <summary>
        /// Sets the current schedule's bonus flag with no CanAddSpot-style check, then marks the
        /// block and logs.
        /// </summary>
        public void SetSpotBonusState(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem spotRef, bool state)
        {
            if (block == null || spotRef == null)
            {
                return;
            }

            PositionAttribute attrib = spotRef[MediaGrid.Schedule.Id];
            attrib.Bonus = state;
            
            SetChangedBlock(block);

            WriteSpotPropertiesChangedToLog(block, spotRef);
        }



        public void SetSpotPlacement(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem spotRef, TrailerPlacementMethod placement)
        {
            if (block == null || spotRef == null)
            {
                return;
            }

            PositionAttribute attrib = spotRef[MediaGrid.Schedule.Id];

            // The new placement is set first so CanChangeSpotAttributes judges the spot as it
            // would be. On refusal, the old value is restored and nothing is marked or logged.
            var old = attrib.Placement;

            attrib.Placement = placement;

            if (!CanChangeSpotAttributes(block,spotRef,MediaGrid.Schedule.Id))
            {
                attrib.Placement = old;
                return;
            }

            // The block is re-sorted before renumbering, so the stored positions follow the new
            // order.
            SortSpots(block);
            block.Phonograms.UpdateSortPositions(MediaGrid.Schedule.Id);
            SetChangedBlock(block);

            WriteSpotPropertiesChangedToLog(block, spotRef);
        }

        /// <summary>
        /// Reads the attribute of the spot's own CurrentSchedule, not MediaGrid.Schedule. Unset
        /// nullable values are written as "undefined" for release and "none" for release date and
        /// bonus.
        /// </summary>
        private void WriteSpotPropertiesChangedToLog(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem phRef)
        {
            Phonogram ph = phRef.Value;
            PositionAttribute attrib = phRef[ph.CurrentSchedule.Id];
            MediaPlan mp = ph.MediaPlan;

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("@ Change spot properties @ Mediaplan={0}({1}), ", mp.Id, mp.Name);
            builder.AppendFormat("Contractor={0}({1}), ", mp.Covenantee.Id, mp.Covenantee.Name);
            builder.AppendFormat("Schedule={0}({1}), ", ph.CurrentSchedule.Id, ph.CurrentSchedule.Name);
            builder.AppendFormat("Spot={0}({1}), ", ph.Id, ph.Text);
            builder.AppendFormat("Position={0}({1}), ", phRef.Id, block.DateTime.ToString());
            builder.AppendFormat("Release={0}, ", attrib.Released.HasValue ? (attrib.Released.Value ? "true" : "false") : "undefined");
            builder.AppendFormat("ReleaseDate={0}, ", attrib.ReleaseDate.HasValue ? attrib.ReleaseDate.Value.ToString() : "none");
            builder.AppendFormat("Bonus={0}, ", attrib.Bonus.HasValue ? (attrib.Bonus.Value ? "true" : "false") : "none");
            builder.AppendFormat("Placement={0}", attrib.Placement);

            mediaGrid.Component.WriteLog(builder.ToString(), Actions.ChangeSpotAttributes);
        }

        /// <summary>
        /// Every edit path ends here, so BlockChanged fires once per change and modifiedBlocks
        /// gathers the blocks for SaveChanges.
        /// </summary>
        private void SetChangedBlock(GridBlock block)
        {
            if (block == null)
            {
                return;
            }

            modifiedBlocks.Add(block);
        
            if (BlockChanged != null)
            {
                BlockChanged(block);
            }
        }

        private void SortSpots(GridBlock block)
        {
            if (block == null)
            {
                return;
            }

            SortSpots(block.Phonograms);
        }

        /// <summary>
        /// Ordering is always done for the current grid schedule.
        /// </summary>
        private void SortSpots(ReferenceSet<Phonogram> phonograms)
        {
            SpotsSorter.SortSpots(MediaGrid.Schedule, phonograms);
        }

        /// <summary>
        /// Returns the live set, not a copy, so it reflects later edits and is emptied by
        /// SaveChanges.
        /// </summary>
        public Set<GridBlock> GetModifiedBlocks()
        {
            return modifiedBlocks;
        }

        /// <summary>
        /// For each non-null cell, looks for a block in mergingBlocks with the same hash code. The
        /// cell is replaced only when that block's phonograms report modified items. The
        /// replacement is then marked changed, sorted and renumbered like a local edit. An empty
        /// set returns at once.
        /// </summary>
        public void MergeChangedBlocks(MediaPlan mediaPlan, List<Phonogram> mediaPlanSpots, Set<GridBlock> mergingBlocks)
        {
            if (!mergingBlocks.Any())
            {
                return;
            }

            for (int col = 0; col < ColumnsCount; col++)
            {
                for (int row = 0; row < RowsCount; row++)
                {
                    GridBlock block = GetBlock(col, row);
                    if (block != null)
                    {
                        int currentBlockHashCode = block.GetHashCode();

                        var mergblock = mergingBlocks.FirstOrDefault(x => x.GetHashCode() == currentBlockHashCode);

                        if (mergblock != null)
                        {
                            if (mergblock.Phonograms.IsItemsModified())
                            {
                                cells[col, row] = mergblock;
                                
                                SetChangedBlock(mergblock);
                                SortSpots(mergblock);
                                mergblock.Phonograms.UpdateSortPositions(MediaGrid.Schedule.Id);
                            }
                            
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Copies SubstSpots from ph to every placed spot of the same media plan id with the same
        /// PlanIdentifier, across all non-null cells.
        /// </summary>
        public  void UpdateFedaralSpot(Phonogram ph)
        {
            for (int row = 0; row < RowsCount; row++)
            {
                for (int col = 0; col < ColumnsCount; col++)
                {
                    GridBlock gridblock = GetBlock(col, row);
                    if (gridblock == null)
                    {
                        continue;
                    }

                    foreach (ReferenceSet<Phonogram>.ReferenceItem phonogram in gridblock.Phonograms)
                    {
                        if (phonogram.Value.MediaPlan.Id == ph.MediaPlan.Id && phonogram.Value.PlanIdentifier==ph.PlanIdentifier) 
                        {
                            phonogram.Value.SubstSpots = ph.SubstSpots;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the blocks one by one, then clears the set. Finally it resets the default state
        /// of every placed item.
        /// </summary>
        public void SaveChanges()
        {
            foreach (var block in modifiedBlocks)
            {
                mediaGrid.SaveBlock(block);
            }
            modifiedBlocks.Clear();

            UpdateSpotsDefaultState();
        }

        /// <summary>
        /// Free seconds left in block once excludeTime more seconds are taken. When the result is
        /// negative and the overflow check is enabled, the configured allowance is added. Example:
        /// free 20, excludeTime 30 and allowance 15 give 20 - 30 + 15 = 5.
        /// </summary>
        protected override int GetFreeTime(GridBlock block, int excludeTime = 0)
        {
            var settings = MediaGrid.Component.Settings;
            var bd = GetPhonogramsDuration(block);
          
            int free = bd.free - excludeTime;

            if ((free < 0) && settings.LengthOverflowCheck.Enabled)
            {
                free += settings.LengthOverflowCheck.Value;
            }

            return free;
        }

        /// <summary>
        /// Walks every non-null cell of the current grid. SaveChanges calls this after writing, so
        /// items start again from their default state.
        /// </summary>
        public void UpdateSpotsDefaultState()
        {
            for (int col = 0; col < ColumnsCount; col++)
            {
                for (int row = 0; row < RowsCount; row++)
                {
                    GridBlock block = GetBlock(col, row);
                    if (block!=null)
                    {
                        block.Phonograms.UpdateItemsDefaultState();
                    }
                }
            }
        }
    }
}
