/*
 * Displays a media plan as a WinForms grid, with plan rows down the side and one column per day of
 * the plan. Three header rows sit on top, two header columns on the left, count and price columns
 * on the right, and a total row at the bottom. Three coordinate systems meet here: outer cells of
 * the base grid, inner data coordinates shifted by three rows and two columns, and plan indices
 * reached through RowMapping and ColumnMapping, which keep only visible rows and days.
 * PlanningGrid exposes inner coordinates through ActiveCell and its Selection wrapper, while the
 * nested PlanningGridCellSource answers the base grid's per-cell queries in outer coordinates and
 * forwards edits and drag-and-drop to the plan. Plan change events drop the cached mappings and
 * redraw every cell, after which the active cell is found again by the plan's cell ID.
 */
namespace storm.controls.planningGrid
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Collections;
    using System.Drawing;
    using Wintellect.PowerCollections;

    public class PlanningGrid : BaseGrid
    {
        /// <summary>
        /// Keys for the component's Events list. Because they are static, each event uses one key
        /// object across every grid instance, while the handlers themselves are stored per instance
        /// in Events.
        /// </summary>
        private static readonly object showingContextMenuEvent = new object();
        private static readonly object showingSpotContextMenuEvent = new object();

        public event EventHandler ShowingContextMenu
        {
            add
            {
                Events.AddHandler(showingContextMenuEvent, value);
            }
            remove
            {
                Events.RemoveHandler(showingContextMenuEvent, value);
            }
        }

        public event EventHandler ShowingSpotContextMenu
        {
            add
            {
                Events.AddHandler(showingSpotContextMenuEvent, value);
            }
            remove
            {
                Events.RemoveHandler(showingSpotContextMenuEvent, value);
            }
        }

        /// <summary>
        /// ShowContextMenu raises this after setting the menu's Enabled state and before showing
        /// it, so handlers can adjust items for the current cell.
        /// </summary>
        protected virtual void OnShowingContextMenu(EventArgs e)
        {
            EventHandler eh = Events[showingContextMenuEvent] as EventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// ShowSpotContextMenu raises this before it positions the spot menu, so handlers can fill
        /// spotsListMenu first.
        /// </summary>
        protected virtual void OnShowingSpotContextMenu(EventArgs e)
        {
            EventHandler eh = Events[showingSpotContextMenuEvent] as EventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }



        internal FontCache fonts = new FontCache(32);
        internal BrushCache brushes = new BrushCache(64);
        /// <summary>
        /// Replace only through the MediaPlan setter, which moves the change handlers and drops the
        /// cached mappings.
        /// </summary>
        private IMediaPlanSource mediaPlan;
        private PlanningGridCellSource cellSource;
        /// <summary>
        /// Trailer passed to AddTrailer by AddAtSelection and pushed into MediaBlockCell by the
        /// TrailerIndex setter.
        /// </summary>
        private int trailerIndex;
        /// <summary>
        /// Lazily built lists of visible plan indices in ascending order; null means the list is
        /// rebuilt on its next read.
        /// </summary>
        private List<int> rowMapping;
        private List<int> columnMapping;
        /// <summary>
        /// ID the plan gives the active cell, kept so RefreshData can find the same cell after rows
        /// or days shift; null when there is no active cell or no plan.
        /// </summary>
        private object cellId;
        /// <summary>
        /// Menu shown by ShowContextMenu. While ReadOnly is set it is swapped for an empty menu,
        /// and the real one is parked in menu.
        /// </summary>
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem addLabel;
        private ToolStripMenuItem removeLabel;
        private PlanningGridSelection selection;
        
        public PlanningGrid()
            : base()
        {
            // All five trailer style keys are registered here because SettingsMap refuses new keys
            // later; each starts as a transparent style.
            settings = new SettingsMap(this, new PlanningGridStyleSettings[] {

                PlanningGridStyleSettings.UnknownTrailer,
                PlanningGridStyleSettings.NotReleasedTrailer,
                PlanningGridStyleSettings.ReleasedTrailer,
                PlanningGridStyleSettings.BonusTrailer,
                PlanningGridStyleSettings.MediaPlanTrailerInTimeState,
            });
            // cellSource must exist before the ReadOnly toggle below, because that setter calls
            // cellSource.SetViewOnly.
            cellSource = new PlanningGridCellSource(this);
            Init(cellSource);

            contextMenu = new ContextMenuStrip();
            addLabel = new ToolStripMenuItem(Resources.Str_Context_AddPhonogram);
            removeLabel = new ToolStripMenuItem(Resources.Str_Context_RemoveAllPhonograms);
            contextMenu.Items.Add(addLabel);
            contextMenu.Items.Add(removeLabel);

            addLabel.Click += new EventHandler(addLabel_Click);
            removeLabel.Click += new EventHandler(removeLabel_Click);
            // Wraps base.Selection so the public Selection property reports and accepts inner
            // coordinates.
            selection = new PlanningGridSelection(this, base.Selection);
            // readonlyFlag starts false, so setting false alone would return early; going through
            // true first runs both branches. Net effect: contextMenu holds the real menu again,
            // spotsListMenu is a new empty ContextMenuStrip instead of null (spotsMenu was null,
            // so it is not restored), and MediaBlockCell ends with ViewOnly false.
            ReadOnly = true;
            ReadOnly = false;
            // Binds PlanningGridClickActions.AddTrailer to two left-button clicks: one with no
            // modifier keys and the first MouseClickInfo flag true, the other with Alt held and
            // that flag false.
            AddClickActionBindings(
                new ClickActionBinding(PlanningGridClickActions.AddTrailer,
                                       new MouseClickInfo(true, MouseButtons.Left, Keys.None)),
                new ClickActionBinding(PlanningGridClickActions.AddTrailer,
                                       new MouseClickInfo(false, MouseButtons.Left, Keys.Alt))
                );
                                      
            // These overwrite four of the initial transparent styles, so UnknownTrailer keeps the
            // plain transparent one. Each assignment goes through SettingsMap's indexer and
            // invalidates the control when the style differs.
            settings[PlanningGridStyleSettings.ReleasedTrailer] = new PlanningGridTrailerStyle(Color.Transparent, true);
            settings[PlanningGridStyleSettings.NotReleasedTrailer] = new PlanningGridTrailerStyle(Color.Red);
            settings[PlanningGridStyleSettings.BonusTrailer] = new PlanningGridTrailerStyle(Color.Transparent, true);
            settings[PlanningGridStyleSettings.MediaPlanTrailerInTimeState] = new PlanningGridTrailerStyle(Color.Blue, true);

            // Resolves to the private two-argument overload, which feeds header highlighting; the
            // protected override keeps cellId in step.
            ActiveCellChanged += OnActiveCellChanged;
        }

        /// <summary>
        /// Collects the inner row and column of every selected cell, duplicates included, and hands
        /// them to the cell source, which marks matching day and row headers as selected. With
        /// nothing selected, the active cell alone is used.
        /// </summary>
        private void OnActiveCellChanged(object sender, EventArgs event_args)
        {
            List<int> selected_columns = Selection.Cells.Select(x => x.Column).ToList();
            List<int> selected_rows = Selection.Cells.Select(x => x.Row).ToList();
            if (selected_columns.Count == 0 && selected_rows.Count == 0)
            {
                selected_columns.Add(ActiveCell.Column);
                selected_rows.Add(ActiveCell.Row);
            }
            cellSource.SetSelectedCells(selected_columns, selected_rows);
        }

        SettingsMap settings;
        /// <summary>
        /// Values can be replaced through the indexer, but the keys stay fixed to the five
        /// registered in the constructor.
        /// </summary>
        public IDictionary<PlanningGridStyleSettings, PlanningGridTrailerStyle> TrailerStyles
        {
            get
            {
                return settings;
            }
        }

        /// <summary>
        /// Dictionary over a fixed key set given at construction. Add, Remove by key and Clear
        /// throw InvalidOperationException. The indexer setter reads the existing value first, so
        /// assigning an unregistered key throws KeyNotFoundException instead of adding it. Storing
        /// a different value makes the owning grid repaint.
        /// </summary>
        class SettingsMap : IDictionary<PlanningGridStyleSettings, PlanningGridTrailerStyle>
        {
            readonly PlanningGrid owner;
            readonly Dictionary<PlanningGridStyleSettings, PlanningGridTrailerStyle> map = new Dictionary<PlanningGridStyleSettings, PlanningGridTrailerStyle>();
            public SettingsMap(PlanningGrid owner, IEnumerable<PlanningGridStyleSettings> settings)
            {
                this.owner = owner;
                // One shared style instance is the initial value for every key.
                var trans = new PlanningGridTrailerStyle(Color.Transparent);
                foreach (var setting in settings)
                {
                    map.Add(setting, trans);
                }
            }

            #region IDictionary<PlanningGridStyleSettings,PlanningGridTrailerStyle> Members

            public void Add(PlanningGridStyleSettings key, PlanningGridTrailerStyle value)
            {
                throw new InvalidOperationException("Cannot add new keys to this dictionary");
            }

            public bool ContainsKey(PlanningGridStyleSettings key)
            {
                return map.ContainsKey(key);
            }

            public ICollection<PlanningGridStyleSettings> Keys
            {
                get { return map.Keys; }
            }

            public bool Remove(PlanningGridStyleSettings key)
            {
                throw new InvalidOperationException("Cannot remove keys from this dictionary");
            }

            public bool TryGetValue(PlanningGridStyleSettings key, out PlanningGridTrailerStyle value)
            {
                return map.TryGetValue(key, out value);
            }

            public ICollection<PlanningGridTrailerStyle> Values
            {
                get { return map.Values; }
            }

            public PlanningGridTrailerStyle this[PlanningGridStyleSettings key]
            {
                get
                {
                    return map[key];
                }
                set
                {
                    // Skips the repaint when the new style equals the stored one by ==. The read
                    // of map[key] is also what throws for a key that was never registered.
                    if (map[key] == value)
                    {
                        return;
                    }
                    map[key] = value;
                    owner.RefreshStyles();
                }
            }

            #endregion

            #region ICollection<KeyValuePair<PlanningGridStyleSettings,PlanningGridTrailerStyle>> Members

            public void Add(KeyValuePair<PlanningGridStyleSettings, PlanningGridTrailerStyle> item)
            {
                throw new InvalidOperationException("Cannot add new keys to this dictionary");
            }

            public void Clear()
            {
                throw new InvalidOperationException("Cannot clear this dictionary");
            }

            public bool Contains(KeyValuePair<PlanningGridStyleSettings, PlanningGridTrailerStyle> item)
            {
                return ((ICollection<KeyValuePair<PlanningGridStyleSettings, PlanningGridTrailerStyle>>)map).Contains(item);
            }

            public void CopyTo(KeyValuePair<PlanningGridStyleSettings, PlanningGridTrailerStyle>[] array, int arrayIndex)
            {
                ((ICollection<KeyValuePair<PlanningGridStyleSettings, PlanningGridTrailerStyle>>)map).CopyTo(array, arrayIndex);
            }

            public int Count
            {
                get { return map.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public bool Remove(KeyValuePair<PlanningGridStyleSettings, PlanningGridTrailerStyle> item)
            {
                return ((ICollection<KeyValuePair<PlanningGridStyleSettings, PlanningGridTrailerStyle>>)map).Remove(item);
            }

            #endregion

            #region IEnumerable<KeyValuePair<PlanningGridStyleSettings,PlanningGridTrailerStyle>> Members

            public IEnumerator<KeyValuePair<PlanningGridStyleSettings, PlanningGridTrailerStyle>> GetEnumerator()
            {
                return ((IEnumerable<KeyValuePair<PlanningGridStyleSettings, PlanningGridTrailerStyle>>)map).GetEnumerator();
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion
        }

        private bool readonlyFlag;

        /// <summary>
        /// Entering read-only parks the real menus in menu and spotsMenu and installs empty ones;
        /// leaving restores them. The same flag makes AddAtSelection and RemoveAtSelection show a
        /// message instead of editing, and it is passed to MediaBlockCell as ViewOnly.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return readonlyFlag;
            }
            set
            {
                // The early return matters: a repeated true would overwrite the parked menus with
                // the empty ones.
                if (readonlyFlag == value)
                {
                    return;
                }

                if (value)
                {
                    menu = contextMenu;
                    spotsMenu = spotsListMenu;
                    contextMenu = new ContextMenuStrip();
                    spotsListMenu = new ContextMenuStrip();
                }
                else
                {
                    contextMenu = menu;
                    // spotsMenu is null if read-only was entered while no spot menu existed; in
                    // that case the current spotsListMenu is kept.
                    if (spotsMenu != null)
                        spotsListMenu = spotsMenu;
                }
                cellSource.SetViewOnly(value);
                readonlyFlag = value;
            }
        }

        private ContextMenuStrip menu;
        /// <summary>
        /// Throws while ReadOnly because contextMenu is then a temporary empty menu that is
        /// replaced by the parked one when ReadOnly is cleared, so any items added to it would be
        /// lost.
        /// </summary>
        public ContextMenuStrip ContextMenu
        {
            get
            {
                if (ReadOnly)
                    throw new Exception("Чтобы не было проблем следует меню менять в режиме отличном от readonly см.код");
                return contextMenu;
            }
        }

        private ContextMenuStrip spotsListMenu;
        private ContextMenuStrip spotsMenu;
        /// <summary>
        /// Same rule as ContextMenu, applied to the menu shown by ShowSpotContextMenu.
        /// </summary>
        public ContextMenuStrip SpotsContextMenu
        {
            get
            {
                if (ReadOnly)
                    throw new Exception("Чтобы не было проблем следует меню менять в режиме отличном от readonly см.код");
                return spotsListMenu;
            }
        }

        private void removeLabel_Click(object sender, EventArgs e)
        {
            RemoveAtSelection();
        }

        private void addLabel_Click(object sender, EventArgs e)
        {
            AddAtSelection();
        }

        /// <summary>
        /// The cell source is disposed on both paths, but the plan's event handlers are removed
        /// only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            cellSource.Dispose();
            if (disposing)
                UnwireMediaPlan();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reports the base active cell shifted into inner coordinates and leaves Empty unchanged.
        /// For example, outer row 5, column 4 becomes inner (2, 2), the third visible row and third
        /// visible day. A base active cell inside the header area yields negative values. Setting
        /// goes through SetActiveCell, which shifts back, and then refreshes header highlighting.
        /// </summary>
        public new CellLocation ActiveCell
        {
            get
            {
                if (base.ActiveCell == CellLocation.Empty)
                    return base.ActiveCell;
                return new CellLocation(base.ActiveCell.Row - 3, base.ActiveCell.Column - 2);
            }
            set
            {
                SetActiveCell(value, false);
                OnActiveCellChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stores the plan's ID for the new active cell so RefreshData can restore it later. A
        /// position beyond the current mappings returns before the base call.
        /// </summary>
        protected override void OnActiveCellChanged(EventArgs e)
        {
            if (ActiveCell == CellLocation.Empty)
                cellId = null;
            else
            {
                if (ActiveCell.Row >= RowMapping.Count || ActiveCell.Column >= ColumnMapping.Count)
                    return;

                var realSelection = new CellLocation(RowMapping[ActiveCell.Row],
                                                     ColumnMapping[ActiveCell.Column]);
                // With no plan, the ID is cleared.
                cellId = MediaPlan == null ? null : MediaPlan.GetIDOfCell(realSelection);
            }

            base.OnActiveCellChanged(e);
        }

        /// <summary>
        /// Takes inner coordinates. Empty passes through unshifted, so it still means no active
        /// cell.
        /// </summary>
        protected new void SetActiveCell(CellLocation value, bool quiet)
        {
            if (value != CellLocation.Empty)
                value = new CellLocation(value.Row + 3, value.Column + 2);
            base.SetActiveCell(value, quiet);
        }

        /// <summary>
        /// Handlers are unwired before the field changes because UnwireMediaPlan reads the field.
        /// The mappings are then dropped so the next RowMapping or ColumnMapping read is built from
        /// the new plan, and every cell is told to redraw.
        /// </summary>
        public IMediaPlanSource MediaPlan
        {
            get
            {
                return mediaPlan;
            }
            set
            {
                if (mediaPlan == value)
                    return;
                UnwireMediaPlan();
                mediaPlan = value;
                WireMediaPlan();
                DiscardMappings();
                cellSource.Refresh();
            }
        }

        public int TrailerIndex
        {
            get
            {
                return trailerIndex;
            }
            set
            {
                trailerIndex = value;
                cellSource.SetTrailerIndex(value);
            }
        }

        private void UnwireMediaPlan()
        {
            if (mediaPlan == null)
                return;
            mediaPlan.BlockChanged -= mediaPlan_BlockChanged;
            mediaPlan.Changed -= mediaPlan_Changed;
        }

        private void WireMediaPlan()
        {
            if (mediaPlan == null)
                return;
            mediaPlan.BlockChanged += mediaPlan_BlockChanged;
            mediaPlan.Changed += mediaPlan_Changed;
        }

        private void mediaPlan_RowsChanged(object sender, EventArgs e)
        {
            RefreshData();
        }

        private void mediaPlan_Changed(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Runs on every plan Changed event. Mappings are dropped and all cells redrawn, then the
        /// active cell is found again by cellId in plan coordinates and converted back to inner
        /// coordinates with the quiet flag set. If there was no active cell, or its cell is gone or
        /// hidden, the active cell is cleared.
        /// </summary>
        public void RefreshData()
        {
            DiscardMappings();
            cellSource.Refresh();

            // ActiveCell still reads the old base position here because SetActiveCell has not run
            // yet; it only decides whether a lookup is needed.
            CellLocation location = MediaPlan == null || ActiveCell == CellLocation.Empty ? CellLocation.Empty : MediaPlan.GetLocationByID(cellId);

            if (!IsVisibleExternalLocation(location))
                location = CellLocation.Empty;
            if (location != CellLocation.Empty)
            {
                int row = UnmapRow(location.Row);
                int column = UnmapColumn(location.Column);
                // UnmapRow and UnmapColumn give an insertion point when the plan index is not in
                // the visible mapping, so membership is checked as well.
                if (row < 0 || column < 0 || !RowMapping.Contains(location.Row) || !ColumnMapping.Contains(location.Column))
                {
                    location = CellLocation.Empty;
                }
                else
                {
                    location = new CellLocation(row, column);
                }
            }

            SetActiveCell(location, true);
        }

        /// <summary>
        /// Receives plan indices and converts them to outer coordinates through the visible
        /// mappings, then redraws the block and every summary that includes it. Example: plan row 7
        /// at position 4 of RowMapping and day 12 at position 10 of ColumnMapping redraw outer (7,
        /// 12), the bottom total of outer column 12, the count and price cells of outer row 7, and
        /// the bottom-right cell. A hidden index maps to the position of the next visible one.
        /// </summary>
        private void mediaPlan_BlockChanged(object sender, MediaBlockEventArgs e)
        {
            int column = UnmapColumn(e.Column) + 2;
            int row = UnmapRow(e.Row) + 3;
            cellSource.UpdateCell(row, column);
            cellSource.UpdateCell(cellSource.RowCount - 1, column); //total
            cellSource.UpdateCell(row, cellSource.ColumnCount - 2); //count
            cellSource.UpdateCell(row, cellSource.ColumnCount - 1); //price
            cellSource.UpdateCell(cellSource.RowCount - 1, cellSource.ColumnCount - 1); //bottom right
        }

        /// <summary>
        /// Turns a plan row index into an inner row by binary search over RowMapping, which is
        /// ascending because it is built in index order. The out value is the match position when
        /// found and the insertion point otherwise, so the result alone cannot tell hidden rows
        /// from visible ones. With RowMapping [0, 2, 5], row 5 gives 2, and so does the hidden row
        /// 3.
        /// </summary>
        public int UnmapRow(int row)
        {
            int location;
            Algorithms.BinarySearch(RowMapping, row, out location);
            return location;
        }

        /// <summary>
        /// Same search over ColumnMapping, for day offsets from the plan's Begin.
        /// </summary>
        public int UnmapColumn(int column)
        {
            int location;
            Algorithms.BinarySearch(ColumnMapping, column, out location);
            return location;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Forces RowMapping and ColumnMapping to rebuild on their next read; the cached lists are
        /// otherwise reused indefinitely.
        /// </summary>
        private void DiscardMappings()
        {
            rowMapping = null;
            columnMapping = null;
        }

        /// <summary>
        /// Lists, in ascending order, the plan row indices whose RowVisible is true, so a position
        /// in the list is the inner row. With no plan it caches an empty list, which stays until
        /// DiscardMappings runs.
        /// </summary>
        public IList<int> RowMapping
        {
            get
            {
                if (rowMapping == null)
                {
                    rowMapping = new List<int>();

                    if (mediaPlan == null)
                        return rowMapping;

                    for (int i = 0; i < mediaPlan.Rows.Count; i++)
                    {
                        if (mediaPlan.RowVisible(i))
                            rowMapping.Add(i);
                    }
                }

                return rowMapping;
            }
        }

        /// <summary>
        /// Lists visible day offsets from Begin, and the day count includes End. With Begin on the
        /// 1st and End on the 3rd at the same time of day, End plus one day minus Begin is 3 days,
        /// giving candidates 0, 1 and 2. Only the whole Days part of the span counts.
        /// </summary>
        public IList<int> ColumnMapping
        {
            get
            {
                if (columnMapping == null)
                {
                    columnMapping = new List<int>();
                    if (mediaPlan != null)
                    {
                        TimeSpan timeSpan = mediaPlan.End.AddDays(1) - mediaPlan.Begin;
                        int daysInterval = timeSpan.Days;
                        for (int i = 0; i < daysInterval; i++)
                        {
                            if (mediaPlan.ColumnVisible(i))
                                columnMapping.Add(i);
                        }
                    }
                }
                return columnMapping;
            }
        }

        /// <summary>
        /// Checks both coordinates against zero and against the lengths of RowMapping and
        /// ColumnMapping.
        /// </summary>
        public bool IsVisibleExternalLocation(CellLocation location)
        {
            return location.Row >= 0 && location.Row < RowMapping.Count && location.Column >= 0 && location.Column < ColumnMapping.Count;
        }

        /// <summary>
        /// Converts inner coordinates to plan indices. A negative coordinate yields Empty; an index
        /// past the end of a mapping throws from the list indexer.
        /// </summary>
        public CellLocation GetRealLocation(CellLocation location)
        {
            if (location.Row < 0 || location.Column < 0)
                return CellLocation.Empty;
            return new CellLocation(RowMapping[location.Row], ColumnMapping[location.Column]);
        }

        /// <summary>
        /// These colour properties pass straight through to the MediaBlockCell that paints data
        /// cells; the grid keeps no copy of them.
        /// </summary>
        public Color FullCellColor
        {
            get
            {
                return cellSource.MediaBlockCell.FullCellColor;
            }
            set
            {
                cellSource.MediaBlockCell.FullCellColor = value;
            }
        }
        public Color EmptyCellColor
        {
            get
            {
                return cellSource.MediaBlockCell.EmptyCellColor;
            }
            set
            {
                cellSource.MediaBlockCell.EmptyCellColor = value;
            }
        }
        public Color PartialCellColor
        {
            get
            {
                return cellSource.MediaBlockCell.PartialCellColor;
            }
            set
            {
                cellSource.MediaBlockCell.PartialCellColor = value;
            }
        }
        public Color DisabledCellColor
        {
            get
            {
                return cellSource.MediaBlockCell.DisabledCellColor;
            }
            set
            {
                cellSource.MediaBlockCell.DisabledCellColor = value;
            }
        }
        public Color FullCellOutlineColor
        {
            get
            {
                return cellSource.MediaBlockCell.FullCellOutlineColor;
            }
            set
            {
                cellSource.MediaBlockCell.FullCellOutlineColor = value;
            }
        }
        public Color WeekendCellColor
        {
            get
            {
                return cellSource.MediaBlockCell.WeekendCellColor;
            }
            set
            {
                cellSource.MediaBlockCell.WeekendCellColor = value;
            }
        }

        public Color ClosedDayCellColor
        {
            get
            {
                return cellSource.MediaBlockCell.ClosedDayCellColor;
            }
            set
            {
                cellSource.MediaBlockCell.ClosedDayCellColor = value;
            }
        }

        public Color ConflictColor
        {
            get
            {
                return cellSource.MediaBlockCell.ConflictColor;
            }
            set
            {
                cellSource.MediaBlockCell.ConflictColor = value;
            }
        }
        public Color CommaColor
        {
            get
            {
                return cellSource.MediaBlockCell.CommaColor;
            }
            set
            {
                cellSource.MediaBlockCell.CommaColor = value;
            }
        }
        public Color FirstOccupiedColor
        {
            get
            {
                return cellSource.MediaBlockCell.FirstOccupiedColor;
            }
            set
            {
                cellSource.MediaBlockCell.FirstOccupiedColor = value;
            }
        }

        public Color SecondOccupiedColor
        {
            get
            {
                return cellSource.MediaBlockCell.SecondOccupiedColor;
            }
            set
            {
                cellSource.MediaBlockCell.SecondOccupiedColor = value;
            }
        }
        public Color ThirdOccupiedColor
        {
            get
            {
                return cellSource.MediaBlockCell.ThirdOccupiedColor;
            }
            set
            {
                cellSource.MediaBlockCell.ThirdOccupiedColor = value;
            }
        }
        public Color LastOccupiedColor
        {
            get
            {
                return cellSource.MediaBlockCell.LastOccupiedColor;
            }
            set
            {
                cellSource.MediaBlockCell.LastOccupiedColor = value;
            }
        }

        public Color GetVersionColor(int version)
        {
            return cellSource.MediaBlockCell.GetVersionColor(version);
        }

        public void SetVersionColor(int version, Color color)
        {
            cellSource.MediaBlockCell.SetVersionColor(version, color);
        }

        public Color GetRealVersionColor(int version)
        {
            return cellSource.MediaBlockCell.GetVersionColor(version);
        }

        /// <summary>
        /// Disables the menu when there is neither an active cell nor a selection, so Add and
        /// Remove have nothing to act on. It then lets ShowingContextMenu handlers adjust it and
        /// shows it at the current mouse position in screen coordinates.
        /// </summary>
        public override void ShowContextMenu()
        {
            contextMenu.Enabled = ActiveCell != CellLocation.Empty || Selection.Cells.Any();
            OnShowingContextMenu(EventArgs.Empty);
            contextMenu.Show(MousePosition); 
        }

        /// <summary>
        /// Unlike the main menu, this one is positioned at the active cell, converted from client
        /// to screen coordinates. An empty point cancels the display after the handlers have
        /// already run.
        /// </summary>
        public override void ShowSpotContextMenu()
        {
            OnShowingSpotContextMenu(EventArgs.Empty);
            Point p = GetActiveCellPlace();
            if (p.IsEmpty)
                return;  //кажется бывает . . . при выводе контекстного меню выше нашего контрола, но все равно в null точку
            spotsListMenu.Show(PointToScreen(p));
        }

        /// <summary>
        /// Removes all trailers from every selected cell, or from the active cell when nothing is
        /// selected. Inner coordinates are mapped to plan indices, and the removals run between
        /// BeginBatchModifications and EndBatchModifications.
        /// </summary>
        private void RemoveAtSelection()
        {
            if (readonlyFlag)
            {
                MessageBox.Show(Resources.Str_GridReadOnly);
                return;
            }
            if (Selection.HasSelection)
            {
                Cursor = Cursors.WaitCursor;
                MediaPlan.BeginBatchModifications();
                foreach (CellLocation location in Selection.Cells)
                {
                    MediaPlan.RemoveTrailers(RowMapping[location.Row], ColumnMapping[location.Column]);
                }
                MediaPlan.EndBatchModifications();
                Cursor = Cursors.Default;
            }
            else if (ActiveCell != CellLocation.Empty)
            {
                MediaPlan.BeginBatchModifications();
                MediaPlan.RemoveTrailers(RowMapping[ActiveCell.Row], ColumnMapping[ActiveCell.Column]);
                MediaPlan.EndBatchModifications();
            }
        }

        /// <summary>
        /// Adds the trailer chosen by TrailerIndex to each selected cell inside one batch, or to
        /// the active cell alone when nothing is selected. The single-cell path calls AddTrailer
        /// without a batch bracket.
        /// </summary>
        private void AddAtSelection()
        {
            if (readonlyFlag)
            {
                MessageBox.Show(Resources.Str_GridReadOnly);
                return;
            }
            if (Selection.HasSelection)
            {
                Cursor = Cursors.WaitCursor;
                MediaPlan.BeginBatchModifications();
                foreach (CellLocation location in Selection.Cells)
                {
                    MediaPlan.AddTrailer(RowMapping[location.Row], ColumnMapping[location.Column], TrailerIndex);
                }
                MediaPlan.EndBatchModifications();
                Cursor = Cursors.Default;
            }
            else if (ActiveCell != CellLocation.Empty)
            {
                MediaPlan.AddTrailer(RowMapping[ActiveCell.Row], ColumnMapping[ActiveCell.Column], TrailerIndex);
            }
        }

        /// <summary>
        /// Outer and inner conversions. The offsets of three rows and two columns equal TopFixed
        /// and LeftFixed when the plan has rows; for example, outer row 3 is inner row 0, the first
        /// visible plan row.
        /// </summary>
        public int GetInnerRow(int row)
        {
            return row - 3;
        }

        public int GetInnerColumn(int column)
        {
            return column - 2;
        }

        public int GetOuterRow(int row)
        {
            return row + 3;
        }

        public int GetOuterColumn(int column)
        {
            return column + 2;
        }

        /// <summary>
        /// Hides the base Selection behind a view in inner coordinates; base.Selection still gives
        /// outer ones.
        /// </summary>
        public new IGridSelection Selection
        {
            get { return selection; }
        }

        /// <summary>
        /// Adapter over the base grid selection. Inputs are shifted out by three rows and two
        /// columns before forwarding, cells read back are shifted in, and the inner Changed event
        /// is raised again with this adapter as sender. It holds no selection state of its own.
        /// </summary>
        class PlanningGridSelection : IGridSelection
        {
            private readonly PlanningGrid planningGrid;
            private readonly IGridSelection innerSelection;

            public PlanningGridSelection(PlanningGrid planningGrid, IGridSelection innerSelection)
            {
                this.planningGrid = planningGrid;
                this.innerSelection = innerSelection;
                this.innerSelection.Changed += innerSelection_Changed;
            }

            private void innerSelection_Changed(object sender, EventArgs e)
            {
                OnChanged(e);
            }

            public void SelectRect(CellLocation first, CellLocation second)
            {
                first = new CellLocation(planningGrid.GetOuterRow(first.Row), planningGrid.GetOuterColumn(first.Column));
                second = new CellLocation(planningGrid.GetOuterRow(second.Row), planningGrid.GetOuterColumn(second.Column));
                innerSelection.SelectRect(first, second);
            }

            public void Clear()
            {
                innerSelection.Clear();
            }

            public IEnumerable<CellLocation> Cells
            {
                get
                {
                    // Yields lazily, so each enumeration reflects the current base selection.
                    foreach (var location in innerSelection.Cells)
                    {
                        yield return new CellLocation(planningGrid.GetInnerRow(location.Row),
                                                      planningGrid.GetInnerColumn(location.Column));
                    }
                }
            }

            public bool HasCell(CellLocation loc)
            {
                loc = new CellLocation(planningGrid.GetOuterRow(loc.Row), planningGrid.GetOuterColumn(loc.Column));
                return innerSelection.HasCell(loc);
            }

            public bool HasSelection
            {
                get { return innerSelection.HasSelection; }
            }

            public event EventHandler Changed;
            protected virtual void OnChanged(EventArgs e)
            {
                if (Changed != null)
                {
                    Changed(this, e);
                }
            }
        }

        /// <summary>
        /// Repaints the whole control after SettingsMap stores a different style.
        /// </summary>
        private void RefreshStyles()
        {
            Invalidate();
        }

        /// <summary>
        /// Looks up the style for a setting; an unregistered setting throws KeyNotFoundException
        /// from the map.
        /// </summary>
        public Color GetStyledColor(PlanningGridStyleSettings setting)
        {
            return settings[setting].Color;
        }

        public VirtualFont GetStyledFont(PlanningGridStyleSettings setting)
        {
            return settings[setting].GetFont();
        }
        
        #region class CelLSource
        /// <summary>
        /// Answers the base grid's cell queries in outer coordinates. Rows 0 to 2 are headers and
        /// the last row holds totals; columns 0 and 1 are row headers and the last two columns hold
        /// count and price. Everything in between is looked up in the plan through the grid's
        /// mappings. It owns the three cell renderers and raises CellsUpdated or CellUpdated to
        /// request redraws.
        /// </summary>
        internal class PlanningGridCellSource : ICellSource, IMediaCellSource, IDisposable
        {
            readonly PlanningGrid grid;

            public PlanningGridCellSource(PlanningGrid grid)
            {
                this.grid = grid;
                mediaBlockCell = new MediaBlockCell(grid);
                // Any style change of the block renderer redraws every cell.
                mediaBlockCell.StyleChanged += mediaBlockCell_StyleChanged;
            }

            void mediaBlockCell_StyleChanged(object sender, EventArgs e)
            {
                UpdateAllCells();
            }

            HeaderCell headerCell = new HeaderCell();
            LabelCell labelCell = new LabelCell();
            /// <summary>
            /// Dispose(false) releases nothing, so the cell renderers are disposed only through
            /// Dispose().
            /// </summary>
            ~PlanningGridCellSource()
            {
                Dispose(false);
            }

            public virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    headerCell.Dispose();
                    labelCell.Dispose();
                    mediaBlockCell.Dispose();
                }
            }



            public void Dispose()
            {
                Dispose(true);
            }

            #region ICellSource Members

            /// <summary>
            /// Zero when there is no plan or the plan has no rows, which also zeroes LeftFixed,
            /// TopFixed and BottomFixed. Otherwise three header rows and one total row surround the
            /// visible rows, so 5 visible rows give 9, with data in outer rows 3 to 7 and totals in
            /// row 8.
            /// </summary>
            public int RowCount
            {
                get
                {
                    if (grid.mediaPlan == null || grid.mediaPlan.Rows.Count == 0)
                        return 0;
                    //OffsetRows And Total Row
                    return grid.RowMapping.Count + 4;
                }
            }

            /// <summary>
            /// Independent of RowCount: with no plan, ColumnMapping is empty and the count is still
            /// 4. With 31 visible days it is 35, with data in columns 2 to 32, count in 33 and
            /// price in 34.
            /// </summary>
            public int ColumnCount
            {
                get
                {
                    // QuantityOccupied And cost columns
                    return grid.ColumnMapping.Count + 4;
                }
            }

            public int LeftFixed
            {
                get { return RowCount != 0 ? 2 : 0; }
            }

            /// <summary>
            /// Always 2, the count and price columns, even when RowCount is zero.
            /// </summary>
            public int RightFixed
            {
                get { return 2; }
            }

            public int TopFixed
            {
                get { return RowCount != 0 ? 3 : 0; }
            }

            public int BottomFixed
            {
                get { return RowCount != 0 ? 1 : 0; }
            }

            /// <summary>
            /// Dispatches by region (top header rows, then middle rows, then the bottom total row)
            /// and strips the offsets so each helper receives coordinates relative to its region.
            /// Merged areas follow one pattern: the first cell carries its width and height, and
            /// each covered cell returns negative offsets back to it. The final return is the total
            /// row under the data columns, whose text is the plan's summary for that mapped day.
            /// </summary>
            public VirtualCellInfo GetCell(int row, int column)
            {
                //top-left header and empty space
                if (row < 3 && column < 2)
                    return GetLeftTopCell(row, column);

                //column headers
                if (row < 3 && column >= 2 && column < ColumnCount - 2)
                    return GetColumnHeaderCell(row, column - 2);

                //top_right header
                if (row < 3 && column >= ColumnCount - 2)
                    return GetRightColumnHeaderCell(row, column - ColumnCount + 2);

                //row headers
                if (row >= 3 && row < RowCount - 1 && column < 2)
                    return GetRowHeaderCell(row - 3, column);

                //actual cells
                if (row >= 3 && row < RowCount - 1 && column >= 2 && column < ColumnCount - 2)
                    return GetDataCell(row - 3, column - 2);

                //left_bottom header
                if (row >= 3 && row < RowCount - 1 && column >= ColumnCount - 2)
                    return GetRightSummaryCell(row - 3, column - ColumnCount + 2);

                //bottom_row headers
                if (row >= RowCount - 1 && column < 2)
                    return GetSummaryHeaderCell(0, column);

                //bottom_right_cell
                if (row >= RowCount - 1 && column >= ColumnCount - 2)
                    return GetRightBottomCell(0, column - ColumnCount + 2);

                //summary cells
                return new VirtualCellInfo(1, 1, grid.MediaPlan.GetColumnSummary(grid.ColumnMapping[column - 2]), labelCell);
            }

            /// <summary>
            /// column is 0 for the count column and 1 for price; the plan supplies the text.
            /// </summary>
            private VirtualCellInfo GetRightBottomCell(int row, int column)
            {
                return new VirtualCellInfo(1, 1, MediaPlan.GetRightBottomText(column), labelCell);
            }

            /// <summary>
            /// row is inner. Column 0 gives the row's count and column 1 its price, from the plan's
            /// summary for the mapped row.
            /// </summary>
            private VirtualCellInfo GetRightSummaryCell(int row, int column)
            {
                MediaPlanRowSummary summary = MediaPlan.GetRowSummary(grid.RowMapping[row]);
                if (column == 0)
                    return new VirtualCellInfo(1, 1, summary.Count, labelCell);
                return new VirtualCellInfo(1, 1, summary.Price, labelCell);
            }

            /// <summary>
            /// The quantity and cost headers each span all three header rows, so rows 1 and 2
            /// return upward offsets of one or two rows to row 0.
            /// </summary>
            private VirtualCellInfo GetRightColumnHeaderCell(int row, int column)
            {
                //occupied
                if (row != 0)
                    return new VirtualCellInfo(0, -row);
                if (column == 0)
                    return new VirtualCellInfo(1, 3, Resources.Str_QuantityLabel, headerCell);
                return new VirtualCellInfo(1, 3, Resources.Str_CostHeader, headerCell);
            }

            /// <summary>
            /// The summary label in the total row spans both left columns, so column 1 points back
            /// to column 0.
            /// </summary>
            private VirtualCellInfo GetSummaryHeaderCell(int row, int column)
            {
                if (column == 0)
                    return new VirtualCellInfo(2, 1, Resources.Str_SummaryLabel, headerCell);
                return new VirtualCellInfo(-column, 0);
            }

            /// <summary>
            /// Inner coordinates go through both mappings so hidden rows and days are skipped, and
            /// the block is painted by the shared MediaBlockCell.
            /// </summary>
            private VirtualCellInfo GetDataCell(int row, int column)
            {
                MediaBlockInfo block = grid.mediaPlan.GetMediaBlock(grid.RowMapping[row], grid.ColumnMapping[column]);
                return new VirtualCellInfo(1, 1, block, mediaBlockCell);
            }

            /// <summary>
            /// Row 0 holds one label across both columns. Rows 1 and 2 hold two labels, each
            /// spanning two rows, so row 2 returns an offset of one row up.
            /// </summary>
            private VirtualCellInfo GetLeftTopCell(int row, int column)
            {
                //merged header
                if (row == 0)
                {
                    if (column == 0)
                        return new VirtualCellInfo(2, 1, Resources.Str_BlockLabel, headerCell);
                    return new VirtualCellInfo(-column, 0);
                }
                //split header
                if (row == 1)
                {
                    if (column == 0)
                        return new VirtualCellInfo(1, 2, Resources.Str_BlockTimeLabel, headerCell);
                    return new VirtualCellInfo(1, 2, Resources.Str_BlockTypeLabel, headerCell);
                }
                return new VirtualCellInfo(0, -row + 1);
            }

            /// <summary>
            /// True for the plan's first day or any day that is the first of a month; this marks
            /// the left edge of a month header.
            /// </summary>
            private bool IsAbsFirstDay(int column)
            {
                if (column == 0)
                    return true;
                DateTime date = grid.MediaPlan.Begin.AddDays(column);
                if (date.Day == 1)
                    return true;
                return false;
            }
            /// <summary>
            /// True on or after the plan's End, or when the next day is the first of a month; this
            /// marks the right edge of a month header.
            /// </summary>
            private bool IsAbsLastDay(int column)
            {
                var date = grid.MediaPlan.Begin;
                if (date.AddDays(column) >= MediaPlan.End)
                    return true;
                date = grid.MediaPlan.Begin.AddDays(column + 1);
                if (date.Day == 1)
                    return true;
                return false;
            }

            /// <summary>
            /// Inner column indices last given by SetSelectedCells, compared against inner header
            /// columns; null until the first call.
            /// </summary>
            List<int> _selectedColumns;

            /// <summary>
            /// column is inner. Row 0 is the month band, row 1 the day of month and row 2 the
            /// weekday; day headers are marked selected when their inner column was passed to
            /// SetSelectedCells.
            /// </summary>
            private VirtualCellInfo GetColumnHeaderCell(int row, int column)
            {
                DateTime date = grid.mediaPlan.Begin + TimeSpan.FromDays(grid.ColumnMapping[column]);
                int currentColumn;
                int spaceOffset;
                //header of a month
                if (row == 0)
                {
                    currentColumn = grid.ColumnMapping[column];
                    spaceOffset = 1;
                    // Walks back from this day to the month start, lowering spaceOffset once per
                    // visible day, this one included. Only the first visible day of the month ends
                    // at zero and becomes the owner; later days get a negative offset back to it.
                    // Example: days 10, 11 and 13 visible, 12 hidden, day 10 the 1st. For day 13
                    // the walk counts 13, 11 and 10, giving -2, two visible columns back.
                    int i = currentColumn;
                    while (true)
                    {
                        if (MediaPlan.ColumnVisible(i))
                            --spaceOffset;
                        if (IsAbsFirstDay(i)) 
                            break;
                        --i;
                    }
                    if (spaceOffset != 0)
                        return new VirtualCellInfo(spaceOffset, 0, string.Empty, headerCell);
                    // For the owner, i now sits on the month's first day. Walking forward to the
                    // month end or the plan End counts the visible days, which become the header's
                    // width. In the example, with no other day of that month shown, the width is 3
                    // and the text is this date's year-and-month pattern.
                    while (true)
                    {
                        if (MediaPlan.ColumnVisible(i))
                            ++spaceOffset;
                        if (IsAbsLastDay(i))
                            break;
                        ++i;
                    }
                    return new VirtualCellInfo(spaceOffset, 1, date.ToString("y"), headerCell);
                }
                var selected = _selectedColumns != null && _selectedColumns.Contains(column);
                //headers of a day
                //day of a week
                if (row != 1)
                {
                    return new VirtualCellInfo(1, 1, new HeaderCellState(date.ToString("ddd"), selected), headerCell);
                }
                //day of a month
                return new VirtualCellInfo(1, 1, new HeaderCellState(date.ToString("dd"), selected), headerCell);
            }

            List<int> _selectedRows;

            /// <summary>
            /// Formats hours, minutes and seconds with two digits each; for example, 9 h 5 min
            /// becomes 09:05:00.
            /// </summary>
            private static String TimeToString(TimeSpan span)
            {
                return span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
            }

            /// <summary>
            /// Column 0 shows the row's From-To range and passes the row's FailCell flag; column 1
            /// shows the row Type with that flag false. Selection is matched by inner row.
            /// </summary>
            private VirtualCellInfo GetRowHeaderCell(int row, int column)
            {
                MediaPlanRow mediaRow = grid.mediaPlan.Rows[grid.RowMapping[row]];
                var selected = _selectedRows != null && _selectedRows.Contains(row);
                if (column == 0)
                {
                    return new VirtualCellInfo(1, 1, new HeaderCellState(TimeToString(mediaRow.From) + " - " +
                        TimeToString(mediaRow.To), selected, mediaRow.FailCell), headerCell);

                }
                return new VirtualCellInfo(1, 1, new HeaderCellState(mediaRow.Type, selected, false), headerCell);
            }

            /// <summary>
            /// Raised to signal that all cells, or one cell in outer coordinates, need redrawing;
            /// raising does nothing when no handler is attached.
            /// </summary>
            public event EventHandler CellsUpdated;
            public event CellEventHandler CellUpdated;

            public void UpdateAllCells()
            {
                if (CellsUpdated != null)
                {
                    CellsUpdated(this, EventArgs.Empty);
                }
            }

            public void UpdateCell(int row, int column)
            {
                if (CellUpdated != null)
                {
                    CellUpdated(this, new CellEventArgs(row, column));
                }
            }

            readonly MediaBlockCell mediaBlockCell;
            #endregion

            /// <summary>
            /// Only signals a full redraw; cell contents are read from the plan on demand by
            /// GetCell.
            /// </summary>
            public void Refresh()
            {
                UpdateAllCells();
            }

            private bool IsDataArea(int row, int column)
            {
                // Excludes the two right summary columns, which have no entry in the column
                // mapping.
                return row >= 3 && row < RowCount - 1 && column >= 2 && column < ColumnCount - 2;
            }

            /// <summary>
            /// Headers and summaries are never drag sources. Data cells are converted from outer
            /// coordinates to plan indices, and the plan decides.
            /// </summary>
            public bool IsDragSource(int row, int column)
            {
                if (!IsDataArea(row, column))
                    return false;
                row = grid.RowMapping[row - 3];
                column = grid.ColumnMapping[column - 2];
                return MediaPlan.IsDragSource(row, column);
            }

            /// <summary>
            /// Dropping a cell on itself is refused, and both ends must be data cells; the plan
            /// then decides on plan indices.
            /// </summary>
            public bool CanDragDrop(int fromRow, int fromColumn, int toRow, int toColumn)
            {
                if (fromRow == toRow && fromColumn == toColumn)
                    return false;
                if (!IsDataArea(fromRow, fromColumn))
                    return false;
                if (!IsDataArea(toRow, toColumn))
                    return false;

                fromRow = grid.RowMapping[fromRow - 3];
                fromColumn = grid.ColumnMapping[fromColumn - 2];
                toRow = grid.RowMapping[toRow - 3];
                toColumn = grid.ColumnMapping[toColumn - 2];
                return MediaPlan.CanDrop(fromRow, fromColumn, toRow, toColumn);
            }

            /// <summary>
            /// Maps without range checks, so it should only be called for a pair that CanDragDrop
            /// accepted.
            /// </summary>
            public void DoDragDrop(int fromRow, int fromColumn, int toRow, int toColumn)
            {
                fromRow = grid.RowMapping[fromRow - 3];
                fromColumn = grid.ColumnMapping[fromColumn - 2];
                toRow = grid.RowMapping[toRow - 3];
                toColumn = grid.ColumnMapping[toColumn - 2];
                MediaPlan.DoDragAndDrop(fromRow, fromColumn, toRow, toColumn);
            }

            public IMediaPlanSource MediaPlan
            {
                get { return grid.mediaPlan; }
            }

            public PlanningGrid Grid
            {
                get { return grid; }
            }

            public void SetViewOnly(bool value)
            {
                mediaBlockCell.ViewOnly = value;
            }
            public void SetTrailerIndex(int index)
            {
                mediaBlockCell.TrailerIndex = index;
            }

            public MediaBlockCell MediaBlockCell
            {
                get { return mediaBlockCell; }
            }

            /// <summary>
            /// Stores the lists by reference; nothing is redrawn here.
            /// </summary>
            public void SetSelectedCells(List<int> selected_columns, List<int> selected_rows)
            {
                _selectedColumns = selected_columns;
                _selectedRows = selected_rows;
            }
        }
        #endregion

        /// <summary>
        /// Reports arrow keys as input keys so WinForms delivers them to the key handlers instead
        /// of using them to move focus between controls.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }
    }
}
