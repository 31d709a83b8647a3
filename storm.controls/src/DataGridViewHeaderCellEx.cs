/*
 * Adds a filter drop-down button to a grid column header and keeps header sorting. It is active
 * only when the grid is a DataGridViewEx bound through a BindingSource and the column is an
 * IFilterColumn with a filter type. Attaching the cell to a grid hooks the column's FilterChanged
 * and the grid's DataSourceChanged, and FilterChanged builds the popup control that matches the
 * column's filter type. Mouse handlers keep `hover` and `pushed` up to date. A press and release
 * at the same point on the button opens the hosted popup, filled with the column's distinct
 * unfiltered values. Applying or typing in the popup writes the filter back to the grid and raises
 * FilterUsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Wintellect.PowerCollections;
using System.ComponentModel;
namespace storm.controls
{
    public class DataGridViewHeaderCellEx : DataGridViewColumnHeaderCell
    {
        #region Declarations
        /// <summary>
        /// Gap in pixels between the filter button and the right edge of the header cell.
        /// </summary>
        private const int filterSpacing = 4;

        private static readonly Image filterIcon;

        /// <summary>
        /// Tracks where the mouse is over the header. SortButton marks the filter drop-down button,
        /// not a sort control.
        /// </summary>
        private enum Area
        {
            None,
            HeaderCell,
            SortButton,
        };

        /// <summary>
        /// One borderless form per header cell, reused for every opening and only hidden, never
        /// closed, by the handlers here.
        /// </summary>
        private readonly PopupForm popupForm;
        private Area hover;
        /// <summary>
        /// Current popup content. It is rebuilt by FilterChanged and is null when the column has no
        /// filter type.
        /// </summary>
        private IGridPopupControl popupControl;
        #endregion

        #region Constructors
        static DataGridViewHeaderCellEx()
        {
            // Loads the bitmap from a manifest resource embedded in this type's assembly, once for
            // all header cells.
            filterIcon = new Bitmap(typeof(DataGridViewHeaderCellEx), "img.filter1.png");
        }

        public DataGridViewHeaderCellEx()
        {
            popupForm = new PopupForm();
            popupForm.FormBorderStyle = FormBorderStyle.None;
            popupForm.ShowInTaskbar = false;
            popupForm.Deactivate += popupForm_Deactivate;
            popupForm.Hidden += popupFormHidden;
            popupForm.Applied += popupFormApplied;
            // DataGridView is still null here, so FilterChanged returns at once. The popup is
            // really built in OnDataGridViewChanged.
            FilterChanged();
        }
        #endregion

        void popupFormHidden(object sender, EventArgs e)
        {
            popupControl_Hidden(sender, e);
        }

        void popupFormApplied(object sender, EventArgs e)
        {
            popupControl_Applied(sender, e);
        }

        /// <summary>
        /// Hides the popup when it loses focus, except while a DateSelectionControl reports
        /// IsSelectValueProcess, so the popup stays open through that step.
        /// </summary>
        void popupForm_Deactivate(object sender, EventArgs e)
        {
            if (popupControl is DateSelectionControl && ((DateSelectionControl)popupControl).IsSelectValueProcess)
                return;
            popupForm.Hide();
        }
        /// <summary>
        /// Reserves 20 px on the right of the header content so the text does not run under the 17
        /// px button. Without the button the padding is cleared.
        /// </summary>
        private void AdjustPadding()
        {
            if (ShowFilter)
                Style.Padding = new Padding(0, 0, 20, 0);
            else
                Style.Padding = Padding.Empty;
        }

        /// <summary>
        /// All checks must pass. Later code casts DataSource to BindingSource and the grid to
        /// DataGridViewEx, relying on this gate.
        /// </summary>
        public bool ShowFilter
        {
            get
            {
                if (DataGridView == null || DataGridView.DataSource == null)
                    return false;
                if (!(DataGridView is DataGridViewEx))
                    return false;
                if (!(OwningColumn is IFilterColumn))
                    return false;
                if (!(DataGridView.DataSource is BindingSource))
                    return false;

                return ((IFilterColumn)OwningColumn).FilterType != FilterType.None;
            }
        }

        private FilterType FilterType
        {
            get
            {
                return ((IFilterColumn)OwningColumn).FilterType;
            }
        }

        #region Column/grid association
        protected override void OnDataGridViewChanged()
        {
            if (DataGridView != null && OwningColumn != null && OwningColumn is IFilterColumn)
            {
                var column = (IFilterColumn)OwningColumn;
                // Removing the handlers before adding them keeps at most one subscription on the
                // current grid and column when this runs again.
                column.FilterChanged -= filteredColumn_FilterChanged;
                DataGridView.DataSourceChanged -= DataGridView_DataSourceChanged;
            }
            // Programmatic mode stops the grid from sorting on header clicks by itself, so sorting
            // only happens through SortByColumn.
            if (OwningColumn != null)
                OwningColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            AdjustPadding();
            if (DataGridView != null && OwningColumn != null && OwningColumn is IFilterColumn)
            {
                var column = (IFilterColumn)OwningColumn;
                column.FilterChanged += filteredColumn_FilterChanged;
                DataGridView.DataSourceChanged += DataGridView_DataSourceChanged;
            }
            FilterChanged();

            base.OnDataGridViewChanged();
        }

        private void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            AdjustPadding();
        }

        /// <summary>
        /// Disposes the old popup control, builds the one for the column's current FilterType, and
        /// repaints the header.
        /// </summary>
        private void FilterChanged()
        {
            if (DataGridView == null)
                return;
            // Unhooks every handler attached below before disposing, so a discarded control cannot
            // call back into this cell.
            if (popupControl != null)
            {
                popupControl.Applied -= popupControl_Applied;
                popupControl.Hidden -= popupControl_Hidden;
                if (popupControl is FilterSelectionControl)
                    ((FilterSelectionControl)popupControl).TextChangedEvent -= popupControl_TextChanged;
                popupForm.Controls.Remove(popupControl.Control);
                popupControl.Dispose();
            }

            // Columns that are not IFilterColumn fall to the None case and get no popup.
            switch (OwningColumn is IFilterColumn ? FilterType : FilterType.None)
            {
                case FilterType.Single:
                    popupControl = new ComboPopupControl();
                    break;

                case FilterType.Multiple:
                    popupControl = new CheckedPopupControl();
                    break;

                case FilterType.RegularString:
                    var x = new FilterSelectionControl();
                    x.TextChangedEvent += popupControl_TextChanged;
                    popupControl = x;
                    break;

                case FilterType.DateTime:
                    popupControl = new DateSelectionControl();
                    break;

                case FilterType.Range:
                    popupControl = new FilterRangeControl();
                    break;

                case FilterType.None:
                    popupControl = null;
                    break;
            }
            if (popupControl != null)
            {
                popupControl.Applied += popupControl_Applied;
                popupControl.Hidden += popupControl_Hidden;
                // Filling the form lets the form's Size, set in OnFilterClick, decide the
                // control's size.
                popupControl.Control.Dock = DockStyle.Fill;
                popupForm.Controls.Add(popupControl.Control);
            }
            DataGridView.InvalidateCell(this);
            AdjustPadding();
        }

        void filteredColumn_FilterChanged(object sender, EventArgs e)
        {
            FilterChanged();
        }
        #endregion

        #region Popup interaction
        private void popupControl_Hidden(object sender, EventArgs e)
        {
            popupForm.Hide();
        }

        /// <summary>
        /// Grid-wide flag. Unlike IsFilterUsed, it does not look at this column.
        /// </summary>
        public bool IsFilter
        {
            get
            {
                var grid = (DataGridViewEx)DataGridView;
                return grid.FilterSet;
            }    
        }

        /// <summary>
        /// Removes this column's filters, keyed by DataPropertyName, and notifies listeners through
        /// FilterUsed.
        /// </summary>
        public void ClearFilters()
        {
            var grid = (DataGridViewEx)DataGridView;
            grid.RemoveFilters(OwningColumn.DataPropertyName);
            var filterUsed = FilterUsed;
            if (filterUsed != null)
                filterUsed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fill writes the popup's current selection into the grid's filter before the popup
        /// closes.
        /// </summary>
        private void popupControl_Applied(object sender, EventArgs e)
        {
            var grid = (DataGridViewEx)DataGridView;
            popupControl.Fill(grid, this);
            popupForm.Hide();
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null call.
            EventHandler filterUsed = FilterUsed;
            if (filterUsed != null)
                filterUsed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Same as Applied but leaves the popup open, so the filter follows each text change as the
        /// user types.
        /// </summary>
        void popupControl_TextChanged(object sender, EventArgs e)
        {
            var grid = (DataGridViewEx)DataGridView;
            popupControl.Fill(grid, this);
            EventHandler filterUsed = FilterUsed;
            if (filterUsed != null)
                filterUsed(this, EventArgs.Empty);
        }

        private bool IsFilterUsed
        {
            get
            {
                var grid = (DataGridViewEx)DataGridView;
                return grid.HasFilters(OwningColumn.DataPropertyName);
            }
        }

        #endregion

        #region Paint
        /// <summary>
        /// Draws the normal header first, then the button over its right end. While a filter is on
        /// this column the button is drawn in the Hot state.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (ShowFilter)
            {
                var grid = (DataGridViewEx)DataGridView;
                Rectangle buttonRect = GetFilterBounds(cellBounds);
                if (Application.RenderWithVisualStyles)
                {
                    VisualStyleElement element = null;
                    if (pushed)
                        element = VisualStyleElement.ComboBox.DropDownButton.Pressed;
                    else if (grid.HasFilters(OwningColumn.DataPropertyName))
                        element = VisualStyleElement.ComboBox.DropDownButton.Hot;
                    else
                        element = VisualStyleElement.ComboBox.DropDownButton.Normal;
                    VisualStyleRenderer renderer = new VisualStyleRenderer(element);
                    renderer.DrawBackground(graphics, buttonRect);
                }
                else
                {
                    // Without visual styles only pushed or normal is shown, so an active filter is
                    // not marked on the button.
                    var state = pushed ? ButtonState.Pushed : ButtonState.Normal;
                    ControlPaint.DrawComboButton(graphics, buttonRect, state);
                }
                // A fallback font is set so the bold check below always has a font to inspect.
                if (Style.Font == null)
                    Style.Font = new Font(FontFamily.GenericSansSerif, 8);
                // Bold marks a filtered column while any grid filter is set. Once the grid has no
                // filter, a bold font goes back to regular.
                if (IsFilter && IsFilterUsed && !Style.Font.Bold)
                {
                    Style.Font = new Font(Style.Font, FontStyle.Bold);
                } else if (!IsFilter && Style.Font.Bold)
                    Style.Font = new Font(Style.Font, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Example: a cell with Right 200 and Height 25 gives a 17x17 button at X 200-4-17 = 179
        /// and Y (25-17)/2 = 4. Y is not offset by cellBounds.Y.
        /// </summary>
        private Rectangle GetFilterBounds(Rectangle cellBounds)
        {
            Size buttonSize = new Size(17, 17);
            return new Rectangle(cellBounds.Right - filterSpacing - buttonSize.Width, (cellBounds.Height - buttonSize.Height) / 2, buttonSize.Width, buttonSize.Height);
        }
        #endregion

        #region Hovering
        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            if (ShowFilter)
            {
                Point point = new Point(e.X, e.Y);
                // Mouse coordinates are relative to the cell, so the button is computed on a
                // rectangle at the origin with the cell's size.
                Rectangle cellRect = new Rectangle(Point.Empty, Size);
                Rectangle buttonRect = GetFilterBounds(cellRect);
                Area newHover;
                if (buttonRect.Contains(point))
                    newHover = Area.SortButton;
                else
                    newHover = Area.HeaderCell;
                // Repaints only when the area changes, not on every move.
                if (hover != newHover)
                {
                    DataGridView.InvalidateCell(this);
                    hover = newHover;
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            // Resetting to None means a later left press over the header does nothing until a
            // mouse move sets an area again.
            hover = Area.None;
            DataGridView.InvalidateCell(this);
            base.OnMouseLeave(rowIndex);
        }
        #endregion

        #region Mouse clicks
        /// <summary>
        /// Clicking a column already sorted ascending sorts it descending. Every other case sorts
        /// ascending. Lists without sorting support and columns with no DataPropertyName are
        /// skipped.
        /// </summary>
        private void SortByColumn()
        {
            IBindingList list = DataGridView.DataSource as IBindingList;
            if (list == null || !list.SupportsSorting)
                return;
            ListSortDirection dir = ListSortDirection.Ascending;
            if (DataGridView.SortedColumn == OwningColumn && DataGridView.SortOrder == SortOrder.Ascending)
                dir = ListSortDirection.Descending;
            if (!String.IsNullOrEmpty(OwningColumn.DataPropertyName))
                DataGridView.Sort(OwningColumn, dir);
        }

        /// <summary>
        /// Set on a left press over the button and cleared on release. It selects the pressed
        /// button look in Paint.
        /// </summary>
        private bool pushed;
        private Point pushPoint;

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            Rectangle bounds = DataGridView.GetCellDisplayRectangle(e.ColumnIndex, -1, false);
            // Ignores presses within 6 px of the right edge in left-to-right grids, and within 6
            // px of the left edge in any direction, so column resizing is left alone.
            if (OwningColumn.Resizable == DataGridViewTriState.True)
            {
                if (
                    (DataGridView.RightToLeft == System.Windows.Forms.RightToLeft.No && ((bounds.Width - e.X) < 6)) ||
                    ((e.X < 6)))
                    // This would be the resize handler
                    return;
            }
            if (e.Button == MouseButtons.Left)
            {
                // While hover is None and the filter shows, a left press matches neither branch
                // and is ignored.
                if (hover == Area.HeaderCell || !ShowFilter)
                {
                    base.OnMouseDown(e);
                    SortByColumn();
                }
                else if (hover == Area.SortButton)
                {
                    pushed = true;
                    pushPoint = e.Location;
                    DataGridView.InvalidateCell(this);
                }
            }
            else
                base.OnMouseDown(e);
        }

        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (hover == Area.HeaderCell || !ShowFilter)
                    base.OnMouseUp(e);
                else if (hover == Area.SortButton)
                {
                    pushed = false;
                    // The popup opens only if the release point equals the press point exactly.
                    // Any drag between press and release cancels it.
                    if (e.Location == pushPoint)
                        OnFilterClick();
                    DataGridView.InvalidateCell(this);
                }

            }
            else
                base.OnMouseUp(e);
        }

        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // Base click handling runs only outside the filter button. This also applies to
            // OnClick and OnContentClick below.
            if (hover == Area.HeaderCell || !ShowFilter)
                base.OnMouseClick(e);
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            if (hover == Area.HeaderCell || !ShowFilter)
                base.OnClick(e);
        }

        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            if (hover == Area.HeaderCell || !ShowFilter)
                base.OnContentClick(e);
        }

        /// <summary>
        /// Places the popup at the cursor and opens it. It then fills the popup with values and
        /// activates it so the Deactivate handler can later hide it.
        /// </summary>
        private void OnFilterClick()
        {
            Size size = popupControl.GetPreferredSize(Size.Empty);
            int normalX, verticalY;
            normalX = Cursor.Position.X;
            verticalY = Cursor.Position.Y;
            // Flips the popup to the left or above the cursor if it would cross the primary screen
            // edge. Example: cursor X 1800, width 200, screen 1920 gives 2000 > 1920, so X becomes
            // 1600.
            if (normalX + size.Width > Screen.PrimaryScreen.Bounds.Width)
                normalX = (Cursor.Position.X - size.Width);
            if (verticalY + size.Height > Screen.PrimaryScreen.Bounds.Height)
                verticalY = Cursor.Position.Y - size.Height;

            popupForm.Location = new Point(normalX, verticalY);
            popupForm.Size = size;
            popupForm.StartPosition = FormStartPosition.Manual;
            popupForm.Show();
            popupForm.TopMost = true;
            popupControl.Control.Select();
            UpdateContextMenu();
            popupForm.Activate();
        }
        #endregion

        #region FilterUsed
        public event EventHandler FilterUsed;

        /// <summary>
        /// Collects the distinct values of this column over all rows, ignoring the current filter,
        /// and hands them to the popup sorted by their formatted text.
        /// </summary>
        private void UpdateContextMenu()
        {
            var list = (BindingSource)DataGridView.DataSource;
            var grid = (DataGridViewEx)DataGridView;
            popupControl.Clear();
            var vals = new List<object>();
            var filled = new Set<object>();
            // List-changed events stay off while the filter is removed and restored, so the grid
            // does not redraw for the temporary unfiltered view.
            list.RaiseListChangedEvents = false;
            string lastFilter = list.Filter;
            IList original = list.List;
            // Reading `original` again after RemoveFilter gives every row, not just the visible
            // ones.
            list.RemoveFilter();
            bool empty = false;
            for (int i = 0; i < original.Count; i++)
            {
                object irow = original[i];
                // Rows that expose no properties, or lack the column's property, count as empty,
                // just like null or empty-string values.
                if (irow is ICustomTypeDescriptor)
                {
                    var xrow = (ICustomTypeDescriptor)irow;
                    var item = xrow.GetProperties()[OwningColumn.DataPropertyName];
                    if (item == null)
                    {
                        empty = true;
                        continue;
                    }
                    object value = item.GetValue(irow);
                    if (value == null || value.ToString() == String.Empty)
                        empty = true;
                    else
                        foreach (var singleValue in TryParseMultiplyValues(value,OwningColumn.DataPropertyName,';'))
                        {
                            // The set lets each distinct value into `vals` once, which also keeps
                            // the dictionary keys below unique.
                            if (filled.Contains(singleValue))
                                continue;
                            filled.Add(singleValue);
                            vals.Add(singleValue);
                        }
                }
                else
                    empty = true;
            }
            // If the saved filter no longer applies and throws, the list is left unfiltered rather
            // than failing the popup.
            try
            {
                list.Filter = lastFilter;
            }
            catch
            {
                list.Filter = null;
            }
            list.RaiseListChangedEvents = true;

            Dictionary<object, string> textMap = new Dictionary<object, string>();
            foreach (object value in vals)
            {
                DataGridViewCellStyle style = Style;
                // Text comes from this header cell's formatting and Style, with row index -1.
                textMap.Add(value, GetFormattedValue(value, -1, ref style, null, null, DataGridViewDataErrorContexts.Formatting).ToString());
            }
            // Sorts by display text, not by the raw value. For example, the numbers 10 and 9 order
            // as "10" before "9".
            vals.Sort(delegate (object a, object b)
                          {
                              return textMap[a].CompareTo(textMap[b]);
                          });
            // The last argument is true when this column has no filter yet, so the popup knows
            // nothing is chosen.
            popupControl.Update(grid, OwningColumn.DataPropertyName, vals, textMap, empty, !grid.HasFilters(OwningColumn.DataPropertyName));
        }
        #endregion

        /// <summary>
        /// Only the "userName" column splits a string on the separator, trimming pieces and
        /// dropping empty ones, so "a; b;;c" yields a, b, c. A non-string value there yields
        /// nothing. Other columns yield the value unchanged.
        /// </summary>
        private IEnumerable<object> TryParseMultiplyValues(object val,string columnName,char separator)
        {
            if (columnName == "userName")
            {
                if (val is string)
                {
                    foreach (var tmpString in ((string) val).Split(separator))
                    {
                        var image = tmpString.Trim();
                        if (!String.IsNullOrEmpty(image))
                            yield return image;
                    }
                }
            }
            else
                yield return val;
        }
    }
}
