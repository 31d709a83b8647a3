/*
 * Compares the spots planned in a network's media grid for a date range and schedule with the
 * plays recorded in the play history, shows one row per spot with planned, played, missing and
 * unplanned counts, and writes the per-position release state back on Apply. A check runs in this
 * order: selectReleasedBtn_Click logs the request and opens a Progress dialog; its update
 * callback, OnSelectReleased, builds CurrentGridView; SelectSpotsState then collects the plan and
 * the history and matches them. Matching runs per spot id: history items are first linked to
 * planned positions by release date, then claimed by position id, then by a ±TimeOffset time
 * window, and whatever stays unclaimed counts as unplanned. The detail dialog and the right-click
 * media-plan menu both work on the row data and on CurrentGridView from the last check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using MediaPlanner.ObjectModel;
using MediaPlanner.Utilities;

using MediaPlanner.Properties;


namespace MediaPlanner.Forms
{
    public partial class ReleasedForm : Form
    {
        /// <summary>
        /// One planned occurrence of a spot, read from a grid block; MarkAsReleased and ReleaseDate
        /// hold the release state stored on the position for its current schedule, and stay null
        /// when that lookup yields nothing.
        /// </summary>
        private class SpotScheduled
        {
            public int PositionId;
            public string SpotName;
            public DateTime BlockReleased;
            public int BlockLength;
            public DateTime PlanReleased;
            public GridBlockType BlockType;

            public bool? MarkAsReleased;
            public DateTime? ReleaseDate;
        }

        /// <summary>
        /// One occurrence line of a grid row, passed to ReleasedInfo for editing. A planned line
        /// has a ScheduleDate; a played-but-unplanned line has only a ReleasedDate; a line with
        /// neither is dropped when the dialog is accepted.
        /// </summary>
        public class DateReleased
        {
            private int? positionId;
            private DateTime? sheduledDate;
            private DateTime? releasedDate;
            private bool isRelease;
            private bool? markAsRelease;

            public DateReleased()
            {
            }

            public DateReleased(int? blockId, DateTime? scheduleDate, DateTime? releasedDate, bool isRelease, bool? markAsRelease)
            {
                this.positionId = blockId;
                this.sheduledDate = scheduleDate;
                this.releasedDate = releasedDate;
                this.isRelease = isRelease;
                this.markAsRelease = markAsRelease;
            }

            public int? PositionId
            {
                get { return this.positionId; }
                set { this.positionId = value; }
            }

            public DateTime? ScheduleDate
            {
                get { return this.sheduledDate; }
                set { this.sheduledDate = value; }
            }

            public DateTime? ReleasedDate
            {
                get { return this.releasedDate; }
                set { this.releasedDate = value; }
            }

            public bool IsRelease
            {
                get { return this.isRelease; }
                set { this.isRelease = value; }
            }

            public bool? MarkAsRelease
            {
                get { return this.markAsRelease; }
                set { this.markAsRelease = value; }
            }

            /// <summary>
            /// All fields are value types or nullable value types, so the copy shares no state with
            /// this instance and edits in the detail dialog leave the row untouched until they are
            /// accepted.
            /// </summary>
            public DateReleased CreateCopy()
            {
                return new DateReleased(this.positionId, this.sheduledDate, this.releasedDate, this.isRelease, this.markAsRelease);
            }
        }

        /// <summary>
        /// One grid row per spot id, bound to releasedGridView through the DataPropertyName of each
        /// column. The counts are recomputed after the detail dialog is accepted.
        /// </summary>
        private class SpotReleased : IComparable
        {
            private int id;
            private string name;
            private int scheduledCount;
            private int releasedCount;
            private int unReleasedCount;
            private int unScheduledCount;
            private int commonCount;
            private bool isRelease;
            private List<DateReleased> releasedDateList = new List<DateReleased>();

            /// <summary>
            /// Lets List.Sort order rows by spot name; the cast throws if obj is not a
            /// SpotReleased.
            /// </summary>
            public int CompareTo(object obj)
            {
                SpotReleased spot = (SpotReleased)obj;
                return this.name.CompareTo(spot.Name);
            }

            public int Id
            {
                get { return this.id; }
                set { this.id = value; }
            }

            public string Name
            {
                get { return this.name; }
                set { this.name = value; }
            }

            public int ScheduledCount
            {
                get { return this.scheduledCount; }
                set { this.scheduledCount = value; }
            }

            public int ReleasedCount
            {
                get { return this.releasedCount; }
                set { this.releasedCount = value; }
            }

            public int UnReleasedCount
            {
                get { return this.unReleasedCount; }
                set { this.unReleasedCount = value; }
            }

            public int UnScheduledCount
            {
                get { return this.unScheduledCount; }
                set { this.unScheduledCount = value; }
            }

            public int CommonCount
            {
                get { return this.commonCount; }
                set { this.commonCount = value; }
            }

            public bool IsRelease
            {
                get { return this.isRelease; }
                set { this.isRelease = value; }
            }

            public List<DateReleased> ReleasedDateList
            {
                get { return this.releasedDateList; }
                set { this.releasedDateList = value; }
            }
        }

        /// <summary>
        /// One play-history record of a spot. The used flag is set when a record is claimed, so
        /// each record is matched to at most one planned occurrence or counted once as unplanned.
        /// </summary>
        private class SpotHistory
        {
            public int? PositionId;
            public DateTime SpotReleased;
            public bool used;
        }

        /// <summary>
        /// Signature for marshalling the grid's DataSource assignment onto the thread that owns the
        /// grid.
        /// </summary>
        private delegate void OnReleasedGridViewCallback(DataGridView grid, List<SpotReleased> spotsList);


        /// <summary>
        /// Built in OnSelectReleased for the last check; GetReleaseSpotsPlan,
        /// GetReleasedSpotsHistory and OnCellMouseClick all read it, so they reflect the last
        /// network, schedule and range checked.
        /// </summary>
        private AdvertisingGridView CurrentGridView;
        private MediaPlannerControl component;

        private Progress progressDlg;

        private Button selectReleasedBtn;
        private Label endLabel;
        private Label beginLabel;
        private DateTimePicker endDateTimePicker;
        private DateTimePicker beginDateTimePicker;
        private GroupBox rangeBox;

        private Label releasedHistoryLabel;
        private DataGridView releasedGridView;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;

        private Label label3;
        private ComboBox NetworksList;
        private Button Apply;
        private Button Cancel;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem moreInfoMenuItem;
        private DataGridViewTextBoxColumn SpotId;
        private DataGridViewTextBoxColumn SpotName;
        private DataGridViewTextBoxColumn ScheduledCount;
        private DataGridViewTextBoxColumn Released;
        private DataGridViewTextBoxColumn ActualRelease;
        private DataGridViewTextBoxColumn UnScheduled;
        private DataGridViewTextBoxColumn Count;
        private DataGridViewCheckBoxColumn IsRelease;

        /// <summary>
        /// Matching tolerance in seconds, 3 × 60 = 180. It widens the history query at both ends
        /// and sets the window of the time-based match.
        /// </summary>
        private int TimeOffset = 3 * 60;

        private ToolStripMenuItem mediaplanMenuItem;
        private ComboBox SchedulesList;
        private Label label1;


        public ReleasedForm(MediaPlannerControl component)
        {
            this.InitializeComponent();

            this.component = component;

            this.NetworksList.ValueMember = "Id";
            this.NetworksList.DisplayMember = "Name";

            List<Network> networks = component.DataAccessor.GetNetworks();
            this.NetworksList.DataSource = networks;

            // The right side reads Apply.Enabled as set by the designer, so both buttons stay
            // disabled when no networks come back from the data accessor.
            this.selectReleasedBtn.Enabled = this.Apply.Enabled = this.Apply.Enabled && networks != null && networks.Count > 0;
        }

        private void selectReleasedBtn_Click(object sender, EventArgs e)
        {
            DateTime beginDate = this.beginDateTimePicker.Value.Date;
            // The end date is stretched to the last second of the chosen day: an end pick of 5
            // March gives 5 March 23:59:59. The check below then only returns when the begin day
            // is later than the end day.
            DateTime endDate = this.endDateTimePicker.Value.Date.AddDays(1).AddSeconds(-1);

            if (beginDate >= endDate)
                return;

            Network net = (Network)this.NetworksList.SelectedItem;
            if (net == null)
                return;

            Schedule sched = (Schedule)this.SchedulesList.SelectedItem;
            if (sched == null)
                return;
 
            StringBuilder sb = new StringBuilder();
            sb.Append("@ Release check @ ");
            sb.AppendFormat("Network={0}({1}), ", net.Id, net.Name);
            sb.AppendFormat("Schedule={0}({1}), ", sched.Id, sched.Name);
            sb.AppendFormat("From={0}, ", beginDate.ToShortDateString());
            sb.AppendFormat("To={0}", endDate.ToShortDateString());

            // Every check is logged before any data is read, even when it later finds nothing.
            this.component.WriteLog(sb.ToString(), Actions.ReleaseCheck);

            this.progressDlg = new Progress();
            this.progressDlg.ShowCancelButton = false;
            this.progressDlg.Culture = Thread.CurrentThread.CurrentCulture;
            this.progressDlg.CultureUI = Thread.CurrentThread.CurrentUICulture;

            this.progressDlg.Title = Resources.Str_DataProcessing;
            this.progressDlg.ProgressText = string.Format(Resources.Str_ProgressDone, "0", "X");
            this.progressDlg.ProgressLine.Minimum = 0;
            // The maximum starts at 0 because the number of spots is only known once
            // SelectSpotsState has built the plan; it is raised there.
            this.progressDlg.ProgressLine.Maximum = 0;
            this.progressDlg.ProgressLine.Step = 1;

            List<object> args = new List<object>();
            args.Add(net);
            args.Add(sched);
            args.Add(beginDate);
            args.Add(endDate);
            // The arguments go through UserObject in this order, and OnSelectReleased reads them
            // back by the same indices.
            this.progressDlg.UserObject = args;

            this.progressDlg.OnUpdateStep += new Progress.UpdateStep(this.OnSelectReleased);

            this.progressDlg.ShowDialog();
        }

        /// <summary>
        /// Runs as the Progress dialog's update callback. It may run off the UI thread, which is
        /// why grid binding goes through UpdateReleasedGridView and progress through the Safe*
        /// helpers.
        /// </summary>
        private void OnSelectReleased(object sender, object userObject)
        {
            List<object> args = (List<object>)userObject;

            Network net = (Network)args[0];
            Schedule sched = (Schedule)args[1];
            DateTime beginDate = (DateTime)args[2];
            DateTime endDate = (DateTime)args[3];

            int columnsCount = 1;

            MediaGrid mediaGrid = component.GetMediaGrid(net);

            // The schedule assigned here is the one GetReleasedSpotsHistory later queries history
            // with.
            mediaGrid.Schedule = sched;
            mediaGrid.ClearBlocks();

            this.CurrentGridView = new AdvertisingGridView(null, mediaGrid, beginDate, endDate, columnsCount);

            // CurrentGridView must be built before this call, since both the plan and the history
            // read from it.
            this.SelectSpotsState(net, sched, beginDate, endDate);
        }

        private void SelectSpotsState(Network net, Schedule sched, DateTime beginDate, DateTime endDate)
        {
            Dictionary<int, List<SpotScheduled>> spotsScheduled = this.GetReleaseSpotsPlan(net, sched);
            Progress.SafeUpdateMaximum(this.progressDlg, spotsScheduled.Count);
            Progress.SafeUpdateText(this.progressDlg, string.Format(Resources.Str_ProgressDone, 0, spotsScheduled.Count));

            // The history window is widened by TimeOffset at both ends, so a play up to 180
            // seconds outside the range can still match a spot planned near its edge.
            Dictionary<int, List<SpotHistory>> spotsHistory = this.GetReleasedSpotsHistory(beginDate.AddSeconds(-this.TimeOffset), endDate.AddSeconds(this.TimeOffset));

            List<SpotReleased> gridList = new List<SpotReleased>();

            int recordIndex = 0;

            foreach (KeyValuePair<int, List<SpotScheduled>> spoKeyPair in spotsScheduled)
            {
                int spotId = spoKeyPair.Key;
                List<SpotScheduled> spotsScheduledList =  spoKeyPair.Value;

                SpotReleased row = new SpotReleased();

                // With no history for the spot, only positions marked as released by hand count.
                // Example: 4 planned, 1 marked gives ReleasedCount 1, UnReleasedCount 4 − 1 = 3,
                // CommonCount 4 − 3 = 1, UnScheduledCount 0.
                if (!spotsHistory.ContainsKey(spotId))
                {
                    row.Id = spotId;
                    row.Name = spotsScheduledList[0].SpotName;

                    row.ScheduledCount = spotsScheduledList.Count;
                    row.UnReleasedCount = spotsScheduledList.Count;

                    foreach (SpotScheduled spot in spotsScheduledList)
                    {
                        bool isRelease = spot.MarkAsReleased != null && spot.MarkAsReleased.Value;
                        if(isRelease)
                            row.ReleasedCount++;

                        row.ReleasedDateList.Add(new DateReleased(spot.PositionId, spot.PlanReleased, isRelease ? spot.ReleaseDate : null, isRelease, spot.MarkAsReleased));
                    }
                    row.UnReleasedCount -= row.ReleasedCount;
                    row.CommonCount = row.ScheduledCount - row.UnReleasedCount;
                }
                else
                {
                    row.Id = spotId;
                    row.Name = spotsScheduledList[0].SpotName;

                    List<SpotHistory> spotHistory = spotsHistory[spotId];
                    int scheduledCount = spotsScheduledList.Count;

                    row.ScheduledCount = scheduledCount;

                    // This must come before the matching loop: it rewrites the position ids of
                    // history items whose play time equals a planned release date, so the
                    // position-id lookup below can claim them.
                    this.ChangeHistoryItem(spotHistory, spotsScheduledList);

                    foreach (SpotScheduled schedule in spotsScheduledList)
                    {
                        // Position-id match is tried first; only when it finds nothing does the
                        // ±TimeOffset window around the planned time decide. Both lookups mark the
                        // returned item as used, so order of planned items decides which one
                        // claims a shared record.
                        SpotHistory historyItem = this.GetSpotHistory(spotHistory, schedule.PositionId);
                        if (historyItem == null)
                            historyItem = this.GetSpotHistory(spotHistory, schedule.PlanReleased);

                        bool isRelease = schedule.MarkAsReleased != null && schedule.MarkAsReleased.Value;

                        if (historyItem != null)
                        {
                            row.ReleasedCount++;
                            // A matched occurrence counts as released; its date is the hand-set
                            // release date when the position is marked, otherwise the recorded
                            // play time.
                            row.ReleasedDateList.Add(new DateReleased(schedule.PositionId, schedule.PlanReleased,  
                                isRelease ? schedule.ReleaseDate : historyItem.SpotReleased, true, schedule.MarkAsReleased));
                        }
                        else
                            row.ReleasedDateList.Add(new DateReleased(schedule.PositionId, schedule.PlanReleased, 
                                isRelease ? schedule.ReleaseDate : null, isRelease, schedule.MarkAsReleased));
                    }
                    row.UnReleasedCount = row.ScheduledCount - row.ReleasedCount;

                    // Whatever history was not claimed becomes unplanned plays. Example: 3
                    // planned, 2 matched, 1 leftover record gives Released 2, UnReleased 1,
                    // UnScheduled 1, Common 3.
                    List<SpotHistory> uncheckedHistoryItems = this.GetUnhandledSpotHistory(spotHistory);
                    row.UnScheduledCount = uncheckedHistoryItems.Count;
                    row.CommonCount = row.ReleasedCount + row.UnScheduledCount;

                    foreach (SpotHistory spot in uncheckedHistoryItems)
                        row.ReleasedDateList.Add(new DateReleased(spot.PositionId, null, spot.SpotReleased, false, false));
                }
                // A row is fully released only when every planned occurrence is released and no
                // unplanned play exists; Apply_Click and the row colouring read these counts.
                row.IsRelease = row.ScheduledCount == row.ReleasedCount && row.UnScheduledCount == 0;
                gridList.Add(row);

                Progress.SafeUpdateStep(this.progressDlg, ++recordIndex);
                Progress.SafeUpdateText(this.progressDlg, string.Format(Resources.Str_ProgressDone, recordIndex, spotsScheduled.Count));
            }

            // Sorts by spot name through SpotReleased.CompareTo.
            gridList.Sort();
            this.UpdateReleasedGridView(gridList);
        }

        /// <summary>
        /// Marshals the binding onto the grid's thread with a blocking Invoke when called from
        /// another thread, otherwise binds directly.
        /// </summary>
        private void UpdateReleasedGridView(List<SpotReleased> spotsList)
        {

            if (this.releasedGridView.InvokeRequired)
            {
                OnReleasedGridViewCallback d = new OnReleasedGridViewCallback(this.OnUpdateReleasedGridView);
                this.releasedGridView.Invoke(d, new object[] { this.releasedGridView, spotsList });
            }
            else
            {
                this.OnUpdateReleasedGridView(this.releasedGridView, spotsList);
            }
        }

        private void OnUpdateReleasedGridView(DataGridView grid, List<SpotReleased> spotsList)
        {
            grid.DataSource = spotsList;
        }


        /// <summary>
        /// Links history to planned positions by exact time: a record whose play time equals a
        /// planned occurrence's ReleaseDate takes that occurrence's position id. Occurrences with
        /// no ReleaseDate never match, and if several match, the last one in the list wins.
        /// </summary>
        private void ChangeHistoryItem(List<SpotHistory> historyItems, List<SpotScheduled> scheduledItems)
        {
            foreach (SpotHistory historyItem in historyItems)
            {
                if (historyItem == null)
                    continue;

                foreach (SpotScheduled schedule in scheduledItems)
                {
                    if (schedule == null)
                        continue;

                    if (schedule.ReleaseDate == historyItem.SpotReleased)
                        historyItem.PositionId = schedule.PositionId;
                }
            }
        }

        /// <summary>
        /// Returns the first unclaimed record with this position id and marks it used; records with
        /// a null position id never match.
        /// </summary>
        private SpotHistory GetSpotHistory(List<SpotHistory> historyList, int positionId)
        {
            foreach (SpotHistory history in historyList)
            {
                if (!history.used && history.PositionId == positionId && history.PositionId != null)
                {
                    history.used = true;
                   
                    return history;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first unclaimed record played within ±TimeOffset of the planned time and
        /// marks it used. Example: planned 10:00:00 accepts plays from 09:57:00 to 10:03:00
        /// inclusive.
        /// </summary>
        private SpotHistory GetSpotHistory(List<SpotHistory> historyList, DateTime spotPlanReleased)
        {
            foreach (SpotHistory history in historyList)
            {
                if (!history.used && spotPlanReleased.AddSeconds(-this.TimeOffset) <= history.SpotReleased && history.SpotReleased <= spotPlanReleased.AddSeconds(this.TimeOffset))
                {
                    history.used = true;
                    return history;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every record not yet claimed and marks it used, so calling it twice on the same
        /// list returns nothing the second time.
        /// </summary>
        private List<SpotHistory> GetUnhandledSpotHistory(List<SpotHistory> historyList)
        {
            List<SpotHistory> unusedHistoryItems = new List<SpotHistory>();

            foreach (SpotHistory history in historyList)
            {
                if (!history.used)
                {
                    history.used = true;
                    unusedHistoryItems.Add(history);
                }
            }

            return unusedHistoryItems;
        }

        /// <summary>
        /// Walks every block of CurrentGridView and groups the planned occurrences by spot id.
        /// Phonograms are skipped when null, not version 1, without a spot id, or, when a schedule
        /// with an Id other than -1 is given, whose media plan does not list that schedule.
        /// </summary>
        private Dictionary<int, List<SpotScheduled>> GetReleaseSpotsPlan(Network net, Schedule curSchedule)
        {
            Dictionary<int, List<SpotScheduled>> retDict = new Dictionary<int, List<SpotScheduled>>();

            for (int curColumn = 0; curColumn != this.CurrentGridView.ColumnsCount; curColumn++)
            {
                for (int curRow = 0; curRow != this.CurrentGridView.RowsCount; curRow++)
                {
                    GridBlock block = this.CurrentGridView.GetBlock(curColumn, curRow);

                    if (block == null)
                        continue;

                    // Running offset in seconds from the block start; an occurrence's planned time
                    // is the block time plus the durations of earlier phonograms in the block.
                    // Only phonograms that pass every filter advance it.
                    int curPos = 0;
                    for (int i = 0; i != block.Phonograms.Count; i++)
                    {
                        var phRef = block.Phonograms[i];
                        if (phRef == null || phRef.Version !=1)
                            continue;

                        if (!phRef.Value.DDB_ID.HasValue)
                            continue;

                        if (curSchedule != null && curSchedule.Id != -1)
                        {
                            bool isContain = phRef.Value.MediaPlan.ScheduleItems.Exists(delegate(Schedule sched) { return sched.Id == curSchedule.Id; });
                            if (!isContain)
                                continue;
                        }

                        int spotId = phRef.Value.DDB_ID.Value;

                        SpotScheduled spot = new SpotScheduled();

                        spot.PositionId = phRef.Id;
                        spot.SpotName = phRef.Value.Text;

                        spot.PlanReleased = block.DateTime.AddSeconds(curPos);
                        spot.BlockReleased = block.DateTime;
                        spot.BlockLength = block.Duration;
                        spot.BlockType = block.Type;

                        try
                        {
                            // The release state is read from the position attribute of the
                            // phonogram's current schedule. If anything here throws, the exception
                            // is swallowed and the fields keep whatever was set before the throw.
                            PositionAttribute attr = phRef[phRef.Value.CurrentSchedule.Id];
                                
                            if(attr.Released != null)
                                spot.MarkAsReleased = attr.Released.Value;

                            if(spot.MarkAsReleased != null)
                                if(spot.MarkAsReleased.Value == true )
                                    spot.ReleaseDate = attr.ReleaseDate.Value;
                            
                        }
                        catch { }

                        if(retDict.ContainsKey(spotId))
                        {
                            retDict[spotId].Add(spot);
                        }
                        else
                        {
                            List<SpotScheduled> spotList = new List<SpotScheduled>();
                            spotList.Add(spot);

                            retDict.Add(spotId, spotList);
                        }


                        curPos += phRef.Value.Duration;
                    }
                }
            }

            return retDict;
        }

        /// <summary>
        /// Loads play-history rows for the grid's schedule between begin and end inclusive,
        /// skipping rows without ph_id, and groups them by ph_id. A null mp_pos_id becomes a null
        /// PositionId, which only the time-window match can claim.
        /// </summary>
        private Dictionary<int, List<SpotHistory>> GetReleasedSpotsHistory(DateTime begin, DateTime end)
        {
            Dictionary<int, List<SpotHistory>> historyDict = new Dictionary<int, List<SpotHistory>>();

            string sqlQuery = "select ph_id, mp_pos_id, PlayTime from " +
                            "PH_PLAY_HISTORY where sch_id = @ScheduleId and PlayTime >= @BegDate and  PlayTime <= @EndDate and ph_id IS NOT NULL";


            Dictionary<string, object> sqlParams = new Dictionary<string, object>();
            sqlParams["ScheduleId"] = this.CurrentGridView.MediaGrid.Schedule.Id;
            sqlParams["BegDate"] = begin;
            sqlParams["EndDate"] = end;

            DataTable dataTable = component.DataAccessor.Select(sqlQuery, sqlParams);
            foreach (DataRow row in dataTable.Rows)
            {
                int spotId = (int)row["ph_id"];

                SpotHistory historyItem = new SpotHistory();
                historyItem.SpotReleased = (DateTime)row["PlayTime"];
                historyItem.PositionId = row.IsNull("mp_pos_id") ? (int?)null : (int?)row["mp_pos_id"];

                if (historyDict.ContainsKey(spotId))
                {
                    historyDict[spotId].Add(historyItem);
                }
                else
                {
                    List<SpotHistory> spotList = new List<SpotHistory>();
                    spotList.Add(historyItem);

                    historyDict.Add(spotId, spotList);
                }
            }

            return historyDict;
        }

        /// <summary>
        /// Colours a whole row from its counts. The zero-released check runs second, so it
        /// overrides the first colour: 3 planned with 1 released gets the first colour, 0 released
        /// gets the second even with unplanned plays. Fully released rows without unplanned plays
        /// keep the default.
        /// </summary>
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Negative row indexes are header cells and carry no bound item.
            if (e.RowIndex < 0)
                return;

            DataGridView dataGrid = (DataGridView)sender;

            SpotReleased spot = (SpotReleased)dataGrid.Rows[e.RowIndex].DataBoundItem;
            if (spot == null)
                return;

            if ((spot.ScheduledCount > spot.ReleasedCount && spot.ReleasedCount > 0) || spot.UnScheduledCount > 0)
                e.CellStyle.BackColor = Color.FromArgb(253, 222, 115);
           
            if (spot.ReleasedCount == 0)
                e.CellStyle.BackColor = Color.FromArgb(254, 140, 86);
        }

        /// <summary>
        /// Writes the release state of each occurrence to mp_position_replacement for the selected
        /// schedule, then ends the dialog with OK.
        /// </summary>
        private void Apply_Click(object sender, EventArgs e)
        {
            Schedule sched = (Schedule)this.SchedulesList.SelectedItem;
            if (sched == null)
                return;

            foreach (DataGridViewRow viewRow in this.releasedGridView.Rows)
            {
                if (viewRow == null)
                    continue;

                SpotReleased spot = (SpotReleased)viewRow.DataBoundItem;
                if (spot == null)
                    continue;

                foreach (DateReleased sText in spot.ReleasedDateList)
                {
                    if (sText == null)
                        continue;

                    // Occurrences already marked as released by hand are left as stored.
                    if(sText.MarkAsRelease != null && sText.MarkAsRelease == true)
                        continue;
                   
                    Dictionary<string, object> sqlParams = new Dictionary<string, object>();
                    // Examples: a date with IsRelease true writes that date and released true; a
                    // date with IsRelease false writes a null date and released false; no date
                    // leaves release_date out of the update and writes released false.
                    if (sText.ReleasedDate != null)
                        sqlParams["release_date"] = sText.IsRelease ? sText.ReleasedDate : null;
                    sqlParams["released"] = (sText.ReleasedDate != null && sText.IsRelease) ? true : false;


                    // Between them, the two conditions issue the update for each occurrence that
                    // has a position id, whatever the row's IsRelease value; unplanned plays
                    // without a position id are never written.
                    if(spot.IsRelease == true && sText.PositionId != null)
                        this.component.DataAccessor.ExecuteUpdateQuery("mp_position_replacement",
                            string.Format("position_id={0} and schedules_id={1}", sText.PositionId, sched.Id), sqlParams);

                    if (spot.IsRelease == false)
                        if (sText.PositionId != null)
                            this.component.DataAccessor.ExecuteUpdateQuery("mp_position_replacement",
                            string.Format("position_id={0} and schedules_id={1}", sText.PositionId, sched.Id), sqlParams);
                }
            }

            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Predicate for OnShowMoreInfo: lines with neither date are removed when the detail dialog
        /// is accepted.
        /// </summary>
        private static bool IsAllDateEmpty(DateReleased item)
        {
            return item.ScheduleDate == null && item.ReleasedDate == null;
        }

        /// <summary>
        /// Predicate for OnShowMoreInfo: an occurrence counts as released only with a date and
        /// IsRelease set.
        /// </summary>
        private static bool IsSpotRelease(DateReleased item)
        {
            return item.ReleasedDate != null && item.IsRelease == true;
        }

        /// <summary>
        /// Predicate for OnShowMoreInfo: a line with a play date but no planned date counts as
        /// unplanned.
        /// </summary>
        private static bool IsSpotUnScheduled(DateReleased item)
        {
            return item.ScheduleDate == null && item.ReleasedDate != null;
        }

        /// <summary>
        /// Opens the detail dialog on copies of the selected row's lines; on any result other than
        /// Cancel, the copies replace the row's list and the counts are rebuilt from them.
        /// </summary>
        private void OnShowMoreInfo(Object sender, EventArgs e)
        {
            if (this.releasedGridView.SelectedRows.Count == 0)
                return;


            SpotReleased spot = (SpotReleased)this.releasedGridView.SelectedRows[0].DataBoundItem;
            if (spot == null)
                return;

            List<DateReleased> copyDRList = new List<DateReleased>();

            foreach (DateReleased sText in spot.ReleasedDateList)
            {
                copyDRList.Add(sText.CreateCopy());
            }

            ReleasedInfo infoForm = new ReleasedInfo(spot.Name, copyDRList);

            if (infoForm.ShowDialog() == DialogResult.Cancel)
                return;

            {
                copyDRList.RemoveAll(IsAllDateEmpty);
                spot.ReleasedDateList = copyDRList;

                spot.ReleasedCount = spot.ReleasedDateList.FindAll(IsSpotRelease).Count;
                // Unlike SelectSpotsState, these counts come only from the edited lines, so
                // ScheduledCount stays as first computed while the other counts follow the edits.
                spot.UnReleasedCount = spot.ScheduledCount - spot.ReleasedCount;
                spot.UnScheduledCount = spot.ReleasedDateList.FindAll(IsSpotUnScheduled).Count;
                spot.CommonCount = spot.ReleasedCount + spot.UnScheduledCount;
                spot.IsRelease = spot.ScheduledCount == spot.ReleasedCount && spot.UnScheduledCount == 0;

                // Repaints the grid so OnCellFormatting recolours the row from the new counts.
                this.releasedGridView.Invalidate();
            }
        }

        

        /// <summary>
        /// On right-click of a data row, rebuilds the media-plan submenu for that row's spot and
        /// shows the context menu at the cursor.
        /// </summary>
        private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            if (e.RowIndex < 0)
                return;

            // Cell 0 is the SpotId column, bound to SpotReleased.Id.
            int spotId = (int)this.releasedGridView.Rows[e.RowIndex].Cells[0].Value;

            List<MediaPlan> plansList = new List<MediaPlan>();

            // Scans CurrentGridView with the same phonogram filters as GetReleaseSpotsPlan, minus
            // the schedule filter, and keeps each media plan of this spot once, compared by Id.
            for (int curColumn = 0; curColumn != this.CurrentGridView.ColumnsCount; curColumn++)
            {
                for (int curRow = 0; curRow != this.CurrentGridView.RowsCount; curRow++)
                {
                    GridBlock block = this.CurrentGridView.GetBlock(curColumn, curRow);

                    if (block == null)
                        continue;

                    for (int i = 0; i != block.Phonograms.Count; i++)
                    {
                        var phRef = block.Phonograms[i];

                        if (phRef == null || phRef.Version != 1)
                            continue;

                        if(!phRef.Value.DDB_ID.HasValue)
                            continue;

                        int spot = phRef.Value.DDB_ID.Value;
                        if (spotId == spot)
                        {
                            if (!plansList.Exists(delegate(MediaPlan mp) { return mp.Id == phRef.Value.MediaPlan.Id; }))
                                plansList.Add(phRef.Value.MediaPlan);
                        }
                    }
                }
            }

            this.mediaplanMenuItem.DropDownItems.Clear();
            // With no plans found the submenu is disabled but the context menu still opens, so the
            // more-info item stays available.
            this.mediaplanMenuItem.Enabled = (plansList.Count == 0) ? false : true;

            foreach (MediaPlan plan in plansList)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(plan.Name);
                item.Name = plan.Name;
                // The plan travels in Tag so Mediaplan_ItemClick can open it without searching
                // again.
                item.Tag = plan;

                item.Click += new EventHandler(this.Mediaplan_ItemClick);
                this.mediaplanMenuItem.DropDownItems.Add(item);
            }

            this.contextMenu.Show(Control.MousePosition);
        }

        private void Mediaplan_ItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem itemButton = (ToolStripMenuItem)sender;

            MediaPlan plan = (MediaPlan)itemButton.Tag;
            if (plan == null)
                return;

            this.component.OpenMediaPlan(plan);
        }

        /// <summary>
        /// Reloads the schedule list for the selected network and enables both buttons only when
        /// that network has at least one schedule.
        /// </summary>
        private void OnNetworkChanged(object sender, EventArgs e)
        {
            List<Schedule> schedules = new List<Schedule>();
            foreach (Schedule sched in this.component.DataAccessor.GetSchedulesByNetwork((Network)this.NetworksList.SelectedItem))
            {
                schedules.Add(sched);
            }

            this.SchedulesList.ValueMember = "Id";
            this.SchedulesList.DisplayMember = "Name";
            this.SchedulesList.DataSource = schedules;

            this.selectReleasedBtn.Enabled = this.Apply.Enabled = schedules != null && schedules.Count > 0;
        }
    }
}
