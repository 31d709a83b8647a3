/*
 * Shows one day column of a media grid view as a vertical list. Each ad block becomes a header
 * row, then one row per shown spot, then a footer row with duration totals, and toolbar, menu and
 * drag-and-drop actions edit those spots through the media grid view. ReInitialize drives each
 * rebuild: it counts rows, resizes and clears the grid in CreateGrid, then fills it in LoadGrid,
 * so the count and the fill must apply the same spot filters. Two parallel structures describe
 * every data row: RowObjects, indexed by grid row minus one, holds a BlockRow for header and
 * footer rows and the spot reference for spot rows, while each grid row's Tag holds a BlockRow for
 * all three kinds. Column order, width and visibility live in verticalGridColumns, are placed by
 * column id, and are saved and restored through ExternalSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SourceGrid;
using System.Drawing;
using MediaPlanner.ObjectModel;
using System.IO;
using System.Diagnostics;
using Position = SourceGrid.Position;

namespace MediaPlanner.Forms
{
    public partial class VerticalViewGrid : UserControl
    {
        #region Events

        /// <summary>
        /// Raised with the media grid row index of the block under the cursor and the current day
        /// column whenever the selection moves onto a header, spot or footer row.
        /// </summary>
        public event CursorPositionChangedEvent OnCursorPositionChangedEvent;
        /// <summary>
        /// Raised by the add button; the grid is rebuilt right after the handlers return.
        /// </summary>
        public event EventHandler AddTrailer;

        #endregion

        #region Private fields

        /// <summary>
        /// Column definitions in display order; a column's position in this list is the grid column
        /// its cells go into, found by GetGridColumnIndexPosById.
        /// </summary>
        private List<VerticalGridColumn> verticalGridColumns;

        /// <summary>
        /// One entry per grid row below the column header, so grid row r maps to RowObjects[r - 1].
        /// LoadGrid inserts a BlockRow for header and footer rows and the spot reference for spot
        /// rows; ReInitialize clears it before each fill.
        /// </summary>
        private List<object> RowObjects = new List<object>();

        /// <summary>
        /// Number of block rows the grid needs, counted by GetMaxRowsCount; the grid gets one more
        /// row for the column header.
        /// </summary>
        private int RowsCount;
        private int ColumnsCount;

        /// <summary>
        /// Day column of the media grid view whose blocks are shown.
        /// </summary>
        private int CurrentDayColumnIndex;

        /// <summary>
        /// Cell under the last mouse-down, used by the scroll handler to stop auto-scroll when the
        /// press was not on a data row.
        /// </summary>
        private Position currentPositionAfterMouseDown = Position.Empty;

        /// <summary>
        /// The media grid view that supplies blocks, spots and conflicts and carries out every
        /// edit; set by UpdateGrid.
        /// </summary>
        private MediaGridView MediaGridView;

        /// <summary>
        /// The owning control taken from the view's grid, used for settings, data access, playback
        /// and opening plans.
        /// </summary>
        private MediaPlannerControl Component;

        /// <summary>
        /// True only while the selection-changed handler is raising OnCursorPositionChangedEvent;
        /// read through IsCursorPositionChanged.
        /// </summary>
        private bool CursorPositionChangedProcess;

        private bool IsReadOnlyState;

        /// <summary>
        /// Root of the settings keys, giving keys such as VerticalViewGridControl\Columns\3\Width.
        /// </summary>
        private string SettingsPath = "VerticalViewGridControl";


        #endregion

        #region Public methods

        public VerticalViewGrid()
        {
            // Builds the toolbar, menus and grid and wires the click, mouse-down and scroll
            // handlers; the handlers attached below are the ones Dispose unhooks.
            InitializeComponent();

            RowsCount = 1;
            // Matches the 18 column definitions below, ids 0 to 17; LoadGrid writes cells for ids
            // 1 to 17 and puts the block time in grid column 0.
            ColumnsCount = 18;
            CurrentDayColumnIndex = 0;

            VerticalGrid.Selection.SelectionChanged += OnVerticalGridSelectionChanged;

            // Each entry is id, header text, default width in pixels and visibility. The id is
            // what settings, the header Tag and LoadGrid use; the list order is what the user can
            // change.
            verticalGridColumns = new List<VerticalGridColumn>()
                {
                    new VerticalGridColumn(0, Properties.Resources.Str_VG_BlockTime, 100, true),
                    new VerticalGridColumn(1, Properties.Resources.Str_VG_Number, 100, true),
                    new VerticalGridColumn(2, Properties.Resources.Str_VG_Description, 100, true),
                    new VerticalGridColumn(3, Properties.Resources.Str_VG_Name, 150, true),
                    new VerticalGridColumn(4, Properties.Resources.Str_VG_Duration, 40, true),
                    new VerticalGridColumn(5, Properties.Resources.Str_VG_Type, 40, true),
                    new VerticalGridColumn(6, Properties.Resources.Str_VG_Text, 60, true),
                    new VerticalGridColumn(7, Properties.Resources.Str_VG_Mediaplan, 100, true),
                    new VerticalGridColumn(8, Properties.Resources.Str_VG_Positioning, 60, true),
                    new VerticalGridColumn(9, Properties.Resources.Str_VG_Status, 60, true),
                    new VerticalGridColumn(10, Properties.Resources.Str_VG_Exit, 60, true),
                    new VerticalGridColumn(11, Properties.Resources.Str_VG_ExitDate, 100, true),
                    new VerticalGridColumn(12, Properties.Resources.Str_VG_Bonus, 100, true),
                    new VerticalGridColumn(13, Properties.Resources.Str_VG_Line, 150, true),
                    new VerticalGridColumn(14, Properties.Resources.Str_VG_Voice, 60, true),
                    new VerticalGridColumn(15, Properties.Resources.Str_VG_PaymentWay, 100, true),
                    new VerticalGridColumn(16, Properties.Resources.Str_VG_PaymentType, 100, true),
                    new VerticalGridColumn(17, Properties.Resources.Str_VG_Conflicts, 100, true)
                };

            VerticalGrid.MouseMove += OnVerticalGridMouseMove;

            VerticalGrid.DragEnter += OnVerticalGridDragEnter;
            VerticalGrid.DragDrop += OnVerticalGridDragDrop;
            VerticalGrid.DragOver += OnVerticalGridDragOver;
            VerticalGrid.DragLeave += OnVerticalGridDragLeave;
        }

        /// <summary>
        /// Lets a listener of OnCursorPositionChangedEvent tell that the change came from this
        /// grid's own selection.
        /// </summary>
        public bool IsCursorPositionChanged()
        {
            return CursorPositionChangedProcess;
        }

        /// <summary>
        /// When set, ChangeTooltipButtonState disables the editing buttons on every later
        /// selection; play and open-plan stay usable.
        /// </summary>
        public bool ReadOnlyState
        {
            get { return IsReadOnlyState; }
            set { IsReadOnlyState = value; }
        }

        /// <summary>
        /// Returns -1 when no column has the id.
        /// </summary>
        private int GetGridColumnIndexPosById(int id)
        {
            return verticalGridColumns.FindIndex(gridColumn => gridColumn.Id == id);
        }

        /// <summary>
        /// Reads width, visibility and saved position for each column; a null node leaves the
        /// current definitions.
        /// </summary>
        public void LoadLayout(ExternalSettings settingsNode)
        {
            if (settingsNode == null) return;
            try
            {
                // Each column is written into this copy at its saved index, so a column with no
                // saved index keeps its current slot; for example a saved Index of 1 for id 3 puts
                // column 3 second. Out-of-range indexes are ignored.
                List<VerticalGridColumn> sortList = new List<VerticalGridColumn>(verticalGridColumns);
                foreach (VerticalGridColumn column in verticalGridColumns)
                {
                    object value = settingsNode.GetValue(String.Format("{0}\\Columns\\{1}\\Width", SettingsPath, column.Id.ToString()));
                    if (value != null)
                        column.Width = Convert.ToInt32(value);
                    value = settingsNode.GetValue(String.Format("{0}\\Columns\\{1}\\Visible", SettingsPath, column.Id.ToString()));
                    if (value != null)
                        column.Visible = Convert.ToBoolean(value);
                    value = settingsNode.GetValue(String.Format("{0}\\Columns\\{1}\\Index", SettingsPath, column.Id.ToString()));
                    if (value != null)
                    {
                        Int32 sortIndex = Convert.ToInt32(value);
                        if (sortIndex >= 0 && sortIndex < sortList.Count)
                            sortList[sortIndex] = column;
                    }
                }
                // Any exception is swallowed; widths and visibility read before it stay applied
                // because sortList holds the same objects, but the order is replaced only after
                // the loop ends.
                verticalGridColumns = sortList;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Stores each column's list position as Index, its width, and its visibility as 0 or 1,
        /// under keys per column id; LoadLayout reads the same keys back.
        /// </summary>
        public void SaveLayout(ExternalSettings settingsNode)
        {
            // Runs before the null check, so widths the user dragged in the grid are copied into
            // verticalGridColumns even when nothing is saved.
            UpdateGridLayout();
            if (settingsNode == null) return;
            for (int i = 0; i < verticalGridColumns.Count; i++)
            {
                VerticalGridColumn column = verticalGridColumns[i];
                settingsNode.SetValue(String.Format("{0}\\Columns\\{1}\\Index", SettingsPath, column.Id.ToString()), i);
                settingsNode.SetValue(String.Format("{0}\\Columns\\{1}\\Width", SettingsPath, column.Id.ToString()), column.Width);
                settingsNode.SetValue(String.Format("{0}\\Columns\\{1}\\Visible", SettingsPath, column.Id.ToString()), Convert.ToInt32(column.Visible));
            }
        }

        /// <summary>
        /// Copies each header cell's current width back to the definition whose id is in the column
        /// Tag set by CreateGrid; columns without a header cell or Tag are skipped.
        /// </summary>
        private void UpdateGridLayout()
        {
            for (int i = 0; i < VerticalGrid.ColumnsCount; i++)
            {
                if (VerticalGrid[0, i].Column != null)
                {
                    object value = VerticalGrid[0, i].Column.Tag;
                    if (value != null)
                    {
                        VerticalGridColumn column = verticalGridColumns.Find(delegate(VerticalGridColumn searchColumn)
                        {
                            return searchColumn.Id == (Int32)value;
                        });
                        if (column != null)
                            column.Width = VerticalGrid[0, i].Column.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: RowsCount must be counted before CreateGrid resizes the grid, and
        /// RowObjects must be empty before LoadGrid inserts into it.
        /// </summary>
        private void ReInitialize(MediaGridView mediaGridView, int dayColumnIndex)
        {
            MediaGridView = mediaGridView;
            Component = (MediaPlannerControl)MediaGridView.MediaGrid.Component;
            CurrentDayColumnIndex = dayColumnIndex;
            RowsCount = GetMaxRowsCount();

            RowObjects.Clear();

            // The title date comes from the block in media grid row 0 of the day column; when that
            // block is missing the placeholder text is shown.
            GridBlock block = MediaGridView.GetBlock(CurrentDayColumnIndex, 0);
            headerText.Text = String.Format(Properties.Resources.Str_VG_AdvertScheduleOn,
                    block != null ? block.Date.ToShortDateString() : "XX:XX:XXXX");

            CreateGrid();

            LoadGrid();
        }

        /// <summary>
        /// Maps a grid row to a vertical scroll value proportionally: with Maximum 1000 and 50 grid
        /// rows, row 10 gives 200. Results are clamped to Maximum, and -1 keeps the current value.
        /// </summary>
        private int GetVerticalScrollValueByPosition(int row)
        {
            if (row == -1) return VerticalGrid.VScrollBar.Value;
            int scrollValue = (VerticalGrid.VScrollBar.Maximum * row) / VerticalGrid.RowsCount;
            return (scrollValue < VerticalGrid.VScrollBar.Maximum) ? scrollValue : VerticalGrid.VScrollBar.Maximum;
        }

        /// <summary>
        /// Selects the header row of the block in media grid row 'row' of day 'column', or, when
        /// spot is given, the first spot row after that header whose spot or one of its replacement
        /// spots has the same hash code, then scrolls there. A different day first rebuilds the
        /// grid.
        /// </summary>
        public void SetCursorPosition(int row, int column, Phonogram spot)
        {
            if (CurrentDayColumnIndex != column)
                ReInitialize(MediaGridView, column);
            VerticalGrid.Selection.ResetSelection(false);
            int currentVerticalRow = VerticalGrid.Selection.ActivePosition.Row;
            // Row 0 is the column header and has no RowObjects entry, hence the i > 0 guards.
            for (int i = 0; i < VerticalGrid.RowsCount; i++)
            {
                object value = i > 0 ? RowObjects[i - 1] : null;
                if (value != null && value is BlockRow)
                {
                    BlockRow blockRow = (BlockRow)value;
                    if (blockRow.type == BlockRowType.Header && blockRow.row == row)
                    {
                        // When the header row is already selected nothing is reselected and the
                        // grid only scrolls to it.
                        if (!VerticalGrid.Selection.IsSelectedRow(i))
                        {
                            if (spot == null)
                            {
                                VerticalGrid.Selection.SelectRow(i, true);
                                VerticalGrid.Selection.FocusRow(i);
                                break;
                            }
                            // Continues from the header row; if no row matches, i ends at
                            // RowsCount and the scroll goes to Maximum.
                            while (i < VerticalGrid.RowsCount)
                            {
                                value = i > 0 ? RowObjects[i - 1] : null;
                                if (value != null && value is ReferenceSet<Phonogram>.ReferenceItem)
                                {
                                    ReferenceSet<Phonogram>.ReferenceItem spotRef = (ReferenceSet<Phonogram>.ReferenceItem)value;
                                    if (spotRef.Value.GetHashCode() == spot.GetHashCode())
                                    {
                                        VerticalGrid.Selection.SelectRow(i, true);
                                        VerticalGrid.Selection.FocusRow(i);
                                        break;
                                    }
                                    List<ReplacementSpot> replacementSpots = spotRef.Value.SubstSpots;
                                    if (replacementSpots.Exists(replSpot => replSpot.Spot.GetHashCode() == spot.GetHashCode()))
                                    {
                                        VerticalGrid.Selection.SelectRow(i, true);
                                        VerticalGrid.Selection.FocusRow(i);
                                        break;
                                    }
                                }
                                i++;
                            }
                        }
                        currentVerticalRow = i;
                        break;
                    }
                }
            }
            VerticalGrid.VScrollBar.Value = GetVerticalScrollValueByPosition(currentVerticalRow);
        }

        /// <summary>
        /// A spot is shown when its media plan is the one being edited, when it belongs to a
        /// multi-local plan past Reserved status on the same schedule, or when its plan is past
        /// Reserved and the reference carries the current schedule id as a parameter.
        /// </summary>
        private bool IsSpotShow(ReferenceSet<Phonogram>.ReferenceItem spotRef)
        {
            // progress + prelimiary
            if (spotRef.Value.MediaPlan == MediaGridView.MediaPlan) return true;
            // for reserve + released if contains in all days
            if (spotRef.Value.MediaPlan.Status <= MediaPlanStatus.Reserved && spotRef.Value.MediaPlan == MediaGridView.MediaPlan)
                return true;
            // multilocal + released + contains in spot schedules
            if (spotRef.Value.MediaPlan.PlanType == MediaPlanType.MultiLocal
                && spotRef.Value.MediaPlan.Status > MediaPlanStatus.Reserved
                && spotRef.Value.MediaPlan.Schedule.Id == MediaGridView.MediaPlan.Schedule.Id)
                return true;
            // all mediaplans + contains spot schedules
            bool contains = spotRef.ContainsParam(MediaGridView.MediaPlan.Schedule.Id);
            // At or below Reserved, a spot of another plan stays hidden even when its reference
            // carries the schedule id.
            if (spotRef.Value.MediaPlan.Status > MediaPlanStatus.Reserved)
            {
                if (contains) return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps spot references that carry the current schedule id and are either version 1 or the
        /// current version of the plan being edited, then sorts them for that schedule. FindAll
        /// returns a new list, so the block's own list keeps its order.
        /// </summary>
        private List<ReferenceSet<Phonogram>.ReferenceItem> GetActualSpots(GridBlock block)
        {
            Int32 scheduleId = MediaGridView.MediaPlan.Schedule.Id;
            List<ReferenceSet<Phonogram>.ReferenceItem> list = block.Phonograms.FindAll(x => 
                   ((x.Version == MediaGridView.CurrentVersion && x.Value.MediaPlan.Id == MediaGridView.MediaPlan.Id)
                        || x.Version == 1)
                && x.ContainsParam(scheduleId));
            // The spot number column in LoadGrid follows this order.
            list.Sort((itemLeft, itemRight) => { return SpotsSorter.SortStaticCompare(MediaGridView.MediaPlan.Schedule, itemLeft, itemRight); });
            return list;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Counts the rows LoadGrid will write: for each visible media grid row with a block in
        /// this day, one row per shown spot plus a header and a footer. Blocks with 3 and 0 shown
        /// spots give 3+2+0+2 = 7. Any change to the filters here must be matched in LoadGrid.
        /// </summary>
        private int GetMaxRowsCount()
        {
            int rowsCount = 0;
            for (int i = 0; i != MediaGridView.Rows.Count; ++i)
            {
                if (!MediaGridView.RowVisible(i))
                    continue;
                GridBlock block = MediaGridView.GetBlock(CurrentDayColumnIndex, i);
                if (block == null)
                    continue;
                List<ReferenceSet<Phonogram>.ReferenceItem> spotRefs = GetActualSpots(block);
                foreach (ReferenceSet<Phonogram>.ReferenceItem spotRef in spotRefs)
                {
                    if (IsSpotShow(spotRef))
                        ++rowsCount;
                }
                // Header and footer rows of the block.
                rowsCount += 2;
            }
            return rowsCount;
        }

        private void CreateGrid()
        {
            // Обновим информацию о состоянии колонок перед их удалением.
            UpdateGridLayout();

            // One extra row for the column header at row 0.
            VerticalGrid.Redim(RowsCount + 1, ColumnsCount);
            VerticalGrid.FixedColumns = 1;
            // One frozen column for the block time and one frozen row for the column headers.
            VerticalGrid.FixedRows = 1;
            int row, col;
            // Удаление всех строк кроме первой, которая является строкой заголовка
            for (row = 0; row < VerticalGrid.RowsCount; ++row)
            {
                for (col = 0; col < VerticalGrid.ColumnsCount; ++col)
                {
                    // When the header row exists it is kept and only data cells are cleared; on
                    // the first build every cell, row 0 included, is cleared and the headers are
                    // built below.
                    if (row != 0 || VerticalGrid[0, 0] == null)
                        VerticalGrid[row, col] = null;
                }
            }
            // Уже добавлен
            if (VerticalGrid[0, 0] != null)
                return;
            // From here runs only on the first build, when cell [0, 0] was empty; later rebuilds
            // keep the existing headers and column menu.
            int index = 0;
            columnsContextMenu.Items.Clear();
            // The first menu item opens the column order dialog; one checkable item per column
            // follows the separator.
            ToolStripMenuItem sortItem = new ToolStripMenuItem(Properties.Resources.Str_VG_ColumnSort);
            sortItem.Click += OnColumnSortItemClick;
            columnsContextMenu.Items.Add(sortItem);
            columnsContextMenu.Items.Add(new ToolStripSeparator());
            foreach (VerticalGridColumn verticalGridColumn in verticalGridColumns)
            {
                VerticalGrid[0, index] = CreateColumnHeader(verticalGridColumn.Name, DevAge.Drawing.ContentAlignment.MiddleCenter);
                VerticalGrid[0, index].Column.Width = verticalGridColumn.Width;
                VerticalGrid[0, index].Column.Visible = verticalGridColumn.Visible;
                // Tag carries the column id, which UpdateGridLayout uses to map grid columns back
                // to definitions.
                VerticalGrid[0, index].Column.Tag = verticalGridColumn.Id;

                ToolStripMenuItem item = new ToolStripMenuItem(verticalGridColumn.Name);
                item.Checked = verticalGridColumn.Visible;
                item.CheckOnClick = true;
                item.Click += OnColumnVisibleItemClick;
                // Tag holds the grid column index at build time, read back by
                // OnColumnVisibleItemClick.
                item.Tag = index;
                columnsContextMenu.Items.Add(item);

                ++index;
            }
        }

        /// <summary>
        /// Column header cell used both for the real column headers and for block time, title and
        /// footer rows, with user sorting off and resizing on.
        /// </summary>
        private SourceGrid.Cells.ColumnHeader CreateColumnHeader(string name, DevAge.Drawing.ContentAlignment align)
        {
            SourceGrid.Cells.ColumnHeader header = new SourceGrid.Cells.ColumnHeader(name);
            header.AutomaticSortEnabled = false;
            header.ResizeEnabled = true;

            var headerView = new SourceGrid.Cells.Views.Cell();
            headerView.TextAlignment = align;
            headerView.BackColor = Color.FromKnownColor(KnownColor.Control);
            headerView.ForeColor = Color.Black;
            header.View = headerView;

            return header;
        }

        /// <summary>
        /// Plain text cell with the given alignment.
        /// </summary>
        private SourceGrid.Cells.Cell CreateCell(string text, DevAge.Drawing.ContentAlignment align)
        {
            SourceGrid.Cells.Cell cell = new SourceGrid.Cells.Cell(text);
            cell.View.TextAlignment = align;

            return cell;
        }

        /// <summary>
        /// True when a conflict of the given type has the key itself or holds it in its group.
        /// </summary>
        private bool ConflictExists(List<ConflictBlock> conflicts, int conflictKey, Conflicts type)
        {
            return conflicts.Exists(item => (item.Key == conflictKey || item.ContainsInGroup(conflictKey)) && item.ConflictType == type);
        }

        /// <summary>
        /// Builds the conflicts cell for one spot: for each conflict type listed in settings, in
        /// that order, that applies to the spot key, one icon anchored from the left, each 15
        /// pixels further right, so two conflicts give icons at 0 and 15. No matching conflict
        /// gives an empty cell.
        /// </summary>
        private SourceGrid.Cells.Cell CreateCell(int spotHash, List<ConflictBlock> conflicts)
        {
            SourceGrid.Cells.Cell cell = new SourceGrid.Cells.Cell();

            // Icons ------------------------
            SourceGrid.Cells.Views.MultiImages view = new SourceGrid.Cells.Views.MultiImages();
            view.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;

            int index = 0;
            foreach (ConflictValue itemValue in Component.Settings.VisibleConflicts)
            {
                if (!ConflictExists(conflicts, spotHash, itemValue.Conflict))
                    continue;
                Bitmap icon = GridBlockConflictIcon.GetIcon(itemValue.Conflict);
                view.SubImages.Add(new DevAge.Drawing.VisualElements.Image(icon));
                view.SubImages[view.SubImages.Count - 1].AnchorArea = new DevAge.Drawing.AnchorArea(index, Single.NaN, Single.NaN, Single.NaN, false, true);
                index += 15;
            }
            cell.View = view;

            return cell;
        }

        /// <summary>
        /// Any placement not listed, such as ClockBound, gets no icon.
        /// </summary>
        private Bitmap GetIconByPositionType(TrailerPlacementMethod placementMethod)
        {
            switch (placementMethod)
            {
                case TrailerPlacementMethod.Unbound: // Свободное размещение
                    return Properties.Resources.C_0;
                case TrailerPlacementMethod.FirstInBlock: // Привязан к первым оставшимся
                    return Properties.Resources.C_1;
                case TrailerPlacementMethod.SecondInBlock: // Привязан ко вторым оставшимся
                    return Properties.Resources.C_2;
                case TrailerPlacementMethod.ThirdInBlock: // Привязан к третьим оставшимся
                    return Properties.Resources.C_3;
                case TrailerPlacementMethod.LastInBlock: // Привязан к последним
                    return Properties.Resources.C_4;
            }
            return null;
        }

        /// <summary>
        /// Only multi-local plans get an icon; null and other plan types give none.
        /// </summary>
        private Bitmap GetIconByMediaplanType(MediaPlan mediaPlan)
        {
            if (mediaPlan == null)
                return null;
            if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
                return Properties.Resources.A;
            return null;
        }

        /// <summary>
        /// Draws a 13 by 13 swatch with a one-pixel light grey border and the given colour filling
        /// the inner 11 by 11 pixels.
        /// </summary>
        private Bitmap GetIconByColor(Color color)
        {
            int width = 13;
            int height = 13;
            Bitmap bitmap = new Bitmap(width, height);
            for (int x = 0; x < width; ++x)
            {
                for (int y = 0; y < height; ++y)
                {
                    if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
                        bitmap.SetPixel(x, y, Color.FromArgb(192, 192, 192));
                    else
                        bitmap.SetPixel(x, y, color);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Fills rows from grid row 1 in media grid row order, writing for each block a header row,
        /// one row per shown spot and a footer row, and inserting the matching RowObjects entry at
        /// the row index minus one. Spot cells go to the grid column found by id, so column order
        /// comes from verticalGridColumns.
        /// </summary>
        private void LoadGrid()
        {
            Font fnt = new Font(this.Font.FontFamily, 8.0f, FontStyle.Bold);

            int row = 1;
            // Counts visible media grid rows, including ones whose block is missing in this day,
            // and is stored as BlockRow.mappingRow.
            int mappingRow = -1;

            // Static block value for the plan's network, subtracted from each block's available
            // duration in the footer.
            int staticValue = MediaPlanUtils.GetStaticBlockValue(MediaGridView.MediaPlan.Network.Id,
                new List<StaticBlock>(Component.Settings.StaticSpotsInBlock.ToArray()));

            for (int i = 0; i < MediaGridView.Rows.Count; i++)
            {
                // Hidden media grid rows produce no grid rows, as in GetMaxRowsCount.
                if (!MediaGridView.RowVisible(i))
                    continue;
                ++mappingRow;

                GridBlock block = MediaGridView.GetBlock(CurrentDayColumnIndex, i);

                // A row without a block in this day produces no grid rows but has already advanced
                // mappingRow.
                if (block == null)
                    continue;

                // Заголовок блока
                List<ReferenceSet<Phonogram>.ReferenceItem> spotList = GetActualSpots(block);

                VerticalGrid[row, 0] = CreateColumnHeader(block.DateTime.ToShortTimeString(), DevAge.Drawing.ContentAlignment.MiddleCenter);
                VerticalGrid[row, 0].View.Font = fnt;

                // The Tag and the RowObjects entry are separate BlockRow objects with equal
                // fields.
                VerticalGrid.Rows[row].Tag = new BlockRow(i, mappingRow, CurrentDayColumnIndex, BlockRowType.Header);
                RowObjects.Insert(row - 1, new BlockRow(i, mappingRow, CurrentDayColumnIndex, BlockRowType.Header));
                
                List<Phonogram> phonograms = new List<Phonogram>();
                foreach (ReferenceSet<Phonogram>.ReferenceItem spotRef in spotList)
                {
                    if (IsSpotShow(spotRef))
                        phonograms.Add(spotRef.Value);
                }

                // Заголовок ------------
                TimeSpan tsHeader = new TimeSpan(0, 0, (block.Duration / 1000));
                // tsHeader is the block duration in whole seconds; ToString gives hh:mm:ss and
                // Substring(3) drops the hours, so 150000 ms shows as 02:30.
                string headerItem = String.Format(Properties.Resources.Str_VG_Title1,
                    MediaPlannerUtils.GridBlockTypeToString(block.Type), tsHeader.ToString().Substring(3));
                // Named blocks use the second title format, which also carries the name.
                if (!String.IsNullOrEmpty(block.Name))
                    headerItem = String.Format(Properties.Resources.Str_VG_Title2, MediaPlannerUtils.GridBlockTypeToString(block.Type), block.Name, tsHeader.ToString().Substring(3));
                VerticalGrid[row, 1] = CreateColumnHeader(headerItem, DevAge.Drawing.ContentAlignment.MiddleLeft);
                VerticalGrid[row, 1].View.Font = fnt;
                // The title spans every column after the time column.
                VerticalGrid[row, 1].ColumnSpan = ColumnsCount - 1;

                ++row;

                VerticalGrid[row, 0] = CreateCell("", DevAge.Drawing.ContentAlignment.MiddleCenter);
                // The empty time-column cell spans the spot rows and the footer row, so a block
                // with 2 shown spots spans 3 rows.
                VerticalGrid[row, 0].RowSpan = phonograms.Count + 1;

                List<ConflictBlock> conflicts = MediaGridView.GetConflicts(i, CurrentDayColumnIndex);

                int index = 1;

                // Same filter as the phonograms list above, so the spot rows match the RowSpan.
                foreach (ReferenceSet<Phonogram>.ReferenceItem spotRef in spotList)
                {
                    if (!IsSpotShow(spotRef))
                        continue;
                    PhonogramRelease release = MediaGridView.ConvertPhRefToPhRelease(spotRef);
                    // Ролик
                    VerticalGrid[row, GetGridColumnIndexPosById(1)] = CreateCell("" + index++, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    // The description column shows the plan identifier only for spots of the plan
                    // being edited; others stay blank.
                    VerticalGrid[row, GetGridColumnIndexPosById(2)] = CreateCell(release.MediaPlan.Id == MediaGridView.MediaPlan.Id ? release.PlanIdentifier : "", DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(3)] = CreateCell(release.Text, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(4)] = CreateCell("" + release.Duration, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(5)] = CreateCell("" + release.Type, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(6)] = CreateCell(release.Text, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(7)] = CreateCell(release.MediaPlanName, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(8)] = CreateCell("", DevAge.Drawing.ContentAlignment.MiddleCenter);
                    // The image is set after the cell is created, so the cell shows only the
                    // placement icon.
                    VerticalGrid[row, GetGridColumnIndexPosById(8)].Image = GetIconByPositionType(release.PlacementMethod);
                    VerticalGrid[row, GetGridColumnIndexPosById(9)] = CreateCell(release.MediaPlanStatus, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(10)] = CreateCell(release.ReleasedText, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(11)] = CreateCell("" + release.ReleasedDate, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(12)] = CreateCell(release.BonusText, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(13)] = CreateCell(release.Activity, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(14)] = CreateCell(release.Vocal, DevAge.Drawing.ContentAlignment.MiddleCenter);
                    // The payment column shows a swatch of the plan's payment colour, or nothing
                    // when the plan has no payment.
                    VerticalGrid[row, GetGridColumnIndexPosById(15)] = CreateCell("", DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(15)].Image = release.Phonogram.MediaPlan.Payment != null ? 
                        GetIconByColor(release.Phonogram.MediaPlan.Payment.Color) : null;
                    VerticalGrid[row, GetGridColumnIndexPosById(16)] = CreateCell("", DevAge.Drawing.ContentAlignment.MiddleCenter);
                    VerticalGrid[row, GetGridColumnIndexPosById(16)].Image = GetIconByMediaplanType(release.Phonogram.MediaPlan);
                    // Conflicts are keyed by the phonogram hash code.
                    VerticalGrid[row, GetGridColumnIndexPosById(17)] = CreateCell(release.Phonogram.GetHashCode(), conflicts);

                    // Spot rows get a Middle BlockRow in Tag, so block lookups work on them, while
                    // RowObjects holds the spot reference itself.
                    VerticalGrid.Rows[row].Tag = new BlockRow(i, mappingRow, CurrentDayColumnIndex, BlockRowType.Middle);
                    RowObjects.Insert(row - 1, spotRef);
                    ++row;
                }

                // Подвал
                int blockSpotsDuration = MediaGridView.GetPhonogramsDuration(phonograms, false);
                // Footer totals in milliseconds: available time is the block duration, minus its
                // run time when the setting is on, minus the static value, and diff is available
                // time minus the shown spots' duration. With duration 180000, setting off, static
                // 0 and spots 150000, diff is 30000 and the footer shows 02:30 and 00:30.
                int fullDuration = Component.Settings.UseStaticSpotsInBlockCheck ? (block.Duration - block.RunTime) : block.Duration;
                fullDuration -= staticValue;
                int diffDuration = fullDuration - blockSpotsDuration;
                int spotsDuration = block.Duration - diffDuration;
                // An overfull block gives a negative diff, shown with a leading minus: spots of
                // 200000 in that block give -00:20 and a total of 03:20.
                bool minus = diffDuration < 0;
                if (minus) diffDuration *= -1;
                // spotsDuration is block.Duration minus diff, rounded to whole seconds for
                // display.
                TimeSpan tsFullDuration = new TimeSpan(0, 0, (int)Math.Round(spotsDuration / 1000.0));
                TimeSpan tsDiff = new TimeSpan(0, 0, (int)Math.Round(diffDuration / 1000.0));
                string diff = String.Format("{0}", tsDiff.ToString().Substring(3));
                if (minus) diff = String.Format("-{0}", diff);
                // Подвал ---------------
                string footerItem = String.Format(Properties.Resources.Str_VG_Title3, tsFullDuration.ToString().Substring(3), diff);
                VerticalGrid[row, 1] = CreateColumnHeader(footerItem, DevAge.Drawing.ContentAlignment.MiddleLeft);
                VerticalGrid[row, 1].ColumnSpan = ColumnsCount - 1;
                VerticalGrid.Rows[row].Tag = new BlockRow(i, mappingRow, CurrentDayColumnIndex, BlockRowType.Footer);
                RowObjects.Insert(row - 1, new BlockRow(i, mappingRow, CurrentDayColumnIndex, BlockRowType.Footer));
                ++row;
            }
            VerticalGrid.Invalidate();
        }

        /// <summary>
        /// A left or right click on a cell focuses it and updates the toolbar; a right click then
        /// opens the spot menu on spot rows or the column menu on other rows. A click of any button
        /// outside the cells opens the column menu.
        /// </summary>
        private void OnGridMouseClick(object sender, MouseEventArgs e)
        {
            Point clickLocation = new Point(e.X, e.Y);
            var position = VerticalGrid.PositionAtPoint(clickLocation);
            if (position != Position.Empty)
            {
                VerticalGrid.Selection.Focus(position, true);
                bool positionValid = ChangeTooltipButtonState(position);

                if (e.Button == MouseButtons.Right)
                {
                    if (positionValid)
                    {
                        gridContextMenu.Show(VerticalGrid, clickLocation);
                        return;
                    }
                }

                if (e.Button == MouseButtons.Right && !positionValid)
                {
                    columnsContextMenu.Show(VerticalGrid, clickLocation);
                    return;
                }
                return;
            }
            columnsContextMenu.Show(VerticalGrid, clickLocation);
        }

        /// <summary>
        /// Enables add, play and open-plan on any spot row, and remove, properties and status only
        /// for spots of the plan being edited; read-only mode then turns off all but play and
        /// open-plan. Returns whether the row holds a spot; the column header row and an empty
        /// position return false without touching the buttons.
        /// </summary>
        private bool ChangeTooltipButtonState(Position currentPos)
        {
            if (currentPos == Position.Empty) return false;
            if (currentPos.Row == 0) return false;

            // Row 0 was handled above, so the index is never -1 here.
            object rowObject = RowObjects[currentPos.Row - 1];

            bool state = rowObject != null && rowObject is ReferenceSet<Phonogram>.ReferenceItem;
            addBtn.Enabled = playBtn.Enabled = openMediaplan.Enabled = state;
            removeBtn.Enabled = propertiesBtn.Enabled = SpotStatus.Enabled = state
                && ((ReferenceSet<Phonogram>.ReferenceItem)rowObject).Value.MediaPlan == MediaGridView.MediaPlan;

            if (ReadOnlyState)
            {
                addBtn.Enabled = removeBtn.Enabled = propertiesBtn.Enabled = SpotStatus.Enabled = false;
            }

            return state;
        }

        /// <summary>
        /// The flag brackets the event so IsCursorPositionChanged reports true only while listeners
        /// run.
        /// </summary>
        private void OnVerticalGridSelectionChanged(object sender, RangeRegionChangedEventArgs e)
        {
            CursorPositionChangedProcess = true;
            ChangeTooltipButtonState(VerticalGrid.Selection.ActivePosition);
            CursorPositionChanged(VerticalGrid.Selection.ActivePosition);
            CursorPositionChangedProcess = false;
        }

        /// <summary>
        /// Prefers the row Tag, so spot rows report their block too; row 0 and empty positions
        /// raise nothing.
        /// </summary>
        private void CursorPositionChanged(Position currentPos)
        {
            if (currentPos == Position.Empty) return;
            if (currentPos.Row == 0) return;
            object rowObject = VerticalGrid.Rows[currentPos.Row].Tag;
            if (rowObject == null)
                rowObject = RowObjects[currentPos.Row - 1];
            if (rowObject == null) return;
            if (!(rowObject is BlockRow)) return;
            BlockRow blockRow = (BlockRow)rowObject;
            
            if (OnCursorPositionChangedEvent != null)
                OnCursorPositionChangedEvent(blockRow.row, CurrentDayColumnIndex);
        }
        private void OnVerticalGridMouseDown(object sender, MouseEventArgs e)
        {
            Point clickLocation = new Point(e.X, e.Y);
            currentPositionAfterMouseDown = VerticalGrid.PositionAtPoint(clickLocation);
        }

        /// <summary>
        /// Stops the selection auto-scroll when the last press was on the column header row or
        /// outside the cells, whose rows are below 1.
        /// </summary>
        private void OnVerticalGridScrollPositionChanged(object sender, ScrollPositionChangedEventArgs e)
        {
            if (currentPositionAfterMouseDown.Row < 1)
                AutoScrollEnable(VerticalGrid, false);
        }

        /// <summary>
        /// Rebuilds from the same view and day while keeping the scroll value and reselecting the
        /// row index that was active before.
        /// </summary>
        private void UpdateGrid()
        {
            Position pos = VerticalGrid.Selection.ActivePosition;
            // Read before ReInitialize, which resizes the grid and can move the scroll.
            int vScrollValue = VerticalGrid.VerticalScroll.Value;
            ReInitialize(MediaGridView, CurrentDayColumnIndex);
            // Позиция не меняется, хотя из за особенностей новой обертки это может быть неверным на больших объемах.
            VerticalGrid.VerticalScroll.Value = vScrollValue;
            if (pos != Position.Empty)
                VerticalGrid.Selection.SelectRow(pos.Row, true);
        }

        /// <summary>
        /// A null view is ignored and leaves the current one in place.
        /// </summary>
        public void UpdateGrid(MediaGridView mediaGridView)
        {
            if (mediaGridView == null) return;

            MediaGridView = mediaGridView;
            Component = (MediaPlannerControl)MediaGridView.MediaGrid.Component;

            UpdateGrid();
        }

        /// <summary>
        /// Only drops the reference; the rows already shown stay.
        /// </summary>
        public void ClearMediaGrid()
        {
            MediaGridView = null;
        }

        private ReferenceSet<Phonogram>.ReferenceItem GetActiveCellSpotRef()
        {
            return GetSelectedCellSpotRef(VerticalGrid.Selection.ActivePosition);
        }

        /// <summary>
        /// Uses RowObjects only, so header rows, footer rows and row 0 give null.
        /// </summary>
        private ReferenceSet<Phonogram>.ReferenceItem GetSelectedCellSpotRef(Position position)
        {
            if (position == Position.Empty) return null;
            if (position.Row == 0) return null;
            object rowObject = RowObjects[position.Row - 1];
            if (rowObject == null) return null;
            if (!(rowObject is ReferenceSet<Phonogram>.ReferenceItem)) return null;
            return (ReferenceSet<Phonogram>.ReferenceItem)rowObject;
        }

        /// <summary>
        /// Searches downward from the start row, in the same column, for a row whose spot reference
        /// has the same Id; used to find a spot again after a rebuild.
        /// </summary>
        private Position GetPositionBySpotRef(Position startPosition, ReferenceSet<Phonogram>.ReferenceItem spotRef)
        {
            if (startPosition == Position.Empty || spotRef == null) return Position.Empty;
            for (int i = startPosition.Row; i < VerticalGrid.Rows.Count; ++i)
            {
                Position pos = new Position(i, startPosition.Column);
                ReferenceSet<Phonogram>.ReferenceItem rowSpotRef = GetSelectedCellSpotRef(pos);
                if (rowSpotRef != null && rowSpotRef.Id == spotRef.Id)
                    return pos;
            }
            return Position.Empty;
        }

        private BlockRow GetActiveCellBlockRow()
        {
            return GetSelectedCellBlockRow(VerticalGrid.Selection.ActivePosition);
        }

        /// <summary>
        /// Checks the row Tag first and falls back to RowObjects, so it returns the block of
        /// header, spot and footer rows alike.
        /// </summary>
        private BlockRow GetSelectedCellBlockRow(Position position)
        {
            if (position == Position.Empty) return null;
            int posRow = position.Row;
            object rowObject = VerticalGrid.Rows[posRow].Tag;
            if (rowObject == null)
                rowObject = RowObjects[posRow - 1];
            if (rowObject == null) return null;
            if (!(rowObject is BlockRow)) return null;
            return (BlockRow)rowObject;
        }

        /// <summary>
        /// Walks upward from the start row to the nearest block header row.
        /// </summary>
        private Position GetHeaderBlockPosition(Position startPosition)
        {
            if (startPosition == Position.Empty) return Position.Empty;
            for (int i = startPosition.Row; i >= 0; --i)
            {
                object rowObject = VerticalGrid.Rows[i].Tag;
                if (rowObject == null)
                    rowObject = RowObjects[i - 1];
                if (rowObject != null && rowObject is BlockRow)
                {
                    BlockRow blockRow = (BlockRow)rowObject;
                    if (blockRow.type == BlockRowType.Header)
                        return new Position(i, startPosition.Column);
                }
            }
            return Position.Empty;
        }

        #endregion

        #region Tooltip button and menu items click

        private void openMediaplan_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
            if (spotRef == null) return;
            Component.OpenMediaPlan(spotRef.Value.MediaPlan);
        }

        private void playBtn_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
            if (spotRef == null) return;

            // Each external phonogram of the spot is sent to the player by id with this control's
            // window handle. A missing file shows a warning and stops the loop, so files listed
            // before it have already been sent.
            foreach (IPhonogramItem spotItem in spotRef.Value.GetExternalPhomograms())
            {
                ExternalPhonogram spot = (ExternalPhonogram)spotItem;
                if (spot == null) continue;
                // A null name becomes empty, so File.Exists fails and the warning shows.
                String fileName = spot.FileName != null ? spot.FileName.Trim() : String.Empty;
                if (!File.Exists(fileName))
                {
		    System.Windows.Forms.MessageBox.Show(Properties.Resources.Str_SpotNotExist,
                                    Properties.Resources.Str_Warning,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Component.CallbackTable.PlayTrailer(Handle.ToInt32(), spot.Id);
            }
        }

        private void addBtn_Click(object sender, EventArgs e)
        {
            // Without a subscriber the click does nothing and the grid is not rebuilt.
            if (AddTrailer != null)
            {
                AddTrailer(this, EventArgs.Empty);
                UpdateGrid();
            }
        }

        private void propertiesBtn_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
            if (spotRef == null) return;

            // Edits the spot's local copy for the current schedule; a cancelled dialog changes
            // nothing.
            Phonogram spot = spotRef.Value.GetLocalSpot(MediaGridView.MediaPlan.Schedule);
            if (!PhonogramInput.Edit(Component, spot, ParentForm))
                return;
            Component.DataAccessor.UpdatePhonogramAtrributes(spot);

            // The main grid is refreshed before this one, which reads its data.
            MediaGridView.UpdateGrid();
            UpdateGrid();
        }

        private void removeBtn_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
            if (spotRef == null) return;
            BlockRow blockRow = GetActiveCellBlockRow();
            if (blockRow == null) return;

            // Removes the spot's version from the block of the active row; on failure the grid is
            // left as it is.
            if (!MediaGridView.RemoveTrailer(blockRow.row, blockRow.column, spotRef.Value, spotRef.Version, true))
                return; // Невозможное состояние с текущей ячейкой.

            UpdateGrid();
        }

        /// <summary>
        /// A null block row or spot makes the call a no-op.
        /// </summary>
        private void SetPhonogramReleased(BlockRow blockRow, ReferenceSet<Phonogram>.ReferenceItem spotRef, bool value)
        {
            if (blockRow == null) return;
            if (spotRef == null) return;
            MediaGridView.SetSpotReleased(blockRow.row, blockRow.column, spotRef, value);
            UpdateGrid();
        }

        private void setNotReleasedBtn_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
            BlockRow blockRow = GetActiveCellBlockRow();
            SetPhonogramReleased(blockRow, spotRef, false);
        }

        private void setReleasedBtn_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
            BlockRow blockRow = GetActiveCellBlockRow();
            SetPhonogramReleased(blockRow, spotRef, true);
        }

        private void setAsBonused_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
            if (spotRef == null) return;
            BlockRow blockRow = GetActiveCellBlockRow();
            if (blockRow == null) return;
            MediaGridView.SetSpotBonusState(blockRow.row, blockRow.column, spotRef, true);
            UpdateGrid();
        }

        private void setAsNotBonused_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
            if (spotRef == null) return;
            BlockRow blockRow = GetActiveCellBlockRow();
            if (blockRow == null) return;
            MediaGridView.SetSpotBonusState(blockRow.row, blockRow.column, spotRef, false);
            UpdateGrid();
        }

        /// <summary>
        /// Maps a placement menu item by its Name as set in InitializeComponent; any other name
        /// falls back to ClockBound, so renaming an item changes its placement.
        /// </summary>
        private TrailerPlacementMethod GetPlacement(string objectName)
        {
            switch (objectName)
            {
                case "ToFirstPosition":
                    return TrailerPlacementMethod.FirstInBlock;
                case "ToSecondPosition":
                    return TrailerPlacementMethod.SecondInBlock;
                case "ToThirdPosition":
                    return TrailerPlacementMethod.ThirdInBlock;
                case "ToLastPosition":
                    return TrailerPlacementMethod.LastInBlock;
                case "DoNotBound":
                    return TrailerPlacementMethod.Unbound;
                case "FreeMoveSpot":
                    return TrailerPlacementMethod.ClockBound;
            }
            return TrailerPlacementMethod.ClockBound;
        }

        private void BoundToPosition_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
            if (spotRef == null) return;
            BlockRow blockRow = GetActiveCellBlockRow();
            if (blockRow == null) return;
            // The only handlers wired to this method are the six placement menu items.
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            TrailerPlacementMethod placement = GetPlacement(menuItem.Name);

            // Taken before the rebuild, since UpdateGrid replaces all rows and the active
            // position.
            Position headerBlockPosition = GetHeaderBlockPosition(VerticalGrid.Selection.ActivePosition);

            MediaGridView.SetSpotPlacement(blockRow.row, blockRow.column, spotRef, placement);
            UpdateGrid();

            // Searches from that header row for the same spot Id and selects it again if found.
            headerBlockPosition = GetPositionBySpotRef(headerBlockPosition, spotRef);
            if (headerBlockPosition != Position.Empty)
            {
                VerticalGrid.Selection.ResetSelection(false);
                VerticalGrid.Selection.SelectRow(headerBlockPosition.Row, true);
            }
        }
        #endregion

        #region Drag & Drop

        /// <summary>
        /// Finds the MouseSelection controller on the grid and starts or stops its auto-scroll;
        /// every call in this control passes false.
        /// </summary>
        private void AutoScrollEnable(Grid grid, bool enable)
        {
            if (grid == null) return;
            if (grid.Controller == null) return;
            SourceGrid.Cells.Controllers.MouseSelection mouseSelection =
                (SourceGrid.Cells.Controllers.MouseSelection)grid.Controller.FindController(typeof(SourceGrid.Cells.Controllers.MouseSelection));
            if (mouseSelection != null)
            {
                if (enable)
                    mouseSelection.StartAutoScroll(grid);
                else mouseSelection.StopAutoScroll();
            }
        }

        /// <summary>
        /// A drag starts when the left button is held and the pointer is still over the active
        /// cell; on non-spot rows, or on any other move, auto-scroll is stopped instead.
        /// </summary>
        private void OnVerticalGridMouseMove(object sender, MouseEventArgs e)
        {
            Position currPosition = VerticalGrid.PositionAtPoint(e.Location);

            if (e.Button == MouseButtons.Left
                && VerticalGrid.Selection.ActivePosition == currPosition)
            {
                ReferenceSet<Phonogram>.ReferenceItem spotRef = GetActiveCellSpotRef();
                if (spotRef == null)
                {
                    AutoScrollEnable(VerticalGrid, false);
                    return;
                }

                VerticalGrid.AllowDrop = true;
                // Multi-selection is off during the drag and turned back on by
                // OnVerticalGridDragLeave.
                VerticalGrid.Selection.EnableMultiSelection = false;
                // DoDragDrop returns only after the drag ends; the data carries the spot reference
                // and its source cell.
                VerticalGrid.DoDragDrop(new DragDropData(spotRef, VerticalGrid.Selection.ActivePosition),
                    DragDropEffects.Move);
            }
            else
            {
                AutoScrollEnable(VerticalGrid, false);
            }
        }

        private void OnVerticalGridDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        private void OnVerticalGridDragOver(object sender, DragEventArgs e)
        {
            // Drag coordinates arrive in screen space and are converted to grid client space.
            Position currPosition = VerticalGrid.PositionAtPoint(VerticalGrid.PointToClient(new Point(e.X, e.Y)));
            if (currPosition == Position.Empty)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // The target is refused when it is outside the cells or holds no cell, when no
            // DragDropData is carried, when it is the source cell, when the spot belongs to
            // another plan, when the row has no block, or when the target block already holds the
            // same reference. An exception leaves the effect as it was.
            try
            {
                SourceGrid.Cells.Cell cell = (SourceGrid.Cells.Cell)VerticalGrid[currPosition];
                if (cell == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                DragDropData dragDropData = (DragDropData)e.Data.GetData(typeof(DragDropData));
                if (dragDropData == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                if (dragDropData.Position != Position.Empty && dragDropData.Position == currPosition)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                ReferenceSet<Phonogram>.ReferenceItem spotRef = (ReferenceSet<Phonogram>.ReferenceItem)dragDropData.Data;
                if (spotRef.Value.MediaPlan != MediaGridView.MediaPlan)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                
                BlockRow blockRow = GetSelectedCellBlockRow(currPosition);
                if (blockRow == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                GridBlock block = MediaGridView.GetBlock(blockRow.column, blockRow.row);
                if (block == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                // Если спот за текущий день уже находится в блоке.
                if (block.Phonograms.Contains(spotRef))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                e.Effect = DragDropEffects.Move;
            }
            catch (Exception)
            {
                // NOP
            }
        }

        /// <summary>
        /// Moves a spot dragged within this grid into the target block at the position of the spot
        /// under the drop point. Data without a source position is ignored. The finally block
        /// resets the effect, selection and multi-selection and stops auto-scroll on every path.
        /// </summary>
        private void OnVerticalGridDragDrop(object sender, DragEventArgs e)
        {
            try
            {
                Position currPosition = VerticalGrid.PositionAtPoint(VerticalGrid.PointToClient(new Point(e.X, e.Y)));
                if (currPosition == Position.Empty) return;

                SourceGrid.Cells.Cell cell = (SourceGrid.Cells.Cell)VerticalGrid[currPosition];
                if (cell == null) return;

                DragDropData dragDropData = (DragDropData)e.Data.GetData(typeof(DragDropData));
                if (dragDropData == null) return;

                ReferenceSet<Phonogram>.ReferenceItem spotRef = (ReferenceSet<Phonogram>.ReferenceItem)dragDropData.Data;
                if (spotRef == null) return;

                // Dropping back on the source cell does nothing.
                if (dragDropData.Position != Position.Empty && dragDropData.Position == currPosition)
                {
                    return;
                }
                if (dragDropData.Position != Position.Empty)
                {
                    BlockRow sourceBlockRow = GetSelectedCellBlockRow(dragDropData.Position);
                    if (sourceBlockRow == null) return;
                    BlockRow targetBlockRow = GetSelectedCellBlockRow(currPosition);
                    if (targetBlockRow == null) return;

                    GridBlock sourceBlock = MediaGridView.GetBlock(sourceBlockRow.column, sourceBlockRow.row);
                    if (sourceBlock == null) return;
                    GridBlock targetBlock = MediaGridView.GetBlock(targetBlockRow.column, targetBlockRow.row);
                    if (targetBlock == null) return;

                    // CanMove decides whether the spot may go to the target block; the spot is
                    // then removed from the source before it is inserted into the target.
                    if (!MediaGridView.CanMove(sourceBlock, targetBlock, spotRef))
                        return;

                    if (!MediaGridView.RemoveTrailer(sourceBlockRow.row, sourceBlockRow.column, spotRef.Value, spotRef.Version, true))
                        return; // Невозможное состояние с текущей ячейкой.

                    ReferenceSet<Phonogram>.ReferenceItem targetSpotRef = GetSelectedCellSpotRef(currPosition);
                    // The insertion index is the target spot's position in the block's full list;
                    // drops on header or footer rows, or on a spot not in that list, insert at 0.
                    int targetInsertIndex = targetSpotRef != null ? targetBlock.Phonograms.IndexOf(targetSpotRef) : 0;

                    if (!MediaGridView.AddSpotToIndex(targetBlockRow.row, targetBlockRow.column, spotRef, targetInsertIndex < 0 ? 0 : targetInsertIndex))
                        return; // Не должно после всех проверок.

                    UpdateGrid();
                }

            }
            catch (Exception ex)
            {
                // Exceptions are only written to debug output.
                Debug.WriteLine(ex.Message);
            }
            finally
            {
                e.Effect = DragDropEffects.None;
                OnVerticalGridDragLeave(sender, e);
                AutoScrollEnable(VerticalGrid, false);
            }
        }

        /// <summary>
        /// Also called after a drop, restoring the multi-selection turned off when the drag began.
        /// </summary>
        private void OnVerticalGridDragLeave(object sender, EventArgs e)
        {
            VerticalGrid.Selection.EnableMultiSelection = true;
            VerticalGrid.Selection.ResetSelection(false);
        }
        #endregion
        #region Columns setup
        /// <summary>
        /// Shows or hides the grid column at the index stored in the item Tag, and updates the
        /// definition with the same display name so SaveLayout keeps the change.
        /// </summary>
        private void OnColumnVisibleItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int index = (int)item.Tag;
            VerticalGrid[0, index].Column.Visible = item.Checked;
            VerticalGridColumn column = verticalGridColumns.Find(delegate(VerticalGridColumn gridColumn)
            {
                return gridColumn.Name == item.Text;
            });
            if (column != null)
            {
                column.Visible = item.Checked;
            }
        }

        /// <summary>
        /// Lets the user reorder every column but the block time column in ItemSorterForm; names
        /// the dialog does not return are dropped from the new list. The new order is saved at once
        /// and the grid rebuilt.
        /// </summary>
        private void OnColumnSortItemClick(object sender, EventArgs e)
        {
            List<string> items = new List<string>();
            foreach (VerticalGridColumn column in verticalGridColumns)
            {
                // Id 0 is left out of the dialog and put back first below.
                if (column.Id == 0) continue; 
                // Столбец времени блока должен быть всегда первом.
                items.Add(column.Name);
            }

            ItemSorterForm itemSorterForm = new ItemSorterForm(items);

            if (DialogResult.OK != itemSorterForm.ShowDialog())
                return;

            items = itemSorterForm.GetSortedItems();
            List<VerticalGridColumn> sortList = new List<VerticalGridColumn>();
            sortList.Add(verticalGridColumns[0]); 
            // Столбец времени блока должен быть всегда первом.
            foreach (string item in items)
            {
                VerticalGridColumn column = verticalGridColumns.Find(delegate(VerticalGridColumn gridColumn)
                {
                    return gridColumn.Name == item;
                });
                if (column != null)
                {
                    sortList.Add(column);
                }
            }
            verticalGridColumns = sortList;
            // Saved through the component's settings node before UpdateGrid rebuilds with the new
            // order.
            SaveLayout(Component.SettingsNode);
            UpdateGrid();
        }

        /// <summary>
        /// Column definition: Id is fixed and keys settings, the header Tag and cell placement;
        /// Name is the header and menu text; Width and Visible follow the user's changes.
        /// </summary>
        private class VerticalGridColumn
        {
            private int id;
            private string name;
            private int width;
            private bool visible;

            public VerticalGridColumn(int id, string name, int width, bool visible)
            {
                this.id = id;
                this.name = name;
                this.width = width;
                this.visible = visible;
            }

            public int Id
            {
                get { return id; }
                set { id = value; }
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public int Width
            {
                get { return width; }
                set { width = value; }
            }

            public bool Visible
            {
                get { return visible; }
                set { visible = value; }
            }
        }

        /// <summary>
        /// Describes a grid row: row is the media grid row index, mappingRow its index among
        /// visible rows, column the day column, and type which part of the block the row is.
        /// </summary>
        private class BlockRow
        {
            public int row;
            public int mappingRow;
            public int column;
            public BlockRowType type;

            public BlockRow(int row, int mappingRow, int column, BlockRowType type)
            {
                this.row = row;
                this.mappingRow = mappingRow;
                this.column = column;
                this.type = type;
            }
        }

        private enum BlockRowType
        {
            Header,
            Middle,
            Footer
        }

        /// <summary>
        /// Drag payload: Data holds the dragged spot reference and Position its source cell.
        /// </summary>
        internal class DragDropData
        {
            public object Data;
            public Position Position;

            public DragDropData(object data, Position position)
            {
                Data = data;
                Position = position;
            }
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Unhooks the handlers attached in the constructor and disposes the grid.
        /// </summary>
        private void Dispose()
        {
            VerticalGrid.MouseMove -= OnVerticalGridMouseMove;
            VerticalGrid.DragEnter -= OnVerticalGridDragEnter;
            VerticalGrid.DragDrop -= OnVerticalGridDragDrop;
            VerticalGrid.DragOver -= OnVerticalGridDragOver;
            VerticalGrid.DragLeave -= OnVerticalGridDragLeave;
            VerticalGrid.Dispose();
        }

        /// <summary>
        /// Runs the cleanup above only when disposing and components exists, which
        /// InitializeComponent always creates.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
