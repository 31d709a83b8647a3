/*
 * Builds and keeps a network's broadcast day grid in memory and writes spot placements back to the
 * database. For each requested day it picks the grid in force on that date and the matching grid
 * day, and turns that day's block rows into a GridBlockList. It then reads mp_positions rows and
 * attaches each one as a phonogram reference to the block found by hour, block type and per-hour
 * position, or records it as invalid. Loaded day lists live in a shared dictionary and are reused
 * while their reference count is above zero. Lookup caches are reset by a ten-second rule or on
 * every save, and saving writes positions row by row or in XML batches, then maps newly issued ids
 * back onto the references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Wintellect.PowerCollections;
using System.Threading;
using System.Data;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows.Forms;
using Solrovan.Sys;
using D23API.Broadcasts.Models;
using D23API.Broadcasts.Helpers;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;

namespace MediaPlanner
{
	/// <summary>
	/// Schedule must be set before any load that passes a version other than -1, because those
	/// paths read Schedule.Id. LoadBlocks must run before day lists are built, because it fills the
	/// grid and grid-day tables that block loading consults; a day list built before then has no
	/// grid days to match and comes back without blocks.
	/// </summary>
	public class MediaGrid
	{
		#region data fields

		/// <summary>
		/// Supplies the data accessor used for every query, and the SendMessage and SendAlert
		/// channels used to report errors and bad rows.
		/// </summary>
		private IMediaPlannerComponent component;
		private Network network;
		private Schedule schedule;
		/// <summary>
		/// Day lists keyed by midnight date. An entry is reused while its RefCount is above zero.
		/// The indexer replaces it with a freshly loaded list once the count reaches zero, and
		/// ClearBlocks drops all entries at once.
		/// </summary>
		private Dictionary<DateTime, GridBlockList> blocks = new Dictionary<DateTime, GridBlockList>();
		/// <summary>
		/// Clock objects by clock id, shared by every block built from the same clock on any day.
		/// RowToGridBlock overwrites the name on each row, and ClearCache never empties this map.
		/// </summary>
		private Dictionary<int, Clock> clocks = new Dictionary<int, Clock>();
		/// <summary>
		/// Pairs of grid id and begin date, in ascending begin-date order as GetAllGrids returns
		/// them, so GetGrid can take the last entry whose date is not after the requested day. Only
		/// LoadBlocks fills it.
		/// </summary>
		private List<KeyValuePair<int, DateTime?>> GridIds = new List<KeyValuePair<int, DateTime?>>();
		/// <summary>
		/// Every grid day of every grid on the network. Only LoadBlocks fills it, and GetGridDay
		/// filters it by grid id.
		/// </summary>
		private List<GridDay> GridDays = new List<GridDay>();

		#region data caches

		/// <summary>
		/// Read and filled only by GetPhonogram, so the same media plan is not fetched twice;
		/// ClearCache empties it together with the other lookup caches.
		/// </summary>
		private Dictionary<int, MediaPlan> mediaplansCache = new Dictionary<int, MediaPlan>();
		private Dictionary<int, ExternalPhonogram> externalPhonogramsCache = new Dictionary<int, ExternalPhonogram>();
		/// <summary>
		/// Keyed by media plan id and plan number.
		/// </summary>
		private Dictionary<Pair<int, short>, Phonogram> phonogramsCache = new Dictionary<Pair<int, short>, Phonogram>();
		/// <summary>
		/// Maps a position id to its per-schedule attributes. It is fetched only while empty, so
		/// once filled it is reused by later loads until ClearCache empties it, whatever date range
		/// it was fetched for.
		/// </summary>
		private Dictionary<int, List<PositionAttribute>> AttrsMap = new Dictionary<int,List<PositionAttribute>>();
        /// <summary>
        /// Maps a grid-day id to the raw block rows of that day, so several dates sharing one grid
        /// day query it once. ClearCache leaves it alone; LoadBlocks and the indexer clear it
        /// explicitly after loading.
        /// </summary>
        private Dictionary<int, DataTable> gridBlocksCache = new Dictionary<int, DataTable>();

		// Cache created time in milliseconds
		private long cacheCreationTime;
		#endregion

		#endregion

		/// <summary>
		/// SpotSimpleLoad starts false, so loads fetch and attach position attributes unless a
		/// caller turns it on.
		/// </summary>
		public MediaGrid(IMediaPlannerComponent component, Network network)
		{
			this.component = component;
			this.network = network;
			this.SpotSimpleLoad = false;
		}

		public IMediaPlannerComponent Component
		{
			get { return component; }
		}

		/// <summary>
		/// Returns the live dictionary, so changes made through it are seen by every later lookup
		/// in this grid.
		/// </summary>
		public Dictionary<DateTime, GridBlockList> Blocks
		{
			get { return blocks; }
		}

		public Network Network
		{
			get { return network; }
			set { network = value; }
		}

		public Schedule Schedule
		{
			get { return schedule; }
			set { schedule = value; }
		}

		/// <summary>
		/// When true, the position attribute map is not fetched, the progress loader attaches no
		/// attributes, and the range loader skips its per-schedule filter. A map filled earlier can
		/// still be attached by the other loaders.
		/// </summary>
		public bool SpotSimpleLoad
		{
			get;
			set;
		}

		/// <summary>
		/// For each day in the range, reuses the list already in blocks and adds a reference to it,
		/// or builds a new list from LoadGridBlocks and stores it. AcceptChanges on each new block
		/// marks the freshly loaded state as unchanged before any spot is attached.
		/// </summary>
		private List<GridBlockList> GetAllGridBlockLists(DateTime first, DateTime last)
		{
			List<GridBlockList> allLists = new List<GridBlockList>();
			foreach (DateTime day in MediaPlannerUtils.EachDay(first, last))
			{
				GridBlockList list;
				if (!blocks.ContainsKey(day))
				{
					list = new GridBlockList(LoadGridBlocks(day), day);
					allLists.Add(list);
					foreach (GridBlock blk in list)
					{
						blk.AcceptChanges();
					}
					blocks[day] = list;
				}
				else
				{
					allLists.Add(blocks[day]);
					blocks[day].AddRef();
				}
			}
			return allLists;
		}

		public bool LoadBlocks(DateTime first, DateTime last, int version, bool showProgress, bool allowCancel = false)
		{
			// A forced reset, so plans and attributes are fetched afresh for the new range.
			ClearCache(true);
			// Grid tables are reloaded on every call, so grid changes made since the last call
			// take effect here.
			GridIds = GetAllGrids(network.Id);
			GridDays = GetAllGridDays(network.Id);
			// The first call stores a list for each missing day, and its result is discarded. Each
			// later call below finds every day already present, adds a reference to each list and
			// returns the lists handed to the phonogram loader.
			GetAllGridBlockLists(first, last);
			// Only a cancelled progress dialog yields false. The lists stay in blocks, holding
			// whatever spots were attached before the cancel.
			if (showProgress)
			{
				if (!LoadPhonogramsWithProgress(first, last, GetAllGridBlockLists(first, last), version, allowCancel))
					return false;
			}
			else
			{
				LoadPhonograms(first, last, GetAllGridBlockLists(first, last), version);
			}
            // This reset is not forced: the lookup caches survive only if they were reset less
            // than ten seconds ago, so after the forced reset above the outcome depends on how
            // long loading took. The block-row cache is always dropped.
            ClearCache(false);
            gridBlocksCache.Clear();
			return true;
		}

		/// <summary>
		/// Returns the day's list with a reference taken, building it when it is missing or
		/// unreferenced. A rebuilt day uses the single-day loader, which reads positions of every
		/// version with no plan status or schedule filter, unlike LoadBlocks called with a version.
		/// </summary>
		public GridBlockList this[DateTime date]
		{
			get
			{
                // Keys are midnight dates, so 14:30 on a day maps to that day's entry.
                date = date.Date;
				GridBlockList list;
				if (!blocks.TryGetValue(date, out list) || list.RefCount == 0)
				{
                    ClearCache(false);
                    gridBlocksCache.Clear();
                    list = new GridBlockList(LoadGridBlocks(date), date);
                    LoadPhonograms(date, list);
                    blocks[date] = list;
                    foreach (GridBlock block in list)
                    {
                        block.AcceptChanges();
                    }
                    ClearCache(false);
                    gridBlocksCache.Clear();
				}
				else
				{
					// The caller now holds a reference. GetPositionParameters pairs its access
					// with a using block, so the list is disposed after use.
					list.AddRef();
				}

				return list;
			}
		}

		#region caches handling

		/// <summary>
		/// Environment.TickCount counts milliseconds. Unless forced, the caches are reset only when
		/// more than 10000 ms have passed since the last reset: with the last reset at tick 50000,
		/// a call at 58000 keeps them and a call at 60001 clears them. The block-row cache and the
		/// clocks map are not touched.
		/// </summary>
		private void ClearCache(bool force)
		{
			long ticks = Environment.TickCount;

			if (force || ticks - cacheCreationTime > 10000)
			{
				mediaplansCache.Clear();
				externalPhonogramsCache.Clear();
				phonogramsCache.Clear();
				AttrsMap.Clear();
				cacheCreationTime = ticks;
			}
		}

		/// <summary>
		/// Resets the lookup caches whatever their age.
		/// </summary>
		public void ResetCache()
		{
			ClearCache(true);
		}		
		#endregion

		/// <summary>
		/// Drops every list regardless of its reference count. Holders keep their list objects, but
		/// the next indexer access for a day builds a new one.
		/// </summary>
		public void ClearBlocks()
		{
			blocks.Clear();
		}

        /// <summary>
        /// Runs the range load inside a modal Progress dialog. The four arguments travel in
        /// UserObject as an object array ordered start, end, lists, version, which
        /// OnLoadMediaplansUpdateStep unpacks by position, so both places must change together.
        /// Maximum stays 0 until the handler learns the row count.
        /// </summary>
        private bool LoadPhonogramsWithProgress(DateTime dateStart, DateTime dateEnd, List<GridBlockList> lists, int version, bool allowCancel)
		{
            Progress progress = new Progress();
            progress.ShowCancelButton = allowCancel;
            progress.Culture = Thread.CurrentThread.CurrentCulture;
            progress.CultureUI = Thread.CurrentThread.CurrentUICulture;
            progress.Title = Properties.Resources.Str_BlockLoading;
            progress.ProgressText = string.Format(Properties.Resources.Str_ProgressDone, "0", "X");
            progress.ProgressLine.Minimum = 0;
            progress.ProgressLine.Maximum = 0;
            progress.ProgressLine.Step = 1;
            progress.UserObject = new object[] { dateStart, dateEnd, lists, version };

            // The handler is subscribed only for the lifetime of the dialog and is detached again
            // once ShowDialog returns.
            progress.OnUpdateStep += new Progress.UpdateStep(OnLoadMediaplansUpdateStep);

            progress.ShowDialog();
            bool result = (progress.DialogResult != DialogResult.Cancel);

            progress.OnUpdateStep -= new Progress.UpdateStep(OnLoadMediaplansUpdateStep);
			progress.Dispose();

            return result;
		}

        /// <summary>
        /// Runs the position query on the thread pool and returns the task. The range is half-open
        /// (date from start, before end), so callers pass the day after the last day. Version -1
        /// reads every position of the network; otherwise rows must match the version and belong to
        /// plans with status 3 to 6 inclusive. Rows are ordered by type, date, position and block
        /// number.
        /// </summary>
        private Task<DataTable> GetSpotPositions(DateTime date_start, DateTime date_end, int version, bool traffic_advertising = false)
        {
            return Task.Run(() =>
            {
                DataTable dt;
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("date_start", date_start);
                param.Add("date_end", date_end);
                param.Add("network", network.Id);

                if (version == -1)
                {
                    dt = component.DataAccessor.Select(@"
				    SELECT mp_positions.*
				    FROM mp_positions
				    JOIN mp_mediaplans ON mp_positions.mediaplans_id = mp_mediaplans.id
				    WHERE mp_mediaplans.network_id = @network AND date >= @date_start AND date < @date_end 
				    ORDER BY mp_positions.type, date, position, block_number", param);
                }
                else
                {
                    param.Add("version", version);
                    param.Add("begin_status", 3);
                    param.Add("end_status", 6);
                    // Without traffic advertising, only positions that have a replacement row for
                    // the current schedule are read, which is why Schedule must be set here.
                    if (!traffic_advertising)
                    {
                        param.Add("scheduleId", schedule.Id);
                        dt = component.DataAccessor.Select(@"
				        SELECT mp_positions.*
				        FROM mp_positions
				        JOIN mp_mediaplans ON mp_positions.mediaplans_id = mp_mediaplans.id
				        WHERE mp_mediaplans.network_id = @network AND version = @version
                        AND mp_mediaplans.status >= @begin_status and mp_mediaplans.status <= @end_status
                        AND date >= @date_start AND date < @date_end AND
                        mp_positions.id IN (SELECT position_id FROM mp_position_replacement WHERE schedules_id=@scheduleId)
                        ORDER BY mp_positions.type, date, position, block_number", param);
                    }
                    else
                    {
                        dt = component.DataAccessor.Select(@"
				        SELECT mp_positions.*
				        FROM mp_positions
				        JOIN mp_mediaplans ON mp_positions.mediaplans_id = mp_mediaplans.id
				        WHERE mp_mediaplans.network_id = @network AND version = @version
                        AND mp_mediaplans.status >= @begin_status and mp_mediaplans.status <= @end_status
                        AND date >= @date_start AND date < @date_end
                        ORDER BY mp_positions.type, date, position, block_number", param);
                    }
                }
                return dt;
            });
        }

        /// <summary>
        /// Also runs on the thread pool. A failing query is logged through SendMessage, and the
        /// task then completes with null instead of faulting.
        /// </summary>
        private Task<Dictionary<int, List<PositionAttribute>>> GetSpotAttributesMap(int network_id, DateTime date_start, DateTime date_end)
        {
            return Task.Run(() =>
            {
                try
                {
                    return component.DataAccessor.GetPositionsAttribute(network_id, date_start, date_end);
                }
                catch (Exception ex)
                {
                    component.SendMessage((int)EVT_LOG_TYPE.DL_ERROR, ex.Message);
                }
                return null;
            });
        }

        /// <summary>
        /// Starts the attribute query and the position query together, then waits for the positions
        /// first and the attributes second. Attributes are fetched only when SpotSimpleLoad is off
        /// and the map is still empty. A failure in the position query surfaces from Wait as an
        /// AggregateException.
        /// </summary>
        private DataTable GetSpotPositionsAndInitAttributes(DateTime date_start, DateTime date_end, int version, bool traffic_advertising = false)
        {
            Task<Dictionary<int, List<PositionAttribute>>> taskPositionAttr = null;
            if (!SpotSimpleLoad && this.AttrsMap.Count == 0)
            {
                taskPositionAttr = GetSpotAttributesMap(network.Id, date_start, date_end);            
            }
            var taskSpotPos = GetSpotPositions(date_start, date_end, version, traffic_advertising);
            taskSpotPos.Wait();
            if (taskPositionAttr != null)
            {
                taskPositionAttr.Wait();
                // If the attribute query failed, the task returns null, and an empty map is used
                // in its place so the ContainsKey calls later still work.
                this.AttrsMap = taskPositionAttr.Result ?? new Dictionary<int, List<PositionAttribute>>();
            }
            return taskSpotPos.Result;
        }

        /// <summary>
        /// Step handler of the progress dialog, and it does the whole range load. It reads
        /// positions with traffic_advertising false, so only rows that have a replacement for the
        /// current schedule are read, and it places each row through TryAddPhonogramToBlock. It
        /// returns quietly on a missing sender, progress bar or argument array.
        /// </summary>
        private void OnLoadMediaplansUpdateStep(object sender, object userObject)
        {
            Progress progress = (Progress)sender;
            if (progress == null)
                return;

            ProgressBar progressLine = progress.ProgressLine;
            if (progressLine == null)
                return;

            object[] obj = (object[])userObject;
            if (obj == null)
                return;
            // The array must hold exactly the four values packed by LoadPhonogramsWithProgress.
            if (obj.Length != 4)
                return;

            DateTime dateStart = (DateTime)obj[0];
            DateTime dateEnd = (DateTime)obj[1];
            List<GridBlockList> lists = (List<GridBlockList>)obj[2];
            int version= (int)obj[3];

            // One day is added because the query's upper bound is exclusive, so the whole last day
            // is included.
            DataTable dt = GetSpotPositionsAndInitAttributes(dateStart, dateEnd.AddDays(1), version, false);
            int positionPhonogramCount = 0;
            Progress.SafeUpdateMaximum(progress, dt.Rows.Count);
            Dictionary<int, bool> mediaPlanRefresh = new Dictionary<int, bool>();
            foreach (DataRow row in dt.Rows)
            {
                // A cancel stops the loop at once, and rows already attached stay in their blocks.
                if (progress.IsProgressCancel)
                    return;

                // Text and bar update on rows 0, 200, 400 and so on, so a load of 1000 rows
                // updates five times.
                if (positionPhonogramCount % 200 == 0)
                {
                    Progress.SafeUpdateText(progress, String.Format(Properties.Resources.Str_ProgressDone, positionPhonogramCount.ToString(), dt.Rows.Count.ToString()));
                    Progress.SafeUpdateStep(progress, positionPhonogramCount);
                }
                ++positionPhonogramCount;

                DateTime date = Convert.ToDateTime(row["date"]);

                int position = Convert.ToInt32(row["position"]);
                GridBlockType type = (GridBlockType)Convert.ToInt32(row["type"]);

                ReferenceSet<Phonogram>.ReferenceItem phRef = new ReferenceSet<Phonogram>.ReferenceItem();
                phRef.Id = (int)row["id"];
                phRef.Number = (short)row["block_number"];
                if (!row.IsNull("grid_block_id"))
                    phRef.BlockId = (int)row["grid_block_id"];
                if (!row.IsNull("block_time"))
                    phRef.BlockTime = (TimeSpan)row["block_time"];
                int mediaPlanId = (int)row["mediaplans_id"];
                bool refreshMedPlan = true;
                if (!mediaPlanRefresh.TryGetValue(mediaPlanId, out refreshMedPlan))//here mean that there was no plan refresh flag -> define it
                    refreshMedPlan = true;
                // For rows of plans 7, 7 and 9, plan 7 is refreshed on its first row only, and
                // plan 9 is refreshed on its own first row.
                MediaPlan mediaPlan = component.DataAccessor.GetMediaPlan(mediaPlanId, refreshMedPlan);
                mediaPlanRefresh[mediaPlanId] = false;//reset refresh flag, not to reload the same plans again and again
                if (version != -1)
                {
                    // With a version, the plan is tied to the current schedule before its
                    // phonograms are used.
                    mediaPlan.Schedule = this.Schedule;
                }
                short planNumber = (short)row["plan_number"];
                // A plan number missing from the plan raises one alert per such row, naming the
                // plan, and the row is skipped.
                if (!mediaPlan.NumberPhonogramsMap.ContainsKey(planNumber))
                {
                    component.SendAlert(String.Format(Properties.Resources.Str_IncorrentSpotNumberFormat, mediaPlan.Name));
                }
                else
                {
                    phRef.Value = mediaPlan.NumberPhonogramsMap[planNumber];
                    if (phRef.Value != null)
                    {
                        phRef.Version = (int)row["version"];
                        if (!this.SpotSimpleLoad && AttrsMap.ContainsKey(phRef.Id))
                        {
                            foreach (PositionAttribute attr in AttrsMap[phRef.Id])
                            {
                                phRef.AddParam(attr.ScheduleId, attr);
                            }
                        }
                        TryAddPhonogramToBlock(phRef, lists, type, date, position);
                    }
                }
            }
        }

        /// <summary>
        /// Places one reference. If the exact block is found and has not marked this reference as
        /// removed, the reference is added there, and a missing block id and time are filled from
        /// the block. Otherwise the reference is recorded as invalid for the day and put into a
        /// block at a derived time: the time of a matching block on an earlier day, else the row's
        /// hour with the stored minutes and seconds, else the row's own time. A block at exactly
        /// that time is reused, or a temporary one is inserted.
        /// </summary>
        private void TryAddPhonogramToBlock(ReferenceSet<Phonogram>.ReferenceItem phRef, List<GridBlockList> lists, GridBlockType blockType, DateTime dateTime, int position)
        {
            GridBlock block = GetMediaplanBlock(lists, blockType, dateTime, position, phRef.BlockId);

            if (block != null && !block.Phonograms.IsRemoved(phRef))
            {
                if (!phRef.BlockId.HasValue)
                    phRef.BlockId = block.Id;

                if (!phRef.BlockTime.HasValue)
                    phRef.BlockTime = block.DayOffset;

                block.Phonograms.Add(phRef);
            }
            else
            {
                int msOffset = 0;

                GridBlockList gridList = lists.Find(x => (x.Date == dateTime.Date));

                block = TryFindSimilarBlock(lists, blockType, dateTime, position, phRef.BlockId);
                if (block != null)
                {
                    // Takes the same time of day as the earlier day's matching block, and its
                    // Offset becomes the temporary block's offset. block is reset so that the scan
                    // below looks only at blocks of this day.
                    dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, block.DayOffset.Hours, block.DayOffset.Minutes, block.DayOffset.Seconds);
                    msOffset = block.Offset;
                    block = null;
                }
                else if (phRef.BlockTime.HasValue)
                {
                    // Example: a row in hour 14 with BlockTime 00:12:30 gives 14:12:30 and
                    // msOffset (12*60+30)*1000 = 750000.
                    dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, phRef.BlockTime.Value.Minutes, phRef.BlockTime.Value.Seconds);
                    msOffset = (phRef.BlockTime.Value.Minutes * 60 + phRef.BlockTime.Value.Seconds) * 1000;
                }
                
                // The scan stops at the first block later than the target time, so gridPos is the
                // index at which a new block goes, just before that later block.
                int gridPos = 0;
                
                foreach (GridBlock b in gridList)
                {
                    if (b.DateTime == dateTime)
                    {
                        block = b;
                        break;
                    }
                    else if (b.DateTime > dateTime)
                        break;

                    ++gridPos;
                }

                if (block != null)
                {
                    block.Phonograms.Add(phRef);
                }
                else
                {
                    try
                    {
                        // Temporary block: id -1, type Undefined, zero duration and run time, a
                        // clock with id -1 named after the time, and the date as its name.
                        block = new GridBlock(-1);
                        block.Date = dateTime.Date;
                        block.Hour = dateTime.Hour;
                        block.Duration = 0;
                        block.Offset = msOffset;
                        block.Type = GridBlockType.Undefined;
                        block.RunTime = 0;
                        block.Clock = new Clock(-1);
                        block.Clock.Name = dateTime.ToShortTimeString();
                        block.Name = dateTime.ToShortDateString();
                        block.Phonograms.Add(phRef);
                        gridList.InsertBlock(gridPos, block);
                    }
                    catch (Exception ex)
                    {
                        // A failure is only logged; the invalid-spot entry below is still
                        // recorded.
                        Component.SendMessage((int)EVT_LOG_TYPE.DL_ERROR, String.Format("Can`t create temporary block. Message: {0}", ex.Message));
                    }
                }
                // This entry is recorded in every fallback case, including when a block at the
                // derived time already existed.
                gridList.InvalidPhonograms.Add(new GridBlockList.InvalidSpotInfo(blockType, dateTime, phRef));
            }
        }

        /// <summary>
        /// Finds the block that a stored position refers to on the row's day, looking only at
        /// blocks whose Hour equals the row's hour. With a block id, only the block with that id
        /// matches. Without one, position is a zero-based index among blocks of the requested type
        /// whose DayOffset hour equals the row's hour: with types news, ad, ad in hour 9, type ad
        /// with position 1 gives the third block. This reads back the count that
        /// GetPositionParameters stores.
        /// </summary>
        private GridBlock GetMediaplanBlock(List<GridBlockList> lists, GridBlockType blockType, DateTime dateTime, int position, int? block_id)
        {
            GridBlockList gridList = lists.Find(x => (x.Date == dateTime.Date));

            int positionCounter = 0;
            int hourCounter = 0;

            foreach (GridBlock block in gridList.Where(x => x.Hour == dateTime.Hour))
            {
                if (block_id.HasValue)
                {
                    if (block_id.Value == block.Id)
                        return block;
                    else
                        continue;
                }

                // The counter restarts whenever the DayOffset hour changes between consecutive
                // blocks.
                if (hourCounter != block.DayOffset.Hours)
                {
                    positionCounter = 0;
                    hourCounter = block.DayOffset.Hours;
                }

                if (block.Type == blockType)
                {
                    // A block of a later hour ends the search, since the row's hour is already
                    // past.
                    if (block.DayOffset.Hours > dateTime.TimeOfDay.Hours)
                        break;
                    if (block.DayOffset.Hours == dateTime.TimeOfDay.Hours)
                    {
                        if (positionCounter == position)
                            return block;
                        positionCounter++;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks for the same block on earlier days of lists, nearest day first: a day at list
        /// index 3 tries one, two and three days before it. It returns null when the day is missing
        /// or is the first list. A given block id must still match.
        /// </summary>
        public GridBlock TryFindSimilarBlock(List<GridBlockList> lists, GridBlockType blockType, DateTime dateTime, int position, int? block_id)
        {
            int gridListPos = lists.FindIndex(x => (x.Date == dateTime.Date));
            if (gridListPos <= 0)
                return null;

            int index = -1;
            for (int i = gridListPos - 1; i >= 0; i--)
            {
                GridBlock block = GetMediaplanBlock(lists, blockType, dateTime.AddDays(index), position, block_id);
                if (block != null)
                    return block;

                --index;
            }

            return null;
        }

        /// <summary>
        /// Loads positions without the replacement-table filter. When a version is given and
        /// SpotSimpleLoad is off, it keeps only positions whose attributes include the current
        /// schedule. Each row fetches its plan with refresh on, and placement goes through
        /// TryAddPhonogramToBlock, so unmatched rows get temporary blocks.
        /// </summary>
        private void LoadPhonograms(DateTime dateStart, DateTime dateEnd, List<GridBlockList> lists, int version)
        {
            DateTime timer = DateTime.Now;

            var taskSpotPos = GetSpotPositionsAndInitAttributes(dateStart, dateEnd.AddDays(1), version, true);

            foreach (DataRow row in taskSpotPos.Rows)
            {
                DateTime date = Convert.ToDateTime(row["date"]);

                int positionId = (int)row["id"];
                bool hasAttributes = AttrsMap.ContainsKey(positionId);
                if (!SpotSimpleLoad && version != -1)
                {
                    if (!hasAttributes)
                        continue;
                    else
                    {
                        List<PositionAttribute> posAttributes = AttrsMap[positionId];
                        if (!posAttributes.Exists(attr => attr.ScheduleId == schedule.Id))
                            continue;
                    }
                }

                int position = Convert.ToInt32(row["position"]);
                GridBlockType type = (GridBlockType)Convert.ToInt32(row["type"]);

                ReferenceSet<Phonogram>.ReferenceItem phRef = new ReferenceSet<Phonogram>.ReferenceItem();
                phRef.Id = positionId;
                phRef.Number = (short)row["block_number"];
                if (!row.IsNull("grid_block_id"))
                    phRef.BlockId = (int)row["grid_block_id"];
                if (!row.IsNull("block_time"))
                    phRef.BlockTime = (TimeSpan)row["block_time"];
                MediaPlan mediaPlan = component.DataAccessor.GetMediaPlan((int)row["mediaplans_id"], true);

                // For a multi-local plan bound to another schedule, the plan's schedule item with
                // the current schedule id is used instead; FirstOrDefault gives null when the plan
                // has no such item.
                if (version != -1 && mediaPlan.Schedule.Id != this.Schedule.Id && mediaPlan.PlanType == MediaPlanType.MultiLocal)
                {
                    mediaPlan.Schedule = mediaPlan.ScheduleItems.FirstOrDefault(x => x.Id == this.Schedule.Id);
                }

                short planNumber = (short)row["plan_number"];
                if (!mediaPlan.NumberPhonogramsMap.ContainsKey(planNumber))
                {
                    component.SendAlert(String.Format(Properties.Resources.Str_IncorrentSpotNumberFormat, mediaPlan.Name));
                }
                else
                {
                    phRef.Value = mediaPlan.NumberPhonogramsMap[planNumber];
                    if (phRef.Value != null)
                    {
                        phRef.Version = (int)row["version"];
                        if (hasAttributes)
                        {
                            foreach (PositionAttribute attr in AttrsMap[phRef.Id])
                            {
                                phRef.AddParam(attr.ScheduleId, attr);
                            }
                        }
                        TryAddPhonogramToBlock(phRef, lists, type, date, position);
                    }
                }
            }

            // The elapsed time is written to debug output only.
            Debug.WriteLine(String.Format("LoadMediaPlans, s:{0}", (DateTime.Now - timer).Seconds));
        }

        /// <summary>
        /// Removes from the block every saved reference (id above zero) whose id has no row in dt
        /// at exactly the block's date and time. Candidates are gathered first and removed
        /// afterwards, because the collection cannot change while it is being enumerated. Null
        /// entries and unsaved references are left alone.
        /// </summary>
        private void UpdateBlock(DataTable dt, GridBlock block)
        {
            List<int> checkedId = new List<int>();

            foreach (DataRow row in dt.Rows)
            {
                DateTime date = Convert.ToDateTime(row["date"]);
                if (date == block.DateTime)
                    checkedId.Add((int)row["id"]);
            }

            List<ReferenceSet<Phonogram>.ReferenceItem> removed_phrefs = new List<ReferenceSet<Phonogram>.ReferenceItem>();

            foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms)
            {
                if (phRef == null)
                    continue;

                if (checkedId.Contains(phRef.Id))
                    continue;

                if (phRef.Id <= 0)
                    continue;

                removed_phrefs.Add(phRef);
            }

            foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in removed_phrefs)
            {
                block.Phonograms.Remove(phRef);
            }
        }

        /// <summary>
        /// Single-day loader used by the indexer. It reads every position of the network for the
        /// day, with no version, status or schedule filter, and places each one by the same hour,
        /// type and position rule as GetMediaplanBlock. Unmatched rows are only recorded as
        /// invalid; no temporary blocks are made.
        /// </summary>
        private void LoadPhonograms(DateTime date, GridBlockList list)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("date_start", date);
            param.Add("date_end", date.AddDays(1));
            param.Add("network", network.Id);

            DataTable dt = component.DataAccessor.Select(@"SELECT mp_positions.* FROM mp_positions JOIN mp_mediaplans ON mp_positions.mediaplans_id = mp_mediaplans.id
				WHERE mp_mediaplans.network_id = @network AND date >= @date_start AND date < @date_end ORDER BY 
				mp_positions.type, date, position, block_number", param);

            GridBlockType posType = GridBlockType.Undefined;
            int pos = 0;
            int hourCounter = 0;
            int counter = 0;

            // The attribute map is fetched synchronously here, and only when it is empty.
            if (!SpotSimpleLoad && this.AttrsMap.Count == 0)
            {
                this.AttrsMap = component.DataAccessor.GetPositionsAttribute(network.Id, date, date.AddDays(1));
            }

            foreach (DataRow row in dt.Rows)
            {
                DateTime date_of_value = Convert.ToDateTime(row["date"]);
                TimeSpan datetime_of_day = date_of_value.TimeOfDay;

                int position = Convert.ToInt32(row["position"]);
                GridBlockType type = (GridBlockType)Convert.ToInt32(row["type"]);

                // Rows arrive ordered by type first, so the block scan restarts from the start of
                // the list only when the type changes.
                if (type != posType)
                {
                    pos = 0;
                    counter = 0;
                    hourCounter = 0;
                    posType = type;
                }

                ReferenceSet<Phonogram>.ReferenceItem phRef = new ReferenceSet<Phonogram>.ReferenceItem();
                phRef.Id = (int)row["id"];
                phRef.Number = (short)row["block_number"];
                if (!row.IsNull("grid_block_id"))
                    phRef.BlockId = (int)row["grid_block_id"];
                if (!row.IsNull("block_time"))
                    phRef.BlockTime = (TimeSpan)row["block_time"];
                MediaPlan mediaPlan = component.DataAccessor.GetMediaPlan((int)row["mediaplans_id"], true);
                phRef.Value = mediaPlan.NumberPhonogramsMap[(short)row["plan_number"]];
                if (phRef.Value != null)
                {
                    phRef.Version = (int)row["version"];
                    int scheduleId = mediaPlan.Schedule.Id;
                    if (this.AttrsMap.ContainsKey(phRef.Id))
                    {
                        foreach (PositionAttribute attr in this.AttrsMap[phRef.Id])
                        {
                            phRef.AddParam(attr.ScheduleId, attr);
                        }
                    }

                    GridBlock block = null;

                    // pos carries over between rows and is not advanced on a match, so the next
                    // row of the same type resumes at the matched block. Two spots in the same
                    // block both land there, and a row with a later position continues forward
                    // from it.
                    for (; pos < list.Count; pos++)
                    {
                        GridBlock b = list[pos];

                        if (hourCounter != b.DayOffset.Hours)
                        {
                            counter = 0;
                            hourCounter = b.DayOffset.Hours;
                        }

                        if (b.Type == type)
                        {
                            if (b.DayOffset.Hours > datetime_of_day.Hours)
                                break;
                            if (b.DayOffset.Hours == datetime_of_day.Hours)
                            {
                                if (counter == position)
                                {
                                    block = b;
                                    break;
                                }
                                counter++;
                            }
                        }
                    }

                    if (block != null)
                    {
                        block.Phonograms.Add(phRef);
                    }
                    else
                    {
                        list.InvalidPhonograms.Add(new GridBlockList.InvalidSpotInfo(type, date_of_value, phRef));
                    }
                }
            }
        }

		/// <summary>
		/// Earliest position date of a plan. The aggregate is NULL for a plan with no positions,
		/// and casting DBNull with as gives null.
		/// </summary>
		public DateTime? GetFirstDate(int mediaPlanID)
		{
			DateTime? result = null;
			DataTable dt = component.DataAccessor.Select(String.Format("select min(date) as minDate from mp_positions where mediaplans_id = {0}", mediaPlanID));
			if (dt.Rows.Count > 0)
				result = dt.Rows[0]["minDate"] as DateTime?;
			return result;
		}

		/// <summary>
		/// Latest position date of a plan, and null for a plan with no positions, as in
		/// GetFirstDate.
		/// </summary>
		public DateTime? GetLastDate(int mediaPlanID)
		{
			DateTime? result = null;
			DataTable dt = component.DataAccessor.Select(String.Format("select max(date) as maxDate from mp_positions where mediaplans_id = {0}", mediaPlanID));
			if (dt.Rows.Count > 0)
				result = dt.Rows[0]["maxDate"] as DateTime?;
			return result;
		}

		/// <summary>
		/// Returns the plan's phonogram with the given plan number, taking the last match in plan
		/// order. A cache hit returns a clone; on a miss the found instance itself is cached and
		/// returned, so only later calls get copies. It returns null when nothing matches, and
		/// nothing is cached then.
		/// </summary>
		private Phonogram GetPhonogram(int mediaPlanID, short planNumber)
		{
			Phonogram result = null;

			Pair<int, short> key = new Pair<int, short>(mediaPlanID, planNumber);

			if (phonogramsCache.TryGetValue(key, out result))
				return result.Clone();

			DataTable dt = component.DataAccessor.Select(String.Format("SELECT * FROM mp_phonograms WHERE mediaplan_id = {0} and plan_number = {1} ORDER BY plan_number_pos",
				mediaPlanID, planNumber));

			MediaPlan mediaPlan;
			if (!mediaplansCache.TryGetValue(mediaPlanID, out mediaPlan))
			{
				mediaPlan = component.DataAccessor.GetMediaPlan(mediaPlanID, true);
				mediaplansCache[mediaPlanID] = mediaPlan;
			}

			foreach (Phonogram pGram in mediaPlan.Phonograms)
			{
				if (pGram.PlanNumber == planNumber)
					result = pGram;
			}
			if (result != null)
				phonogramsCache[key] = result;

			return result;
		}

		#region Grid Blocks

		/// <summary>
		/// Builds one day's blocks: first the grid in force, then the grid day chosen for the date,
		/// then that day's block rows, taken from gridBlocksCache or queried by day id in
		/// clock-hour and block-start order. Each block gets the date. A block whose DayOffset
		/// reaches a full day is reported as crossing the day boundary and left out. The result is
		/// empty when no grid day fits.
		/// </summary>
		private IList<GridBlock> LoadGridBlocks(DateTime date)
		{
			int gridID = GetGrid(date);
			if (gridID < 0)
				return new GridBlock[0];

			int dayID = GetGridDay(date, gridID);
			if (dayID < 0)
				return new GridBlock[0];

			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("day_id", dayID);

            DataTable dataTable;
            if (!gridBlocksCache.TryGetValue(dayID, out dataTable))
            {
                dataTable = component.DataAccessor.Select(@"SELECT grid_blocks.id,
						  play_blocks.dur,
						  play_blocks.b_time,
						  play_blocks.type,
						  play_blocks.name AS blockName,
                          play_blocks.broadcast_id AS broadcast_id,
						  grid_blocks.clock_id,	
						  grid_clock_pos.hour_num,
						  grid_clock_pos.id AS posId,
						  grid_clocks.id AS clockId,
						  grid_clocks.name AS clockName,
				          play_blocks.runtime_ms AS runtime_ms
					 FROM play_blocks
                     JOIN grid_blocks ON play_blocks.id = grid_blocks.play_block_id
                     JOIN grid_clocks ON grid_blocks.clock_id = grid_clocks.id
                     JOIN grid_clock_pos ON grid_clocks.id = grid_clock_pos.clock_id
				     JOIN grid_days ON grid_clock_pos.day_id = grid_days.id 
					 WHERE grid_days.id = @day_id
					 ORDER BY grid_clock_pos.hour_num, play_blocks.b_time", param);
                gridBlocksCache[dayID] = dataTable;
            }

            List<GridBlock> newList = new List<GridBlock>();

			foreach (DataRow row in dataTable.Rows)
            {
				GridBlock block = RowToGridBlock(row);
				block.Date = date;
				if (block.DayOffset.Days >= 1)
					component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, String.Format("Clock {0} crosses day boundary at {1}", block.Clock.Name, date.ToShortDateString()));
				else
					newList.Add(block);
			}

			return newList;
		}

		/// <summary>
		/// Maps one block row: hour_num becomes Hour and b_time becomes Offset. A NULL runtime_ms
		/// becomes 0, and a NULL broadcast_id leaves BroadcastId unset. Blocks of the same clock
		/// share one Clock from the clocks field.
		/// </summary>
		private GridBlock RowToGridBlock(DataRow row)
		{
			int id = (int)row["id"];
			GridBlock block = new GridBlock(id);
			block.Hour = (int)row["hour_num"];
			block.Duration = (int)row["dur"];
			block.Offset = (int)row["b_time"];
			block.Type = (GridBlockType)(int)row["type"];

            object runtime = row["runtime_ms"];
            block.RunTime = runtime == DBNull.Value ? 0 : (int)runtime;

			int clockID = Convert.ToInt32(row["clockId"]);
			Clock clock;
			if (!clocks.TryGetValue(clockID, out clock))
			{
				clock = new Clock(clockID);
				clocks[clockID] = clock;
			}
			clock.Name = Convert.ToString(row["clockName"]);
			block.Clock = clock;

            block.Name = Convert.ToString(row["blockName"]);
            if (!row.IsNull("broadcast_id"))
                block.BroadcastId = (int)row["broadcast_id"];

			return block;
		}

		/// <summary>
		/// Grids of the network in begin-date order. A NULL bdate becomes a null date, which
		/// GetGrid never selects.
		/// </summary>
		private List<KeyValuePair<int, DateTime?>> GetAllGrids(Int32 networkId)
		{
			List<KeyValuePair<int, DateTime?>> newList = new List<KeyValuePair<int, DateTime?>>();
			DataTable dt = component.DataAccessor.Select(String.Format("SELECT id, bdate FROM grids WHERE network_id = {0} ORDER BY bdate ASC", networkId));
			foreach (DataRow row in dt.Rows)
			{
				DateTime? date = row.IsNull("bdate") ? new DateTime?() : Convert.ToDateTime(row["bdate"]);
				int id = Convert.ToInt32(row["id"]);
				newList.Add(new KeyValuePair<int, DateTime?>(id, date));
			}
			return newList;
		}

		/// <summary>
		/// Picks the grid with the latest begin date not after date. With begin dates D1 earlier
		/// than D2, a day between them gets the D1 grid, and a day on or after D2 gets the D2 grid.
		/// FindLast returns a default pair with key 0 when nothing qualifies, so that case yields
		/// 0.
		/// </summary>
		private int GetGrid(DateTime date)
		{
			try
			{
				KeyValuePair<int, DateTime?> item = GridIds.FindLast(x => x.Value.HasValue && x.Value <= date);
				return item.Key;
			}
			catch (Exception)
			{ }
			return -1;
		}

		/// <summary>
		/// Nullable week day, month and month day columns stay null when empty, and a NULL week
		/// becomes the default PeriodicWeeks value.
		/// </summary>
		private List<GridDay> GetAllGridDays(Int32 networkId)
		{
			List<GridDay> newList = new List<GridDay>();
			DataTable dt = component.DataAccessor.Select(String.Format("SELECT *FROM grid_days WHERE grid_id IN (SELECT id FROM grids WHERE network_id = {0})", networkId));
			foreach (DataRow row in dt.Rows)
			{
				GridDay gd = new GridDay();
				gd.Id = Convert.ToInt32(row["id"]);
				gd.GridId = Convert.ToInt32(row["grid_id"]);
				gd.WeekDay = row["week_day"] == DBNull.Value ? new int?() : Convert.ToInt32(row["week_day"]);
				gd.MonthNum = row["month_num"] == DBNull.Value ? new int?() : Convert.ToInt32(row["month_num"]);
				gd.MonthDay = row["month_day"] == DBNull.Value ? new int?() : Convert.ToInt32(row["month_day"]);
				gd.PeriodWeek = row["week"] != DBNull.Value ? (PeriodicWeeks)Convert.ToInt32(row["week"]) : default(PeriodicWeeks);
				newList.Add(gd);
			}
			return newList;
		}

		/// <summary>
		/// Lets DayHelpers.GetPriorityDay choose among the grid's days for the date, and returns -1
		/// when it yields nothing or something other than a GridDay.
		/// </summary>
		private int GetGridDay(DateTime date, int gridID)
		{
            List<IDay> list = GridDays.Where(x => x.GridId == gridID).Select(x => (IDay)x).ToList();
            IDay day = D23API.Broadcasts.Helpers.DayHelpers.GetPriorityDay(list, date);
			GridDay gridDay = day as GridDay;
			if (gridDay == null)
				return -1;
			return gridDay.Id;
		}

		#endregion

		#region public saving methods

		/// <summary>
		/// Writes one block's positions for a single plan, row by row. Removed references of that
		/// plan are deleted by id. All references are renumbered from 1 in block order, so block
		/// numbers also count other plans' spots, but only that plan's rows are written. References
		/// with negative ids are inserted and take the new id; the others are updated. Attributes
		/// are written after each row, and AcceptChanges ends the edit.
		/// </summary>
		public void SaveBlock(Int32 mediaplanId, GridBlock block)
		{
			// A forced reset, so later loads do not read plans or attributes cached before the
			// save.
			ClearCache(true);
			int n = 1;
			foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms.RemovedItems)
			{
				if (phRef.Value.MediaPlan.Id == mediaplanId)
				{
					component.DataAccessor.ExecuteDeleteQuery("mp_positions", "id = " + phRef.Id);
				}
			}

			foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms)
			{
				phRef.Number = n++;
				if (phRef.Value.MediaPlan.Id == mediaplanId)
				{
					var param = GetPositionParameters(block, phRef);
					param["plan_number"] = phRef.Value.PlanNumber;
					if (phRef.Id < 0)
					{
						int oldItemId = phRef.Id;
						phRef.Id = component.DataAccessor.ExecuteInsertQuery("mp_positions", param);
						component.DataAccessor.UpdatePositionAttribute(phRef.Id, phRef);

						// The block still holds the reference under its temporary id. Update
						// rekeys it, and a failure only raises an alert.
						if (block.Phonograms.Contains(oldItemId) && !block.Phonograms.Update(oldItemId, phRef))
							component.SendAlert(String.Format(Properties.Resources.AlertCantUpdateSpot, phRef.Id));
					}
					else
					{
						component.DataAccessor.ExecuteUpdateQuery("mp_positions", "id = " + phRef.Id, param);
						component.DataAccessor.UpdatePositionAttribute(phRef.Id, phRef);
					}
				}
			}
			block.AcceptChanges();
		}

        /// <summary>
        /// Column-named values for one replacement row, ready for the XML batch. discounts_enum is
        /// added only when discounts exist, as identifiers joined by semicolons; for example, 3 and
        /// 7 give 3;7.
        /// </summary>
        private Dictionary<string, object> GetPositionAttribute(PositionAttribute attr)
        {
            var result = new Dictionary<string, object>();
            result.Add("position_id", attr.PositionId);
            result.Add("schedules_id", attr.ScheduleId);
	        result.Add("release_date", attr.ReleaseDate);
	        result.Add("placementMethod", Convert.ToInt32(attr.Placement));
	        result.Add("released", attr.Released);
            result.Add("is_bonus", attr.Bonus);
            result.Add("sort_position", attr.SortPosition);
            if (attr.DiscountsIdentifiers.Count > 0)
                result.Add("discounts_enum", String.Join(";", attr.DiscountsIdentifiers.ToArray()));
            result.Add("id", attr.Id);
            return result;
        }

        /// <summary>
        /// Pairs a spot reference with the column values written for it, so that rows returned by
        /// an insert batch can be matched back to the reference through GetHash.
        /// </summary>
        class BindItem
        {
            public ReferenceSet<Phonogram>.ReferenceItem spotItem;
            public Dictionary<string, object> parameters = new Dictionary<string, object>();

            public BindItem(ReferenceSet<Phonogram>.ReferenceItem spot, Dictionary<string, object> pars)
            {
                spotItem = spot;
                parameters = pars;
            }

            /// <summary>
            /// With no parameter names, every value in the dictionary is concatenated in
            /// enumeration order, with null written as "null". With names given, only those keys
            /// are used, and a null value among them is written as an empty string.
            /// </summary>
            public int GetHash(string[] param)
            {
                string s = string.Empty;
                if (param != null)
                {
                    foreach (var hashParam in param)
                    {
                        // A name absent from the dictionary throws KeyNotFoundException, so the
                        // names must be keys that every item sets.
                        s += parameters[hashParam] == null ? "" : parameters[hashParam].ToString();
                    }
                    return s.GetHashCode();
                }
                else
                {
                    foreach (var keyValue in parameters)
                    {
                        if (keyValue.Value == null)
                            s += "null";
                        else
                            s += keyValue.Value.ToString();
                    }
                    return s.GetHashCode();
                }
            }
        }

        /// <summary>
        /// A batch of items keyed by their hash. Lists built with names hash only those columns,
        /// and the parameterless constructor hashes every value. An item whose hash already exists
        /// is logged as a warning and dropped, so the first one is kept.
        /// </summary>
        class BindList
        {
            private string[] availableHashParams;
            private Dictionary<int, BindItem> bindItemsList = new Dictionary<int, BindItem>();

            public BindList() { }
            public BindList(string[] hashParams)
            {
                availableHashParams = hashParams;
            }

            public void AddItem(BindItem bindItem)
            {
                int hash = bindItem.GetHash(availableHashParams);
                if (bindItemsList.ContainsKey(hash))
                {
                    Solrovan.Sys.DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", "BindItem key already contains", EVT_LOG_TYPE.DL_WARN);
                    return;
                }
                else
                    bindItemsList.Add(hash, bindItem);
            }

            public void Clear()
            {
                bindItemsList.Clear();
            }

            /// <summary>
            /// Serialises the batch as a positions root element holding one position element per
            /// item, each with one child element per dictionary entry, named after its key. An
            /// empty batch gives an empty string.
            /// </summary>
            public string GetFormatXmlData()
            {
                if (bindItemsList.Count == 0)
                    return "";

                StringBuilder sb = new StringBuilder();

                sb.Append("<positions>");

                foreach (var binItem in bindItemsList)
                {
                    sb.Append("<position>");
                    
                    foreach (var kvp in binItem.Value.parameters)
                    {
                        string value = "";
                        // Booleans and placement methods become integers, so true gives 1. Dates
                        // use yyyy-MM-dd HH:mm:ss. A TimeSpan keeps only hours, minutes and
                        // seconds, so 1:05:09 gives 01:05:09, and null gives an empty element.
                        if (kvp.Value is bool || kvp.Value is TrailerPlacementMethod)
                            value = Convert.ToInt32(kvp.Value).ToString();
                        else if (kvp.Value is DateTime)
                            value = ((DateTime)kvp.Value).ToString("yyyy-MM-dd HH:mm:ss");
                        else if (kvp.Value is TimeSpan)
                        {
                            TimeSpan ts = (TimeSpan)kvp.Value;
                            value = String.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
                        }
                        else if (kvp.Value != null)
                            value = kvp.Value.ToString();

                        sb.AppendFormat("<{0}>{1}</{0}>", kvp.Key, value);
                    }
                    sb.Append("</position>");
                }

                sb.Append("</positions>");

                return sb.ToString();
            }

            public BindItem FindItem(int hash)
            {
                if (!bindItemsList.ContainsKey(hash))
                    return null;
                return bindItemsList[hash];
            }
        }

        /// <summary>
        /// Batch save of one plan's positions across several blocks. The first pass queues deletes
        /// for the plan's removed references, renumbers each block from 1, and queues saved
        /// references for update and unsaved ones for insert. Three XML batches run; then inserted
        /// rows are matched back to their references, and new ids replace the temporary ones in
        /// every block. Unless disabled, replacement attributes are saved the same way, and finally
        /// every block accepts its changes.
        /// </summary>
        public void SaveBlocks(Int32 mediaplanId, Set<GridBlock> blocks, bool update_replacement_pos = true)
        {
            // An empty set writes nothing and leaves the caches as they are.
            if (blocks.Count == 0)
                return;

            ClearCache(true);

            // The insert hash uses these nine columns in this order. The string rebuilt from the
            // returned rows below must join the same values in the same order and with the same
            // ToString forms, or the inserted rows are reported as not found. Two queued inserts
            // that are equal in all nine columns are reduced to one.
            BindList insertList = new BindList(new string[] { "date", "block_number", "plan_number","version","type", "position", "grid_block_id", "block_time", "clock_id" });
            BindList updateList = new BindList();

            BindList deleteLIst = new BindList();
            
            foreach (GridBlock block in blocks)
            {
                foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms.RemovedItems)
                {
                    if (phRef.Value.MediaPlan.Id == mediaplanId)
                    {
                        var param = new Dictionary<string, object>();
                        param["id"] = phRef.Id;
                        deleteLIst.AddItem(new BindItem(phRef, param));
                    }
                }

                int i = 1;

                foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms)
                {
                    phRef.Number = i++;
                    if (phRef.Value.MediaPlan.Id == mediaplanId)
                    {
                        var param = GetPositionParameters(block, phRef);

                        if (phRef.Id > 0)
                        {
                            param["id"] = phRef.Id;
                            updateList.AddItem(new BindItem(phRef, param));
                        }
                        else
                        {
                            insertList.AddItem(new BindItem(phRef, param));
                        }
                    }
                }
            }

            // Only the insert batch's result is read; it must hold the new id plus the nine hashed
            // columns.
            DataTable table = component.DataAccessor.BindArrayUpdate(DataAccess.MediaPlanDBAccessor.GetMpPositionsInsertQuery(), insertList.GetFormatXmlData().ToString());
            component.DataAccessor.BindArrayUpdate(DataAccess.MediaPlanDBAccessor.GetMpPositionsUpdateQuery(), updateList.GetFormatXmlData().ToString());
            component.DataAccessor.BindArrayUpdate(DataAccess.MediaPlanDBAccessor.GetMpPositionsDeleteQuery(), deleteLIst.GetFormatXmlData().ToString());

            try
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    int id = Convert.ToInt32(row["id"]);
                    DateTime date = Convert.ToDateTime(row["date"]);
                    short block_number = Convert.ToInt16(row["block_number"]);
                    short plan_number = Convert.ToInt16(row["plan_number"]);
                    int version = Convert.ToInt32(row["version"]);
                    int type = Convert.ToInt32(row["type"]);
                    int position = Convert.ToInt32(row["position"]);
                    // An empty grid_block_id comes back as NULL or as 0 (the XML value() of an empty
                    // element); both stand for the empty value that GetHash wrote.
                    string grid_block_id = row.IsNull("grid_block_id") || Convert.ToInt32(row["grid_block_id"]) == 0 ? "" : Convert.ToInt32(row["grid_block_id"]).ToString();
                    TimeSpan block_time = (TimeSpan)row["block_time"];
                    int clock_id = Convert.ToInt32(row["clock_id"]);

                    // Repeats the concatenation that GetHash performed on the queued values: date
                    // text, block number, plan number and so on, run together with no separator.
                    string find_hash = date.ToString() + block_number.ToString() + plan_number.ToString() + version.ToString() + type.ToString() + position.ToString() + grid_block_id.ToString() + block_time.ToString() + clock_id.ToString();
                    BindItem bindItem = insertList.FindItem(find_hash.GetHashCode());
                    if (bindItem == null)
                    {
                        component.SendAlert(String.Format(Properties.Resources.AlertSpotCantBeFound2, id));
                        continue;
                    }

                    int oldItemId = bindItem.spotItem.Id;
                    bindItem.spotItem.Id = id;

                    // Every block in the set that still holds the temporary id is rekeyed to the
                    // reference with its new id.
                    blocks.ForEach(gridBlock =>
                    {
                        if (gridBlock.Phonograms.Contains(oldItemId))
                        {
                            if (!gridBlock.Phonograms.Update(oldItemId, bindItem.spotItem))
                                component.SendAlert(String.Format(Properties.Resources.AlertCantUpdateSpot, id));
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                component.SendMessage((int)EVT_LOG_TYPE.DL_ERROR, ex.Message);
                // A failure while mapping ids stops the save here: attributes are not written, and
                // no block accepts its changes.
                return;
            }

            // Saving all phonogram replacement parameters

            if (update_replacement_pos)
            {
                BindList repInsertList = new BindList(new string[] { "position_id","schedules_id", "version"});
                BindList repUpdateLIst = new BindList();
                BindList repDeleteList = new BindList();

                foreach (GridBlock block in blocks)
                {
                    // Renumbering again from 1 gives each reference the same number it received in
                    // the first pass.
                    int i = 1;

                    foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms)
                    {
                        phRef.Number = i++;
                        if (phRef.Value.MediaPlan.Id == mediaplanId)
                        {
                            var param = GetPositionParameters(block, phRef);

                            if (phRef.Id > 0)
                            {
                                param["id"] = phRef.Id;
                                BuildUpdatePositionAttributeQuery(phRef, repInsertList, repUpdateLIst, repDeleteList);
                            }
                            else
                            {
                                // A reference still without an id, such as an insert dropped as a
                                // duplicate or not matched back, raises an alert instead.
                                component.SendAlert(String.Format(Properties.Resources.AlertSpotWasntModified, phRef.Value.Text, block.DateTime.ToString()));
                            }
                        }
                    }
                }

                table = component.DataAccessor.BindArrayUpdate(DataAccess.MediaPlanDBAccessor.GetMpPositionsReplacementInsertQuery(), repInsertList.GetFormatXmlData().ToString());
                component.DataAccessor.BindArrayUpdate(DataAccess.MediaPlanDBAccessor.GetMpPositionsReplacementUpdateQuery(), repUpdateLIst.GetFormatXmlData().ToString());
                component.DataAccessor.BindArrayUpdate(DataAccess.MediaPlanDBAccessor.GetMpPositionsReplacementDeleteQuery(), repDeleteList.GetFormatXmlData().ToString());

                try
                {

                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];
                        int id = Convert.ToInt32(row["id"]);
                        int position_id = Convert.ToInt32(row["position_id"]);
                        int schedules_id = Convert.ToInt32(row["schedules_id"]);
                        int versionParam = Convert.ToInt32(row["version"]);

                        // Rebuilt in the order position_id, schedules_id, version, which matches
                        // the hash names of repInsertList.
                        string find_hash = position_id.ToString() + schedules_id.ToString() + versionParam.ToString();
                        BindItem bindItem = repInsertList.FindItem(find_hash.GetHashCode());
                        if (bindItem == null)
                        {
                            component.SendAlert(String.Format(Properties.Resources.AlertSpotNotFound, id, position_id));
                            continue;
                        }
                        else
                        {
                            // The new replacement id is stored on the reference's attribute for
                            // that schedule; BuildUpdatePositionAttributeQuery sends attributes
                            // with an Id of 0 or more to the update batch.
                            var attr = bindItem.spotItem[schedules_id];
                            attr.Id = Convert.ToInt32(row["id"]);                        
                        }
                    }

                }
                catch (Exception ex)
                {
                    component.SendMessage((int)EVT_LOG_TYPE.DL_ERROR, ex.Message);
                }
            }

            foreach (GridBlock block in blocks)
            {
                block.AcceptChanges();
            }
        }

		/// <summary>
		/// The same row-by-row save as the plan-specific overload, but it covers every reference in
		/// the block, whatever its plan, and deletes every removed reference.
		/// </summary>
		public void SaveBlock(GridBlock block)
		{
			ClearCache(true);

			int n = 1;
			foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms.RemovedItems)
			{
				component.DataAccessor.ExecuteDeleteQuery("mp_positions", "id = " + phRef.Id);
			}

			foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms)
			{
				phRef.Number = n++;
				var param = GetPositionParameters(block, phRef);
				param["plan_number"] = phRef.Value.PlanNumber;
				if (phRef.Id < 0)
				{
					int oldItemId = phRef.Id;
					phRef.Id = component.DataAccessor.ExecuteInsertQuery("mp_positions", param);

					component.DataAccessor.UpdatePositionAttribute(phRef.Id, phRef);

					if (block.Phonograms.Contains(oldItemId) && !block.Phonograms.Update(oldItemId, phRef))
						component.SendAlert(String.Format(Properties.Resources.AlertCantUpdateSpot, phRef.Id));
				}
				else
				{
					component.DataAccessor.ExecuteUpdateQuery("mp_positions", "id = " + phRef.Id, param);
					component.DataAccessor.UpdatePositionAttribute(phRef.Id, phRef);
				}
			}
			block.AcceptChanges();
		}

		/// <summary>
		/// Resets the lookup caches, as saving does, before rejecting the block's pending changes.
		/// </summary>
		public void RestoreBlock(GridBlock block)
		{
			ClearCache(true);
			block.RejectChanges();
		}

		/// <summary>
		/// Builds the mp_positions column values for a reference in a block. The date is cut to the
		/// whole hour, so a block at 14:12:30 is stored as 14:00:00. position counts earlier blocks
		/// of the same type in the same hour: for blocks news, ad, ad in one hour, the second ad
		/// gets 1. GetMediaplanBlock reads these values back. As a side effect, a reference without
		/// a block id takes the block's id when the block is saved.
		/// </summary>
		private Dictionary<string, object> GetPositionParameters(GridBlock block, ReferenceSet<Phonogram>.ReferenceItem phRef)
		{
			var param = new Dictionary<string, object>();
			param["mediaplans_id"] = phRef.Value.MediaPlan.Id;
			param["users_id"] = phRef.Value.MediaPlan.UserCreator.Id;
			var date = block.DateTime;
			param["date"] = new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0);

            param["block_number"] = phRef.Number;
			param["plan_number"] = phRef.Value.PlanNumber;
            param["first"] = false;
			param["release_date"] = null;
			param["version"] = phRef.Version;
			param["type"] = (int)block.Type;
			// Takes a reference on the day's list through the indexer, which may build that list,
			// and disposes it at the end of the using block.
			using (GridBlockList mediaGridList = this[block.Date])
			{
				int pos = mediaGridList.IndexOf(block) - 1;
				int positionCounter = 0;
				for (; pos >= 0; pos--)
				{
					GridBlock b = mediaGridList[pos];
					// Walks back only while blocks share the hour; the first block of another hour
					// ends the count.
					if (b.DateTime.Hour != date.Hour)
						break;
					if (b.Type == block.Type)
						positionCounter++;
				}
				param["position"] = positionCounter;
			}
			param["placementMethod"] = 0;
			param["released"] = null;
            param["is_bonus"] = false;

			if (!phRef.BlockId.HasValue && block.Id > 0)
				phRef.BlockId = block.Id;

			// This is null for a temporary block whose reference had no block id, since such
			// blocks have negative ids.
			param["grid_block_id"] = phRef.BlockId;
			param["block_time"] = block.DayOffset;
			param["clock_id"] = block.Clock.Id;

			return param;
		}

        /// <summary>
        /// Queues the reference's per-schedule attributes. For a Local plan that has a schedule,
        /// attributes for other schedules are logged and skipped. For other plan types with a
        /// network, schedule ids other than -1 that are not among the plan's schedule items are
        /// skipped. Each kept attribute is stamped with its schedule and position id, queued for
        /// update when its Id is 0 or more and for insert otherwise, and also queued for delete by
        /// position and schedule.
        /// </summary>
        private void BuildUpdatePositionAttributeQuery(ReferenceSet<Phonogram>.ReferenceItem phRef, BindList bindInsertList, BindList bindUpdateList, BindList bindDeleteList)
        {
            foreach (int schedule in phRef.Parameters)
            {
                if (phRef.Value != null && phRef.Value.MediaPlan != null)
                {
                    if (phRef.Value.MediaPlan.PlanType == MediaPlanType.Local) //local
                    {
                        if (phRef.Value.MediaPlan.Schedule != null && phRef.Value.MediaPlan.Schedule.Id != schedule)
                        {
                            Solrovan.Sys.DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", String.Format("Mediaplan {0} contains other schedule (scheduleId:{1}) data", phRef.Value.MediaPlan.Name, schedule), EVT_LOG_TYPE.DL_WARN);
                            continue;
                        }
                    }
                    else//multilocal
                    {
                        if (schedule != -1)
                        {
                            if (phRef.Value.MediaPlan.Network != null)
                            {
                                if (!phRef.Value.MediaPlan.ScheduleItems.Exists(testSched => testSched.Id == schedule))
                                {
                                    Solrovan.Sys.DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", String.Format("Mediaplan {0} contains other schedule (scheduleId:{1}) data", phRef.Value.MediaPlan.Name, schedule), EVT_LOG_TYPE.DL_WARN);
                                    continue;
                                }
                            }
                        }
                    }


                }
                PositionAttribute attr = phRef[schedule];
                attr.ScheduleId = schedule;
                attr.PositionId = phRef.Id;
                Dictionary<string, object> param = GetPositionAttribute(attr);
                param["version"] = phRef.Version;

                if (attr.Id >= 0)
                {
                    bindUpdateList.AddItem(new BindItem(phRef, param));
                }
                else
                {
                    bindInsertList.AddItem(new BindItem(phRef, param));
                }

                var deleteParam = new Dictionary<string, object> { { "position_id", phRef.Id }, { "schedules_id", schedule } };
                // The delete batch hashes both values, so it keeps one entry per pair of position
                // and schedule.
                bindDeleteList.AddItem(new BindItem(phRef, deleteParam));
            }
        }

        /// <summary>
        /// Calls Eliminate on every reference of the plan in loaded, referenced day lists across
        /// the plan's date span; days that are not loaded or have no references are skipped.
        /// References are gathered first, because the collection cannot change while it is being
        /// enumerated.
        /// </summary>
        public void EliminateMediaPlanPhonograms(MediaPlan mp)
		{
			foreach (DateTime day in MediaPlannerUtils.EachDay(mp.BeginDate, mp.EndDate))
			{
				GridBlockList list;
				if (!blocks.TryGetValue(day, out list) || !(list.RefCount > 0))
					continue;

				foreach (GridBlock block in list)
				{
					LinkedList<ReferenceSet<Phonogram>.ReferenceItem> eliminatedPhrefs = new LinkedList<ReferenceSet<Phonogram>.ReferenceItem>();
					foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in block.Phonograms)
					{
						if (phRef.Value.MediaPlan.Id == mp.Id)
							eliminatedPhrefs.AddLast(phRef);
					}
					foreach (ReferenceSet<Phonogram>.ReferenceItem phRef in eliminatedPhrefs)
						block.Phonograms.Eliminate(phRef);
				}
			}
		}

		#endregion
	}

}
