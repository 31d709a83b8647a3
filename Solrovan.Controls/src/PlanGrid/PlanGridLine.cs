/*
 * Shows one named row of a day plan as a stack of per-axis strips (one PlanGridLineAxis per
 * AxisData, keyed by AxisType) and edits the time intervals on them. Setting Axis or RowHeigth, or
 * resizing the control, runs IntervalsRefresh, which creates or reuses the strips and sizes the
 * row. A dropped interval takes its time from the drag x position. SetInterval adds it to its
 * strip and then opens the period dialog through ResetInterval, or merges it with equal neighbours
 * through RefreshInterval. Each change is reported to the owner through the Interval* events, and
 * handlers can veto some steps with Cancel or swap the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Solrovan.Localization;

namespace Solrovan.PlanGrid
{
    /// <summary>
    /// Intervals live in the strips' Intervals lists, sorted by Begin. This control decides where
    /// an interval goes, checks its neighbours, and raises the events that let the owner keep its
    /// own data in step.
    /// </summary>
    public class PlanGridLine : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Last drag-over x offset in pixels. Interval_DragDrop turns it into a begin time, and
        /// ClearPosData resets it to 0.
        /// </summary>
        int pixXPosition;
        string _LineOutputName;
        AxisData[] _Axis;
        PlanDay _Parent;
        /// <summary>
        /// Compares two intervals for merging. SetInterval throws if this is null, and
        /// RefreshInterval uses it to decide whether a neighbour is the same kind of interval.
        /// </summary>
        public PlansByDay.EqualIntervalToTag EqualIntervalToTagMethod;

        /// <summary>
        /// Every event below is raised synchronously from the private On* helpers, so handlers run
        /// before the calling step goes on.
        /// </summary>
        public event PeriodEventHandler IntervalAdding;
        public event PeriodEventHandler IntervalRemoving;
        public event PeriodChangeEventHandler IntervalChanging;
        public event SetIntervalEventHandler SetIntervalOperation;
        public event AddIntervalEventHandler UpdateIntervalOperation;
        public event DragStateEventHandler DragState;
        public event PlanGridLineHandler FocusedLine;
        public event PlanGridLineHandler LineCopy;

        /// <summary>
        /// Each helper returns silently when the event has no subscribers.
        /// </summary>
        private void OnIntervalAdding(object sender, IntervalEventArgs ea)
        {
            if (IntervalAdding != null)
                IntervalAdding(sender, ea);
        }
        private void OnIntervalRemoving(object sender, IntervalEventArgs ea)
        {
            if (IntervalRemoving != null)
                IntervalRemoving(sender, ea);
        }
        private void OnIntervalChanging(object sender, IntervalChangeEventArgs ea)
        {
            if (IntervalChanging != null)
                IntervalChanging(sender, ea);
        }
        private void OnSetIntervalOperation(object sender, SetIntervalEventArgs ea)
        {
            if (SetIntervalOperation != null)
                SetIntervalOperation(sender, ea);
        }
        private void OnUpdateIntervalOperation(object sender, IntervalEventArgs ea)
        {
            if (UpdateIntervalOperation != null)
                UpdateIntervalOperation(sender, ea);
        }
        private void OnDragState(DragStateEventArgs ea)
        {
            if (DragState != null)
                DragState(this, ea);
        }
        private void OnFocusedLine(PlanGridLine plan_line)
        {
            if (FocusedLine != null)
                FocusedLine(plan_line);
        }
        private void OnLineCopy(PlanGridLine plan_line)
        {
            if (LineCopy != null)
                LineCopy(plan_line);
        }

        /// <summary>
        /// Rounding grain for positions computed from pixels; GetTimePositionByXPos truncates to a
        /// whole number of steps.
        /// </summary>
        System.TimeSpan step = new System.TimeSpan(0, 0, 1);
        /// <summary>
        /// Smallest allowed interval length. It caps the latest begin and sets the earliest bound
        /// after a left neighbour.
        /// </summary>
        System.TimeSpan min_size = new System.TimeSpan(0, 0, 1);
        /// <summary>
        /// Length of the day in ticks, used as the full width of every strip: 86,399 seconds.
        /// </summary>
        System.TimeSpan _Duration = new TimeSpan(23, 59, 59);    // 00:00:00 - 23:59:59

        #region Интервалы

        /// <summary>
        /// Shared argument for the add, remove and update events. The handler can replace
        /// IntervalData, and SetInterval and ResetInterval pass the same object on to later steps.
        /// </summary>
        public class IntervalEventArgs : EventArgs
        {
            public bool Cancel;
            public PlanDay PlanDayControl;
            public PlanGridLine LineControl;
            public LineIntervalData IntervalData;

            public IntervalEventArgs(PlanDay planday, PlanGridLine line_control, LineIntervalData interval_data)
            {
                PlanDayControl = planday;
                LineControl = line_control;
                IntervalData = interval_data;
                Cancel = false;
            }
        }
        /// <summary>
        /// Adds the interval as it was before the change. UpdateInterval raises this with
        /// IntervalChanging and stops if a handler sets Cancel.
        /// </summary>
        public class IntervalChangeEventArgs : IntervalEventArgs
        {
            public LineIntervalData IntervalDataOld;   

            public IntervalChangeEventArgs(PlanDay planday, PlanGridLine line_control, LineIntervalData interval_data, LineIntervalData interval_data_old)
                                 : base(planday,  line_control, interval_data)
            {
                IntervalDataOld = interval_data_old;
            }
        }
        /// <summary>
        /// Carries the period dialog before it is shown. A handler may set Form to null or set
        /// Cancel, and ResetInterval then returns false without showing any dialog.
        /// </summary>
        public class SetIntervalEventArgs : IntervalEventArgs
        {
            public frmSetPeriod Form;

            public SetIntervalEventArgs(frmSetPeriod form, PlanDay planday, PlanGridLine line_control, LineIntervalData interval_data)
                                 : base(planday,  line_control, interval_data)
            {
                Form = form;
            }
        }
        /// <summary>
        /// DragOver copies Effect back into the drag event, so handlers choose the cursor; it
        /// starts as Copy.
        /// </summary>
        public class DragStateEventArgs : EventArgs
        {
            public LineIntervalData Interval;
            public DragDropEffects Effect = DragDropEffects.Copy;
        }

        public delegate void PeriodEventHandler(object sender, IntervalEventArgs e);
        public delegate void PeriodChangeEventHandler(object sender, IntervalChangeEventArgs e);
        public delegate void SetIntervalEventHandler(object sender, SetIntervalEventArgs e);
        public delegate void AddIntervalEventHandler(object sender, IntervalEventArgs e);
        public delegate void DragStateEventHandler(object sender, DragStateEventArgs e);

        public delegate void PlanGridLineHandler(PlanGridLine line);

        /// <summary>
        /// Maps AxisType to the strip holding that axis's intervals. IntervalsRefresh fills it,
        /// Clear empties it, and most methods return early when a key is missing.
        /// </summary>
        private System.Collections.Generic.SortedList<string, LineTypeData> ControlsByKeys =
                                                new System.Collections.Generic.SortedList<string, LineTypeData>();

        /// <summary>
        /// A struct holding one reference, so copies taken from ControlsByKeys still point at the
        /// same strip control.
        /// </summary>
        protected struct LineTypeData
        {
            public PlanGridLineAxis Container;
        }

        #endregion

        short _LineIndex = -1;
        int rowHeigth = 29;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip tooltipInfo;
        private System.Windows.Forms.ToolStripMenuItem cmnuReset;
        private System.Windows.Forms.ToolStripMenuItem cmnuDelete;
        private System.Windows.Forms.ToolStripMenuItem cmnuResizeToEnd;
        private System.Windows.Forms.ToolStripMenuItem cmnuResizeToBegin;
        private System.Windows.Forms.TableLayoutPanel tlpIntervalsByGroup;
        internal System.Windows.Forms.ContextMenuStrip cmnuPeriod;
        private System.Windows.Forms.ToolStripMenuItem cmnuClearRow;
        private System.Windows.Forms.ToolStripMenuItem cmnuLineCopy;

        /// <summary>
        /// Localizes three menu texts; the other items keep their designer texts or are rewritten
        /// in cmnuPeriod_Opening.
        /// </summary>
        public PlanGridLine()
        {
            InitializeComponent();

            DoubleBuffered = true;
            cmnuReset.Text =  Getting.EO("Edit...", "Изменить...");
            cmnuDelete.Text  = Getting.EO("Delete...", "Удалить...");
            cmnuResizeToBegin.Text = Getting.EO("Resize to start the day", "Изменить размер до начала суток");
        }

        /// <summary>
        /// The name is used both as the control Name and as the output name shown in the menu and
        /// the clear prompt.
        /// </summary>
        public PlanGridLine(PlanDay parent, string line_name) : this()
        {
            _Parent = parent;
            Name = line_name;
            LineOutputName = line_name;
        }

        #region       private, public static

        /// <summary>
        /// Re-entry guard for IntervalsRefresh. Changing Height there raises Resize, which calls
        /// IntervalsRefresh again.
        /// </summary>
        private volatile bool IsIntervalsRefreshing;

        /// <summary>
        /// Ends drag feedback: hides the time tooltip, forgets the x offset and repaints.
        /// </summary>
        private void ClearPosData()
        {
            tooltipInfo.Hide(this);
            pixXPosition = 0;
            Invalidate(false);
        }

        /// <summary>
        /// Maps a pixel offset to a time. It takes ticks per pixel (integer division), multiplies
        /// by the offset, then truncates to a whole step. Example: 23:59:59 over width 707 gives
        /// 1,222,050,919 ticks per pixel; pixel 100 gives 122,205,091,900 ticks, which a one-second
        /// step turns into 03:23:40. Negative offsets count as 0, and a width of 0 throws
        /// DivideByZeroException.
        /// </summary>
        public static System.TimeSpan GetTimePositionByXPos(
                                                int pixXPosition,
                                                long width,
                                                System.TimeSpan step,
                                                System.TimeSpan duration)
        {
            if (pixXPosition <= 0)
                pixXPosition = 0;

            System.TimeSpan timespan = duration; //(1) 

            long value = (timespan.Ticks / width) * pixXPosition;

            if (value < 0)
                value = 0;

            value = ((long)((double)value / (double)step.Ticks)) * step.Ticks;

            return new System.TimeSpan(value);
        }
        /// <summary>
        /// Inverse mapping, with times past duration clamped to it and the result truncated by the
        /// int cast. Example: 12:00:00 over width 707 for 23:59:59 gives 353.50, so 353.
        /// </summary>
        public static int GetXPosByTimePosition(System.TimeSpan time, long width, System.TimeSpan duration)
        {
            if (time.Ticks > duration.Ticks)
                time = duration;

            return (int)((width / (double)duration.Ticks) * time.Ticks);
        }

        #endregion

        /// <summary>
        /// Removes and disposes every strip and its child controls, and drops them from components
        /// so Dispose does not reach them again. The panel is hidden during the loop to avoid
        /// repainting after each removal.
        /// </summary>
        internal void Clear()
        {
            ControlsByKeys.Clear();

            tlpIntervalsByGroup.Visible = false;

            // Removing index i shifts the next control down, so i-- keeps the loop reading index 0
            // until the panel is empty.
            for (int i = 0; i < tlpIntervalsByGroup.Controls.Count; i++)
            {
                System.Windows.Forms.Control ctrl = tlpIntervalsByGroup.Controls[i];
                if (ctrl is System.Windows.Forms.Panel)
                {
                    System.Windows.Forms.Panel pnl = (System.Windows.Forms.Panel)ctrl;
                    foreach (System.Windows.Forms.Control interval_ctrl in pnl.Controls)
                    {
                        interval_ctrl.Dispose();
                    }
                    pnl.Controls.Clear();
                }

                tlpIntervalsByGroup.Controls.Remove(ctrl);
                i--;

                components.Remove(ctrl);
                ctrl.Dispose();
            }
            tlpIntervalsByGroup.Controls.Clear();
            tlpIntervalsByGroup.Visible = true;
        }

        /// <summary>
        /// Removes every interval on every axis and raises IntervalRemoving for each one after it
        /// leaves its strip.
        /// </summary>
        internal void ClearRow()
        {
            int itemIndex;
            LineIntervalData interval;
            IntervalEventArgs ea;
            
            foreach (LineTypeData container in ControlsByKeys.Values)
            {
                // The decrement and increment cancel out, so each pass reads index 0; the loop
                // stops only when that strip's Intervals.Count is 0.
                for (itemIndex = 0; itemIndex < container.Container.Intervals.Count; itemIndex--, itemIndex++)
                {
                    interval = container.Container.Intervals.Values[itemIndex];

                    ea = new IntervalEventArgs(_Parent, this, interval);

                    container.Container.RemoveInterval(ea.IntervalData);

                    OnIntervalRemoving(this, ea);
                }

                container.Container.Invalidate();
                container.Container.Update();
            }
        }

        /// <summary>
        /// Copying is left to LineCopy subscribers; pasting is passed to the parent day control.
        /// </summary>
        internal void Copy()
        {
            this.OnLineCopy(this);
        }
        internal void Past()
        {
            this.ParentControl.Past();
        }

        /// <summary>
        /// Silently skips intervals whose axis has no strip, and intervals whose Begin is already
        /// taken, because the lists are keyed by Begin.
        /// </summary>
        private void AddIntervalData(LineIntervalData interval)
        {
            if (!ControlsByKeys.ContainsKey(interval.AxisType)) 
                return;

            LineTypeData container = ControlsByKeys[interval.AxisType];

            if (container.Container.Intervals.ContainsKey(interval.Begin))
                return;

            container.Container.AddIntervalData(interval);
        }
        /// <summary>
        /// Удаление периода
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        public bool RemoveInterval(LineIntervalData interval)
        {
            // ControlsByKeys is indexed directly, so an AxisType with no strip throws
            // KeyNotFoundException instead of returning false.
            if (interval == null)
                return false;

            LineTypeData container = ControlsByKeys[interval.AxisType];

            if (!container.Container.Intervals.ContainsKey(interval.Begin))
                return false;

            IntervalEventArgs ea = new IntervalEventArgs(_Parent, this, interval);

            container.Container.RemoveInterval(ea.IntervalData);

            OnIntervalRemoving(this, ea);

            return true;
        }

        /// <summary>
        /// обновление цвета строки
        /// </summary>
        public void ResetAxisColor(AxisData axis)
        {
            if (axis == null)
                return;

            if (!ControlsByKeys.ContainsKey(axis.AxisType))
                return;

             LineTypeData container = ControlsByKeys[axis.AxisType];

             container.Container.BackColor = axis.BackColor;
             container.Container.Update();
        }

        /// <summary>
        /// Индекс оси по ключу
        /// </summary>
        /// <param name="axis_type"></param>
        /// <returns></returns>
        private int AxisIndexOfKey(string axis_type)
        {
            if (Axis == null)
                return -1;

            int index = -1;

            foreach (AxisData a in this.Axis)
            {
                index++;
                if (a.AxisType == axis_type)
                    return index;
            }
            return -1;
        }

        #region       ВИЗУАЛИЗАЦИЯ ИНТЕРВАЛОВ

        /// <summary>
        /// установка нового интервала
        /// </summary>
        public bool SetInterval(int xpos, LineIntervalData period,
                                     bool create_new,
                                     bool edit_form)
        {
            System.TimeSpan begin = PlanGridLine.GetTimePositionByXPos(xpos, this.tlpIntervalsByGroup.Width, this.Step, this.Duration);

            return SetInterval(begin, period, create_new, edit_form);
        }
        /// <summary>
        /// Установка нового интервала
        /// </summary>
        public bool SetInterval(System.TimeSpan begin, LineIntervalData interval, bool create_new, bool edit_form)
        {
            if (this.EqualIntervalToTagMethod == null)
                throw new Exception("SetInterval method, the parameter equal_interval_to_tag is null");


            int axisindex = AxisIndexOfKey(interval.AxisType);

            if (axisindex == -1)
                return false;

            if (!ControlsByKeys.ContainsKey(interval.AxisType)) 
                return false;

            LineTypeData container = ControlsByKeys[interval.AxisType];

            interval.Begin = begin;

            System.TimeSpan max_begin = _Duration.Subtract(min_size);
            if (interval.Begin > max_begin)
                interval.Begin = max_begin;

            IntervalEventArgs ea = new IntervalEventArgs(this._Parent, this, interval);

            // Raised before the add, so a handler can adjust ea.IntervalData; the strip still
            // receives the local interval reference.
            this.OnUpdateIntervalOperation(this, ea);
            
            if (!container.Container.AddIntervalData(interval))
                return false;

            try
            {
                // IntervalAdding fires only for new intervals; moved ones were already known to
                // the owner.
                if(create_new)
                    OnIntervalAdding(this, ea);

                if (edit_form)
                {
                    // The strip repaints before the modal dialog so the new interval is visible
                    // behind it.
                    container.Container.Invalidate();
                    container.Container.Update();

                    if (!ResetInterval(ref ea.IntervalData, create_new))
                    {
                        ea.Cancel = true;
                    }
                }
                else
                {
                    this.RefreshInterval(ref interval, ea);
                }

                return true;
            }
            finally
            {
                container.Container.Invalidate();
                container.Container.Update();
            }
        }
        /// <summary>
        /// Merges interval with neighbours that EqualIntervalToTagMethod calls equal, repeating
        /// until neither neighbour matches. An equal left neighbour takes over as the working
        /// interval. For an equal right neighbour, interval takes its comment and is re-added, and
        /// the right interval's dialog is shown; if that dialog is rejected, the original pair is
        /// restored. After each merge ea.IntervalData is removed and reported, then the neighbours
        /// of the survivor are checked again.
        /// </summary>
        private void RefreshInterval(ref LineIntervalData interval, IntervalEventArgs ea)
        {
            if (!ControlsByKeys.ContainsKey(interval.AxisType))
                return;
            
            LineTypeData container;
            bool IsIntervalParamsEqual;

            while (true)
            {
                IsIntervalParamsEqual = false;
                container = ControlsByKeys[interval.AxisType];

                LineIntervalData leftInterval = null;
                LineIntervalData rightInterval = null;

                // Keys are sorted, so the last key below Begin is the left neighbour and the first
                // key above it is the right one.
                foreach (System.TimeSpan tsp in container.Container.Intervals.Keys)
                {
                    if (tsp != interval.Begin)
                    {
                        if (tsp > interval.Begin)
                        {
                            rightInterval = container.Container.Intervals[tsp];

                            break;
                        }
                        else
                            leftInterval = container.Container.Intervals[tsp];
                    }
                }

                if (leftInterval != null && this.EqualIntervalToTagMethod(leftInterval, interval))
                {
                    interval = leftInterval;
                    IsIntervalParamsEqual = true;
                }

                if (rightInterval != null && this.EqualIntervalToTagMethod(rightInterval, interval))
                {
                    ea.IntervalData = rightInterval;
                    interval.Comment = rightInterval.Comment;

                    if (container.Container.AddIntervalData(interval))
                    {
                        OnIntervalAdding(this, ea);
                        OnUpdateIntervalOperation(this, ea);

                        container.Container.Invalidate();
                        container.Container.Update();

                        if (ResetInterval(ref ea.IntervalData, false))
                            OnUpdateIntervalOperation(this, ea);
                        else
                        {
                            container.Container.RemoveInterval(interval);
                            container.Container.AddIntervalData(rightInterval);
                        }
                    }

                    IsIntervalParamsEqual = true;
                }

                if (!IsIntervalParamsEqual)
                    break;

                // Removes whatever ea.IntervalData holds now: the dropped interval when only the
                // left matched, or the right neighbour after a right merge.
                container.Container.RemoveInterval(ea.IntervalData);
                OnIntervalRemoving(this, ea);
            }
            // The loop exits only through the break above, when the flag is false.
            ea.Cancel = IsIntervalParamsEqual;
        }
        /// <summary>
        /// Asks IntervalChanging handlers first and lets the strip swap old for new only if none
        /// cancels. The event uses ParentControl, which is the same field as _Parent.
        /// </summary>
        private bool UpdateInterval(LineIntervalData new_interval, LineIntervalData old_interval)
        {
            IntervalChangeEventArgs ea = new IntervalChangeEventArgs(this.ParentControl, this, new_interval, old_interval);

            this.OnIntervalChanging(this, ea);

            if (ea.Cancel)
                return false;

            if (!ControlsByKeys.ContainsKey(old_interval.AxisType))
                return false;

            LineTypeData container = ControlsByKeys[old_interval.AxisType];

            return container.Container.ResetInterval(new_interval, old_interval);
        }

        /// <summary>
        /// корректировка параметров интервала
        /// </summary>
        internal bool ResetInterval(ref LineIntervalData interval, bool is_new_interval)
        {
            if (interval == null)
                return false;

            TimeSpan earlier = new TimeSpan(0, 0, 0); // время в диапазоне 00:00:00 - 23:59:59
            TimeSpan later = this._Duration;

            if (interval.AxisType == null)
                return false;

            if (!ControlsByKeys.ContainsKey(interval.AxisType))
                return false;

            LineTypeData container = ControlsByKeys[interval.AxisType];

            SortedList<TimeSpan, LineIntervalData> list = container.Container.Intervals;
            // If Begin is not a key, IndexOfKey returns -1: no left bound is applied, and in a
            // non-empty list the first item is used as the right neighbour.
            int item_index = list.IndexOfKey(interval.Begin);

            LineIntervalData left;
            if (item_index > 0)
            {
                left = list.Values[item_index - 1];
                earlier = left.Begin.Add(this.MinSize);
            }
            LineIntervalData right;
            if (item_index < list.Count - 1)
            {
                right = list.Values[item_index + 1];
                later = right.GetEnd();
            }

            frmSetPeriod form = new frmSetPeriod(interval, earlier, later, this.MinSize);

            SetIntervalEventArgs ea = new SetIntervalEventArgs(form, this._Parent, this, interval);
            this.OnSetIntervalOperation(this, ea);

            if (ea.Form == null || ea.Cancel)
                return false;

            // Cancelling a brand-new interval removes it, so an unconfirmed drop leaves nothing on
            // the strip.
            if (ea.Form.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                if(is_new_interval)
                    RemoveInterval(interval);
                return false;
            }

            // The dialog's Data is a separate object; the old interval stays in the strip until
            // UpdateInterval swaps it.
            ea.IntervalData = ea.Form.Data;

            this.OnUpdateIntervalOperation(this, ea);

            LineIntervalData new_interval = ea.IntervalData;

            if (UpdateInterval(new_interval, interval))
            {
                interval = new_interval;
                RefreshInterval(ref interval, ea);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Makes one strip per axis, keyed by AxisType, and reuses existing strips on later calls
        /// so their intervals survive. Duplicate AxisType values share one strip. Row count is the
        /// larger of the axis count and the panel's child count, so strips for removed axes still
        /// take up height. Returns false when re-entered.
        /// </summary>
        private bool IntervalsRefresh()
        {
            if (this.IsIntervalsRefreshing)
                return false;

            this.IsIntervalsRefreshing = true;

            try
            {
                int rows_count = 0;

                if(Axis != null)
                    rows_count = Axis.Length;

                if (tlpIntervalsByGroup.Controls.Count > rows_count)
                    rows_count = tlpIntervalsByGroup.Controls.Count;

                // Example: 3 rows at 29 pixels gives a panel of 87 and a control of 89.
                tlpIntervalsByGroup.Height = rows_count * RowHeigth; 
                this.Height = (2) + rows_count * RowHeigth; 

                for (int i = 0; Axis != null && i < Axis.Length; i++)
                {
                    AxisData a = Axis[i];
                    LineTypeData container;

                    if (!ControlsByKeys.ContainsKey(a.AxisType))
                    {
                        container = new LineTypeData();

                        PlanGridLineAxis line_axis = new PlanGridLineAxis(this);
                        line_axis.Duration = _Duration;

                        line_axis.Margin = new System.Windows.Forms.Padding(0);
                        line_axis.BackColor = a.BackColor;
                        line_axis.Dock = System.Windows.Forms.DockStyle.Top;
                        line_axis.Height = this.RowHeigth;
                        // Clicks and mouse moves on a strip are handled as on the line itself:
                        // focus and FocusedLine.
                        line_axis.MouseClick += MouseClick_Focus;
                        line_axis.MouseMove += LineMouseMove;

                        this.tlpIntervalsByGroup.Controls.Add(line_axis, 0, i);

                        // Registering the strip in components makes Dispose of this control
                        // dispose it too.
                        this.components.Add(line_axis);

                        container.Container = line_axis;

                        ControlsByKeys.Add(a.AxisType, container);
                    }
                    else
                        container = ControlsByKeys[a.AxisType];

                    container.Container.Height = this.RowHeigth;
                    container.Container.BackColor = a.BackColor;
                }
            }
            finally
            {
                this.IsIntervalsRefreshing = false;
            }
            return true;
        }

        /// <summary>
        /// присоединить к интервалу другие интервалы если они того же типа
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        private bool ResizePeriodToEnd(LineIntervalData interval)
        {
            if (!ControlsByKeys.ContainsKey(interval.AxisType)) 
                return false;

            LineTypeData container = ControlsByKeys[interval.AxisType];

            int item_index = container.Container.Intervals.IndexOfKey(interval.Begin);

            LineIntervalData right;
            if (item_index < container.Container.Intervals.Count - 1)
            {
                right = container.Container.Intervals.Values[item_index + 1];
            }

            LineIntervalData new_interval = new LineIntervalData(interval.AxisType, interval.Begin, interval.UserName,
                interval.Comment, interval.BackColor, interval.Tag);

            return UpdateInterval(new_interval, interval);
        }

        /// <summary>
        /// True when the interval is the first on its axis and does not yet start at 00:00:00.
        /// </summary>
        private bool IsMoveToBegin(LineIntervalData interval)
        {
            if (!ControlsByKeys.ContainsKey(interval.AxisType))
                return false;

            LineTypeData container = ControlsByKeys[interval.AxisType];

            SortedList<TimeSpan, LineIntervalData> list = container.Container.Intervals;

            int item_index = list.IndexOfKey(interval.Begin);

            return item_index == 0 && interval.Begin != new System.TimeSpan(0, 0, 0);
        }
        /// <summary>
        /// присоединить к интервалу другие интервалы если они того же типа до начала дня
        /// </summary>
        internal bool ResizePeriodToBegin(LineIntervalData interval)
        {
            if (!ControlsByKeys.ContainsKey(interval.AxisType)) 
                return false;

            System.TimeSpan ts1 = new System.TimeSpan(0, 0, 0); // время в диапазоне 00:00:00 - 23:59:59

            LineTypeData container = ControlsByKeys[interval.AxisType];

            SortedList<TimeSpan, LineIntervalData> list = container.Container.Intervals;

            int item_index = list.IndexOfKey(interval.Begin);

            LineIntervalData left;
            if (item_index > 0)
            {
                left = list.Values[item_index - 1];
                ts1 = left.GetEnd();
            }

            LineIntervalData new_interval = new LineIntervalData(interval.AxisType, ts1, interval.UserName,
                interval.Comment, interval.BackColor, interval.Tag);

            return UpdateInterval(new_interval, interval);
        }

        #endregion

        #region       PROPERTIES

        /// <summary>
        /// Same count that IntervalsRefresh uses to size the row.
        /// </summary>
        public int RowsCount
        {
            get
            {
                int rows_count = 0;

                if (Axis != null)
                    rows_count = Axis.Length;

                if (tlpIntervalsByGroup.Controls.Count > rows_count)
                    rows_count = tlpIntervalsByGroup.Controls.Count;

                return rows_count;
            }
        }

        /// <summary>
        /// Prefers the day control's drawer and falls back to the PlansByDay owner's. It reads the
        /// PlanDay property, which is stored apart from ParentControl.
        /// </summary>
        public Solrovan.PlanGrid.IDrawInterval DrawIntervalObject
        {
            get
            {
                if (this.PlanDay == null)
                    return null;

                if (this.PlanDay.Parent == null)
                    return null;

                if (this.PlanDay.DrawIntervalObject != null)
                    return this.PlanDay.DrawIntervalObject;

                PlansByDay parent = this.PlanDay.ParentControl;

                return parent.DrawIntervalObject;
            }
        }
        public short LineIndex
        {
            get { return _LineIndex; }
            set { _LineIndex = value; }
        }
        /// <summary>
        /// название записи в базе данных
        /// </summary>
        public string LineOutputName 
        {
            get { return _LineOutputName; }
            set
            {
                if (_LineOutputName == value)
                    return;

                _LineOutputName = value;
            }
        } 

        /// <summary>
        /// Every assignment rebuilds the strips, even with the same array.
        /// </summary>
        public AxisData[] Axis
        {
            get { return _Axis; }
            set 
            {
                _Axis = value;
                IntervalsRefresh();
            }
        }
        public PlanDay ParentControl
        {
            get { return _Parent; }
            set 
            {
                if (_Parent == value)
                    return;

                _Parent = value;
            }
        }

        public PlanDay PlanDay { get; set; }

        /// <summary>
        /// Height change rebuilds the strips only when the value really changes.
        /// </summary>
        public int RowHeigth
        {
            get { return rowHeigth; }
            set
            {
                if (rowHeigth == value)
                    return;

                rowHeigth = value;
                IntervalsRefresh();
            }
        }

        /// <summary>
        /// Builds a new outer list on each call, keyed by AxisType; the inner lists are whatever
        /// each strip's Intervals returns.
        /// </summary>
        public SortedList<string, SortedList<System.TimeSpan, LineIntervalData>> IntervalsList
        {
            get
            {
                SortedList<string, SortedList<System.TimeSpan, LineIntervalData>> list
                    = new SortedList<string, SortedList<System.TimeSpan, LineIntervalData>>();

                foreach (string key in ControlsByKeys.Keys)
                {
                    list.Add(key, ControlsByKeys[key].Container.Intervals);
                }
                return list;
            }
        }

        /// <summary>
        /// <remarks>точность позиции</remarks>
        /// </summary>
        public System.TimeSpan Step
        {
            get { return step; }
            set { step = value; }
        }

        /// <summary>
        /// <remarks>минимальный размер, 00:00:01</remarks>
        /// </summary>
        public System.TimeSpan MinSize
        {
            get { return min_size; }
            set { min_size = value; }
        }

        /// <summary>
        /// длительность суток
        /// </summary>
        public System.TimeSpan Duration
        {
            get { return _Duration; }
            set { _Duration = value; }
        }

        #endregion
        #region       UI

        private void PeriodDoubleClick(object sender, System.EventArgs e)
        {
        }
        private void PeriodMouseMove(object sender, MouseEventArgs e)
        {
        }
        private void LineMouseMove(object sender, MouseEventArgs e)
        {
            OnFocusedLine(this);
        }

        /// <summary>
        /// Drops always create the interval and open the dialog, at the x offset saved by the last
        /// DragOver.
        /// </summary>
        internal void Interval_DragDrop(object sender, DragEventArgs e)
        {
            if (this._Parent.ReadOnly) 
                return;

            SetInterval(pixXPosition, (LineIntervalData)e.Data.GetData(typeof(LineIntervalData)), true, true);

            ClearPosData();
        }
        /// <summary>
        /// Move when the dragged interval already sits at its Begin on this line, so it is a
        /// reposition; otherwise Copy. Payloads of other types leave the effect untouched.
        /// </summary>
        internal void Interval_DragEnter(object sender, DragEventArgs e)
        {
            if (this._Parent.ReadOnly) 
                return;

            if (e.Data.GetDataPresent(typeof(LineIntervalData))) // редактирование
            {
                LineIntervalData ps = (LineIntervalData)e.Data.GetData(typeof(LineIntervalData));

                LineTypeData container;
                SortedList<System.TimeSpan, LineIntervalData> list = null;

                if (ControlsByKeys.ContainsKey(ps.AxisType))
                {
                    container = ControlsByKeys[ps.AxisType];
                    list = container.Container.Intervals;
                }

                if (list != null && list.ContainsKey(ps.Begin))
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                    e.Effect = DragDropEffects.Copy;
            }
        }
        internal void Interval_DragLeave(object sender, System.EventArgs e)
        {
            if (this._Parent.ReadOnly) 
                return;

            ClearPosData();
        }
        /// <summary>
        /// Saves the pointer's x offset and shows the snapped time beside the cursor. Intervals for
        /// axes this line lacks get DragDropEffects.None, so they cannot be dropped here.
        /// </summary>
        internal void Interval_DragOver(object sender, DragEventArgs e)
        {
            if (this._Parent.ReadOnly) 
                return;

            if (!e.Data.GetDataPresent(typeof(LineIntervalData)))
                return;

            System.Drawing.Point loc = this.PointToScreen(this.Location);
            pixXPosition = e.X - loc.X;

            if (pixXPosition < 0 || !this.Visible)
                pixXPosition = 0;

            LineIntervalData interval = (LineIntervalData)e.Data.GetData(typeof(LineIntervalData));

            if (AxisIndexOfKey(interval.AxisType) != -1)
            {
                DragStateEventArgs ea = new DragStateEventArgs();
                ea.Interval = interval;

                OnDragState(ea);
                e.Effect = ea.Effect;

                if (pixXPosition > 0 && this.Visible)
                {
                    System.TimeSpan tm = PlanGridLine.GetTimePositionByXPos(pixXPosition, this.tlpIntervalsByGroup.Width, this.Step, this.Duration);
                    this.tooltipInfo.Show(tm.ToString(), this, pixXPosition + 5, 15);
                }
            }
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Resizing changes the panel width that drives time-to-pixel mapping, so strips are
        /// refreshed and repainted.
        /// </summary>
        private void panPeriods_Resize(object sender, EventArgs e)
        {
            IntervalsRefresh();
            this.Invalidate(false);
        }
        private void cmnuReset_Click(object sender, EventArgs e)
        {
            ContextMenuStrip cmnu = (ContextMenuStrip)((ToolStripItem)sender).Owner;
        }
        private void cmnuDelete_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Asks for confirmation with the line's output name before removing every interval on it.
        /// </summary>
        private void cmnuClearRow_Click(object sender, EventArgs e)
        {
            if(MessageBox.Show( string.Format(Getting.EO("Remove all items that are on the axes of the \"{0}\" line?",
                                    "Будут удалены все элементы, находящиеся на осях линии \"{0}\", продолжить?"), LineOutputName),
                                    Getting.EO("Question", "Внимание"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                return;

            ClearRow();
            Invalidate(false);
        }
        private void cmnuResizeToEnd_Click(object sender, EventArgs e)
        {
        }
        private void cmnuResizeToBegin_Click(object sender, EventArgs e)
        {
        }
        private void cmnuBlockStep_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void btnBlockMenu_Click(object sender, EventArgs e)
        {
        }
        private void cmnuBlockRemove_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Gives keyboard focus to the clicked strip or panel.
        /// </summary>
        private void MouseClick_Focus(object sender, MouseEventArgs e)
        {
            if (sender == null || !(sender is Control))
                return;

            Control ctrl = (Control)sender;
            ctrl.Focus();
        }

        #endregion

        /// <summary>
        /// Refreshes the line name in the menu texts each time the menu opens, and stops the menu
        /// from opening when the day is read-only.
        /// </summary>
        private void cmnuPeriod_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip cmnu = (ContextMenuStrip)sender;

            cmnuClearRow.Text = string.Format(Getting.EO("Clear row \"{0}\"...", "Очистить строку \"{0}\"..."),
                                                      LineOutputName);

            cmnuLineCopy.Text = string.Format(Getting.EO("Copy row \"{0}\"", "Копировать строку \"{0}\""), LineOutputName);

            e.Cancel = this._Parent.ReadOnly;
        }

        private void cmnuLineCopy_Click(object sender, EventArgs e)
        {
            this.Copy();
        }

        /// <summary>
        /// Disposing components also disposes the strips added in IntervalsRefresh.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the context menu and the single-column table that holds the strips, and wires
        /// drag, resize and mouse handlers on the line. AllowDrop is on so the drag handlers
        /// receive events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Solrovan.PlanGrid.PlanGridLine));
            this.tooltipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.cmnuPeriod = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuReset = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuClearRow = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuLineCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuResizeToBegin = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuResizeToEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.tlpIntervalsByGroup = new System.Windows.Forms.TableLayoutPanel();
            this.cmnuPeriod.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnuPeriod
            // 
            this.cmnuPeriod.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuReset,
            this.cmnuDelete,
            this.cmnuClearRow,
            this.cmnuLineCopy,
            this.cmnuResizeToBegin,
            this.cmnuResizeToEnd});
            this.cmnuPeriod.Name = "cmnuPeriod";
            this.cmnuPeriod.Size = new System.Drawing.Size(216, 136);
            this.cmnuPeriod.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuPeriod_Opening);
            // 
            // cmnuReset
            // 
            this.cmnuReset.Name = "cmnuReset";
            this.cmnuReset.Size = new System.Drawing.Size(215, 22);
            this.cmnuReset.Text = "Reset";
            this.cmnuReset.Click += new System.EventHandler(this.cmnuReset_Click);
            // 
            // cmnuDelete
            // 
            this.cmnuDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmnuDelete.Image")));
            this.cmnuDelete.Name = "cmnuDelete";
            this.cmnuDelete.Size = new System.Drawing.Size(215, 22);
            this.cmnuDelete.Text = "Delete";
            this.cmnuDelete.Click += new System.EventHandler(this.cmnuDelete_Click);
            // 
            // cmnuClearRow
            // 
            this.cmnuClearRow.Name = "cmnuClearRow";
            this.cmnuClearRow.Size = new System.Drawing.Size(215, 22);
            this.cmnuClearRow.Text = "Clear row";
            this.cmnuClearRow.Click += new System.EventHandler(this.cmnuClearRow_Click);
            // 
            // cmnuLineCopy
            // 
            this.cmnuLineCopy.Name = "cmnuLineCopy";
            this.cmnuLineCopy.Size = new System.Drawing.Size(215, 22);
            this.cmnuLineCopy.Text = "Copy line";
            this.cmnuLineCopy.Click += new System.EventHandler(this.cmnuLineCopy_Click);
            // 
            // cmnuResizeToBegin
            // 
            this.cmnuResizeToBegin.Image = ((System.Drawing.Image)(resources.GetObject("cmnuResizeToBegin.Image")));
            this.cmnuResizeToBegin.Name = "cmnuResizeToBegin";
            this.cmnuResizeToBegin.Size = new System.Drawing.Size(215, 22);
            this.cmnuResizeToBegin.Text = "Resize to previous or begin";
            this.cmnuResizeToBegin.Click += new System.EventHandler(this.cmnuResizeToBegin_Click);
            // 
            // cmnuResizeToEnd
            // 
            this.cmnuResizeToEnd.Image = ((System.Drawing.Image)(resources.GetObject("cmnuResizeToEnd.Image")));
            this.cmnuResizeToEnd.Name = "cmnuResizeToEnd";
            this.cmnuResizeToEnd.Size = new System.Drawing.Size(215, 22);
            this.cmnuResizeToEnd.Text = "Resize to next or end";
            this.cmnuResizeToEnd.Visible = false;
            this.cmnuResizeToEnd.Click += new System.EventHandler(this.cmnuResizeToEnd_Click);
            // 
            // tlpIntervalsByGroup
            // 
            this.tlpIntervalsByGroup.ColumnCount = 1;
            this.tlpIntervalsByGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpIntervalsByGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpIntervalsByGroup.Location = new System.Drawing.Point(0, 0);
            this.tlpIntervalsByGroup.Margin = new System.Windows.Forms.Padding(0);
            this.tlpIntervalsByGroup.Name = "tlpIntervalsByGroup";
            this.tlpIntervalsByGroup.RowCount = 1;
            this.tlpIntervalsByGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpIntervalsByGroup.Size = new System.Drawing.Size(707, 29);
            this.tlpIntervalsByGroup.TabIndex = 3;
            this.tlpIntervalsByGroup.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LineMouseMove);
            this.tlpIntervalsByGroup.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MouseClick_Focus);
            // 
            // PlanGridLine
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tlpIntervalsByGroup);
            this.Name = "PlanGridLine";
            this.Size = new System.Drawing.Size(707, 34);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.Interval_DragOver);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LineMouseMove);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Interval_DragDrop);
            this.Resize += new System.EventHandler(this.panPeriods_Resize);
            this.DragLeave += new System.EventHandler(this.Interval_DragLeave);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Interval_DragEnter);
            this.cmnuPeriod.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
