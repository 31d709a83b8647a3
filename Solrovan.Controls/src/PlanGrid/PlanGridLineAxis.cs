/*
 * Draws one row of a plan grid as a time axis and lets the user act on the interval under the
 * mouse. Intervals are kept in a sorted list keyed by their start time. Painting turns each key
 * into a rectangle that runs from its own start to the next key's start, or to the right edge for
 * the last one. Mouse moves store the interval under the cursor in focusedInterval and show its
 * span as a tooltip. The context menu and double-click act on that interval through the owning
 * PlanGridLine and then repaint. Duration must be set before any interval is painted, because
 * pixel positions are scaled by it.
 */
using Solrovan.Base;
using Solrovan.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Solrovan.PlanGrid
{
    public partial class PlanGridLineAxis : UserControl
    {
        /// <summary>
        /// One tooltip is shared by every instance, so each constructor resets the same delays, and
        /// mouse moves reassign the hint text for each control.
        /// </summary>
        private static ToolTip toolHintInterval = new ToolTip();
        /// <summary>
        /// Fonts for the start-time label; DrawInterval picks one by control height.
        /// </summary>
        private static Font font_10 = new Font(FontFamily.GenericSansSerif, 10);
        private static Font font_8 = new Font(FontFamily.GenericSansSerif, 8);
        private static Font font_6 = new Font(FontFamily.GenericSansSerif, 6);

        /// <summary>
        /// Pens and brushes are static and reused on every paint; the white or black variant
        /// follows the contrast colour of each interval's background.
        /// </summary>
        private static Pen pen_gary_1 = new Pen(Color.Gray, 1);
        private static Pen pen_black = new Pen(Color.Black, 2);
        private static Pen pen_white = new Pen(Color.White, 2);
        private static SolidBrush solid_black = new SolidBrush(Color.Black);
        private static SolidBrush solid_white = new SolidBrush(Color.White);
        private static Pen penBorder = new Pen(Color.Black, 1);
        private PlanGridLine _parent;
        /// <summary>
        /// Keyed by each interval's Begin, so two intervals cannot share a start time and index
        /// order is time order; adds, removals and DrawInterval lock on this list itself.
        /// </summary>
        public volatile SortedList<TimeSpan, LineIntervalData> Intervals = new SortedList<TimeSpan, LineIntervalData>();
        /// <summary>
        /// MinValue marks the duration as not set, and GetWidthByTime throws while it holds that
        /// value.
        /// </summary>
        public TimeSpan Duration = TimeSpan.MinValue;
        private SortedList<TimeSpan, int> lastXpos = new SortedList<TimeSpan, int>();
        /// <summary>
        /// Set on mouse move to the interval under the cursor, or to null when the cursor is left
        /// of the first start; the menu handlers act on it.
        /// </summary>
        private LineIntervalData focusedInterval;

        public PlanGridLineAxis(PlanGridLine parent)
        {
            // InitializeComponent must run first, because the lines below overwrite the text of
            // menu items it creates.
            InitializeComponent();
            _parent = parent;
            // Getting.EO is given an English and a Russian text; the clear-row and copy-line
            // captions are set on menu opening instead, because they include the line name.
            this.cmnuReset.Text = Getting.EO("Edit...", "Изменить...");
            this.cmnuDelete.Text = Getting.EO("Delete...", "Удалить...");
            this.cmnuPast.Text = Getting.EO("Past", "Вставка");
            this.cmnuResizeToBegin.Text = Getting.EO("Resize to start the day", "Изменить размер до начала суток");
            toolHintInterval.AutoPopDelay = 1000;
            toolHintInterval.InitialDelay = 100;
            toolHintInterval.ReshowDelay = 10;
            toolHintInterval.ShowAlways = true;
            toolHintInterval.UseAnimation = true;
            toolHintInterval.UseFading = true;
        }

        private void ShowHint(LineIntervalData interval, Point locationOnScreen, int pixXPosition)
        {
            if (!toolHintInterval.Active)
                return;
            var begin = interval.Begin;
            var c = this as Control;
            try
            {
                var end = interval.GetEnd();
                var fromPeriod = interval.Interval;
                string dateAndPeriod = null;
                // A span ending at 23:59:59 is shown as ending at midnight: Begin 18:00:00 with
                // end 23:59:59 and length 05:59:59 gives the hint "18:00:00 - 24:00:00
                // (06:00:00)".
                if (end.Hours == 23 && end.Minutes == 59 && end.Seconds == 59)
                {
                    end = end.Add(new TimeSpan(0, 0, 1));
                    fromPeriod = fromPeriod.Add(new TimeSpan(0, 0, 1));
                    dateAndPeriod = "24:00:00";
                }
                else
                    dateAndPeriod = end.ToString();

                string strHint = null;
                // When a comment is present, it goes on a second line of the hint.
                if (string.IsNullOrEmpty(interval.Comment))
                    strHint = string.Format("{0} - {1} ({2})", interval.Begin, dateAndPeriod, fromPeriod);
                else
                    strHint = string.Format("{0} - {1} ({2})\n{3}", interval.Begin, dateAndPeriod, fromPeriod, interval.Comment);

                // Any exception while building the text is swallowed, so the previous hint stays
                // in place.
                toolHintInterval.SetToolTip(c, strHint);
            }
            catch { }
        }

        public bool AddIntervalData(LineIntervalData interval_data)
        {
            // Returns false for null or for a start time already in use; the duplicate check runs
            // before the lock is taken.
            if (interval_data == null || Intervals.ContainsKey(interval_data.Begin))
                return false;
            lock (Intervals)
                Intervals.Add(interval_data.Begin, interval_data);
            // Parent is set only after a successful add, so a rejected interval keeps whatever
            // owner it had.
            interval_data.Parent = this;
            return true;
        }

        internal bool RemoveInterval(LineIntervalData interval_data)
        {
            // Returns false for null or when no interval starts at this Begin; the removed
            // interval's Parent is left unchanged.
            if ((interval_data == null || !Intervals.ContainsKey(interval_data.Begin)))
                return false;
            bool result = false;
            lock (Intervals)
                result = Intervals.Remove(interval_data.Begin);
            return result;
        }

        internal bool ResetInterval(LineIntervalData new_interval, LineIntervalData old_interval)
        {
            // Removal comes first and the add runs only if it succeeded. If the add then fails
            // (null, or another interval already starts at the new Begin), the old interval is
            // put back.
            if (!RemoveInterval(old_interval))
                return false;
            if (AddIntervalData(new_interval))
                return true;
            AddIntervalData(old_interval);
            return false;
        }

        private int GetWidthByTime(TimeSpan period)
        {
            if (Duration == TimeSpan.MinValue)
                throw new Exception("Duration time not set");
            // Scales ticks linearly to pixels: with Width 545 and Duration 24 h, a 6 h offset
            // gives 545 / 24 h * 6 h = 136.25, which is truncated to 136.
            return (int)(((double)Width / (double)Duration.Ticks) * period.Ticks);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_parent == null)
                return;
            var isRowEmpty = _parent.RowsCount == 0;
            AxisData[] axis = _parent.Axis;

            Pen pen = new Pen(Color.Gray);
            pen.DashStyle = DashStyle.Dash;
            // Draws one dashed line per whole hour from 0 through the parent's Duration inclusive,
            // so a 24 h parent gets 25 lines; positions use the parent's width and this control's
            // Duration.
            for (TimeSpan t = new TimeSpan(0, 0, 0); t <= _parent.Duration; t = t.Add(new TimeSpan(1, 0, 0)))
            {
                int xpos = PlanGridLine.GetXPosByTimePosition(t, _parent.Width, Duration);
                e.Graphics.DrawLine(pen, xpos, 0, xpos, Height);
            }
            pen.Dispose();
            // Intervals are drawn after the grid lines so that they cover them.
            DrawInterval(e);
        }

        private void DrawInterval(PaintEventArgs e)
        {
            lock (Intervals)
            {
                if (Intervals.Count == 0)
                    return;
                var prevWidth = -1;
                Rectangle[] intervalRect = new Rectangle[Intervals.Count];
                // Rectangles are built from the last key back to the first, so each can end where
                // the next one starts. With Width 480, Duration 24 h and keys 00:00 and 12:00, the
                // later one gets X 240 and width 240, and the earlier one gets X 0 and width 240.
                for (int i = Intervals.Count - 1; i >= 0; i--)
                {
                    var time = Intervals.Keys[i];
                    Rectangle rc = new Rectangle();
                    rc.X = GetWidthByTime(time);
                    rc.Y = 0;
                    if (prevWidth == -1)
                        rc.Width = Width - rc.X;
                    else
                        rc.Width = prevWidth - rc.X;
                    rc.Height = Height - 2;
                    intervalRect[i] = rc;
                    prevWidth = rc.X;
                }
                for (int i = 0; i < Intervals.Count; i++)
                {
                    var time = Intervals.Keys[i];
                    var interval_data = Intervals[time];
                    var draw_obj = DrawIntervalObject();
                    // If the parent supplies no draw object, nothing is drawn for the interval,
                    // not even its background.
                    if (draw_obj != null)
                    {
                        var intervalRc = intervalRect[i];
                        var contrastColor = StaticFunctions.ForeColorByBackColor(interval_data.BackColor);
                        BaseDraw(intervalRc, contrastColor, interval_data.BackColor, e);
                        var scrolled = false;
                        Point pt = new Point(intervalRc.X, intervalRc.Y);
                        // When the row's container is scrolled past the interval's start, the
                        // label is pinned to the visible left edge. For example, start X 100 with
                        // container X -300 gives -200, so the label moves to X 300.
                        int ptXAfterScroll = pt.X + _parent.Parent.Location.X;
                        if (ptXAfterScroll < 0)
                        {
                            pt.X = Math.Abs(_parent.Parent.Location.X);
                            scrolled = true;
                        }
                        // The label font steps down with control height: size 10 at 24 px or more,
                        // 8 at 18 px or more, and 6 below that.
                        e.Graphics.DrawString(
                            interval_data.Begin.ToString(), 
                            Height >= 24 ? font_10 : (Height >= 18 ? font_8 : font_6), 
                            contrastColor == Color.White ? solid_white : solid_black, 
                            pt.X + 5, 
                            3
                        );
                        // Custom content is drawn only for intervals whose Tag is
                        // RetranslationPlanGrid.IntervalData.
                        if (interval_data.Tag is RetranslationPlanGrid.IntervalData)
                            draw_obj.Draw(
                                e.Graphics, 
                                intervalRc, 
                                pt, 
                                e.ClipRectangle, 
                                (RetranslationPlanGrid.IntervalData)interval_data.Tag, 
                                interval_data
                            );
                        // When a pinned label has moved since the last paint, the rectangle is
                        // invalidated once more so it is painted again with the label in its new
                        // place; ViewLocationX records that place for the next comparison.
                        if (scrolled && interval_data.ViewLocationX != pt.X)
                            Invalidate(intervalRc, false);
                        interval_data.ViewLocationX = pt.X;
                    }
                }
            }
        }

        private void BaseDraw(Rectangle rect, Color forecolor, Color backcolor, PaintEventArgs e)
        {
            Brush backbrush = new SolidBrush(backcolor);
            e.Graphics.FillRectangle(backbrush, rect);
            backbrush.Dispose();
            
            // Thin gray lines run along the top and bottom; a 2 px contrasting bar at the left
            // edge, with short ticks at top and bottom, marks where the interval starts.
            e.Graphics.DrawLine(pen_gary_1, rect.X, rect.Y, rect.X + rect.Width, rect.Y);
            e.Graphics.DrawLine(pen_gary_1, rect.X, rect.Y + rect.Height - 1, rect.X + rect.Width, rect.Y + rect.Height - 1);
            e.Graphics.DrawLine((forecolor == Color.White) ? pen_white : pen_black, rect.X + 1, rect.Y, rect.X + 1, rect.Y + rect.Height);
            e.Graphics.DrawLine((forecolor == Color.White) ? pen_white : pen_black, rect.X + 1, rect.Y + 1, rect.X + 5, rect.Y + 1);
            e.Graphics.DrawLine((forecolor == Color.White) ? pen_white : pen_black, rect.X + 1, rect.Y + rect.Height - 1, rect.X + 5, rect.Y + rect.Height - 1); 
        }

        private IDrawInterval DrawIntervalObject()
        {
            if (_parent == null)
                return null;
            return _parent.DrawIntervalObject;
        }

        private void cmnuPeriod_Opening(object sender, CancelEventArgs e)
        {
            var menu = (ContextMenuStrip)sender;
            // Edit and delete need an interval under the cursor.
            this.cmnuReset.Enabled = focusedInterval != null;
            this.cmnuDelete.Enabled = focusedInterval != null;
            // Resizing to the start applies only to the first interval; when focusedInterval is
            // null the check stops before Values[0] is read.
            this.cmnuResizeToBegin.Enabled = focusedInterval != null && (focusedInterval == Intervals.Values[0]);
            var main = _parent.ParentControl.ParentControl;
            // The owning main control sets up the paste item.
            main.MnuSet_Past(this.cmnuPast);
            this.cmnuClearRow.Text = string.Format(Getting.EO("Clear row \"{0}\"...", "Очистить строку \"{0}\"..."), _parent.LineOutputName);
            this.cmnuLineCopy.Text = string.Format(Getting.EO("Copy row \"{0}\"", "Копировать строку \"{0}\""), _parent.LineOutputName);
            // In read-only mode the menu is not shown at all.
            e.Cancel = _parent.ParentControl.ReadOnly;
        }

        private void PlanGridLineAxis_MouseMove(object sender, MouseEventArgs e)
        {
            Point pt = PointToClient(new Point(e.X, e.Y));
            int x = e.X;
            if (x < 0)
                x = 0;
            // The cursor X, clamped to 0, is converted to a time using the parent's Step.
            focusedInterval = null;
            TimeSpan time = PlanGridLine.GetTimePositionByXPos(x, this.Width, _parent.Step, Duration);
            // Scanning from the latest start backwards finds the last interval that starts at or
            // before the cursor time, which is the one the cursor is in: keys 00:00, 06:00 and
            // 12:00 with time 08:30 give 06:00.
            for (int i = Intervals.Count - 1; i >= 0; i--)
            {
                var key = Intervals.Keys[i];
                if (key <= time)
                {
                    focusedInterval = Intervals[key];
                    ShowHint(focusedInterval, pt, x);
                    break;
                }
            }
            // Left of the first start there is no interval, so the tooltip is hidden.
            if (focusedInterval == null)
                toolHintInterval.Hide(this);
        }

        private void cmnuReset_Click(object sender, EventArgs e)
        {
            // The designer also wires this handler to double-click on the axis. focusedInterval is
            // passed by ref so the parent can replace it. Invalidate followed by Update repaints
            // immediately rather than on a later message-loop pass.
            if (_parent.ResetInterval(ref focusedInterval, false))
            {
                Invalidate();
                Update();
            }
        }

        private void cmnuDelete_Click(object sender, EventArgs e)
        {
            // The parent performs the removal; the axis repaints only if it reports success.
            if (_parent.RemoveInterval(focusedInterval))
            {
                Invalidate();
                Update();
            }
        }

        private void cmnuResizeToBegin_Click(object sender, EventArgs e)
        {
            // Only the first interval reaches here, because the menu item is disabled for the
            // others.
            if (_parent.ResizePeriodToBegin(focusedInterval))
            {
                Invalidate();
                Update();
            }
        }

        private void cmnuClearRow_Click(object sender, EventArgs e)
        {
            // Only an answer of No cancels; otherwise the row is cleared.
            if (MessageBox.Show(string.Format(Getting.EO("Remove all items that are on the axes of the \"{0}\" line?", "Будут удалены все элементы, находящиеся на осях линии \"{0}\", продолжить?"), _parent.LineOutputName), 
                Getting.EO("Question", "Внимание"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                return;
            _parent.ClearRow();
            // Invalidate(false) leaves child controls out, and since no Update follows, the
            // repaint waits for the message loop.
            Invalidate(false);
        }

        private void cmnuLineCopy_Click(object sender, EventArgs e)
        {
            // Copying is handled by the parent line; nothing on this axis changes, so no repaint
            // is requested.
            _parent.Copy();
        }

        private void cmnuPast_Click(object sender, EventArgs e)
        {
            // Pasting is handled by the parent line; this handler does not request a repaint of
            // the axis.
            _parent.Past();
        }
    }
} 
