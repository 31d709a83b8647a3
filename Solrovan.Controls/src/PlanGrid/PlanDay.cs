/*
 * Hosts a one-day schedule grid: a table of PlanGridLine rows laid out against a time scale, a
 * column of row labels on the left that is repeated on the right, and a tree mirroring each line's
 * axes and intervals. Line events are re-raised to the owner, and interval add, remove and change
 * requests update the tree unless a subscriber cancels them. Zoom, horizontal scroll position and
 * splitter moves drive ZoomReset, which sets the table width, and the scale and label pictures are
 * repainted from offsets recorded when the table moves. The day is identified either by a DayType
 * or by a day and month packed into a short.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Solrovan.PlanGrid
{
    /// <summary>
    /// Control visualize full day time grafic
    /// </summary>
    public class PlanDay : UserControl
    {
        #region Events
        public delegate void LineEventHandler(object sender, LineEventArgs e);
        /// <summary>
        /// Carries the PlanGridLine that was added or removed for LineAdded and LineRemoved.
        /// </summary>
        public class LineEventArgs : System.EventArgs
        {
            public PlanGridLine LineControl;

            public LineEventArgs(PlanGridLine line_control)
                :base()
            {
                this.LineControl = line_control;
            }
        }
        
        public event ScrollEventHandler PlanScroll;
        private void OnScrollPlan(ScrollEventArgs e)
        {
            if (PlanScroll != null)
                PlanScroll(this, e);
        }

        /// <summary>
        /// Raised from AppendLine after the line is in the dictionary and the table, but before its
        /// tree node exists.
        /// </summary>
        public event LineEventHandler LineAdded;
        private void OnLineAdded(object sender,LineEventArgs ea)
        {
            if (LineAdded != null)
                LineAdded(sender, ea);
        }

        public event LineEventHandler LineRemoved;
        private void OnLineRemoved(object sender, LineEventArgs ea)
        {
            if (LineRemoved != null)
                LineRemoved(sender, ea);
        }

        public event SplitterEventHandler SplitterMoved;
        private void OnSplitterMoved(object sender, SplitterEventArgs ea)
        {
            if (SplitterMoved != null)
                SplitterMoved(sender, ea);
        }

        public event SplitterEventHandler EditorsSplitterMoved;
        private void OnEditorsSpliterMoved(object sender, SplitterEventArgs ea)
        {
           
            if (EditorsSplitterMoved != null)
                EditorsSplitterMoved(sender, ea);
        }

        /// <summary>
        /// Subscribers see the request first; when none of them sets Cancel, the interval is
        /// inserted into the tree under its line and axis node.
        /// </summary>
        public event PlanGridLine.PeriodEventHandler IntervalAdding;
        private void OnIntervalAdding(object sender,PlanGridLine.IntervalEventArgs ea)
        {
            if (IntervalAdding != null)
                IntervalAdding(sender, ea);
            if (!ea.Cancel)
                AppendIntervalTree(ea.LineControl, ea.IntervalData);
        }

        /// <summary>
        /// As with IntervalAdding, the tree node is removed only when no subscriber cancelled.
        /// </summary>
        public event PlanGridLine.PeriodEventHandler IntervalRemoving;
        private void OnIntervalRemoving(object sender, PlanGridLine.IntervalEventArgs ea)
        {
            if (IntervalRemoving != null)
                IntervalRemoving(sender, ea);

            if (!ea.Cancel)
                RemoveIntervalTree(ea.LineControl, ea.IntervalData);
        }

        /// <summary>
        /// The tree update removes the node matching the old interval and adds one for the new
        /// interval only if that removal found a node.
        /// </summary>
        public event PlanGridLine.PeriodChangeEventHandler IntervalChanging;
        private void OnIntervalChanging(object sender, PlanGridLine.IntervalChangeEventArgs ea)
        {
            if (IntervalChanging != null)
                IntervalChanging(sender, ea);

            if (!ea.Cancel)
                ChangingIntervalTree(ea.LineControl, ea.IntervalData, ea.IntervalDataOld);
        }
        
        public event PlanGridLine.SetIntervalEventHandler SetIntervalOperation;
        private void OnSetIntervalOperation(object sender, PlanGridLine.SetIntervalEventArgs ea)
        {
            // A read-only day cancels the operation before any subscriber is called, so
            // SetIntervalOperation is never raised while ReadOnly is true.
            if (this._ReadOnly)
            {
                ea.Cancel = true;
                return;
            }

            if (SetIntervalOperation != null)
                SetIntervalOperation(sender, ea);
        }
        
        public event PlanGridLine.AddIntervalEventHandler AddIntervalOperation;
        private void OnAddIntervalOperation(object sender, PlanGridLine.IntervalEventArgs ea)
        {
            if (AddIntervalOperation != null)
                AddIntervalOperation(sender, ea);
        }

        public event PlanGridLine.DragStateEventHandler DragState;
        private void OnDragState(object sender, PlanGridLine.DragStateEventArgs ea)
        {
            // The sender is replaced with this PlanDay, unlike the other forwarded line events,
            // which pass the line's sender through.
            if (DragState != null)
                DragState(this, ea);
        }

        private PlanGridLine focusedLine;

        /// <summary>
        /// Records the line for CopyLineDataFrom and FocusedLine, then gives keyboard focus to the
        /// scrolling panel that holds the table.
        /// </summary>
        private void OnFocusedLine(PlanGridLine line)
        {
            this.focusedLine = line;
            this.splitContainer.Panel2.Focus();
        }

        public event PlanGridLine.PlanGridLineHandler LineCopy;
        private void OnLineCopy(PlanGridLine line)
        {
            if (LineCopy != null)
                LineCopy(line);
        }

        public void Past()
        {
            // Delegates to the owning PlansByDay; the parameterless constructor leaves _Parent
            // null, so this needs a parent assigned first.
            this._Parent.Past();
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Owning container, set by the constructors or ParentControl.
        /// </summary>
        private PlansByDay _Parent;
        private DayType _Type;
        /// <summary>
        /// Either the DayType value cast to short or a day and month packed by GetDayID.
        /// </summary>
        private short _DayID;

        /// <summary>
        /// Default step of one second, pushed to every line by the Step setter and given to each
        /// new line in AppendLine.
        /// </summary>
        private TimeSpan _Step = new TimeSpan(0,0,1);
        public IDrawInterval DrawIntervalObject;

        /// <summary>
        /// Lines keyed by LineTypeData.Name, in the same order as they were added to tlpLines.
        /// </summary>
        private Dictionary<string,PlanGridLine> _lines = new Dictionary<string, PlanGridLine>();

        /// <summary>
        /// Full day length used to map times to x positions on the scale and passed to each new
        /// line.
        /// </summary>
        private TimeSpan _Duration = new TimeSpan(23,59,59);
        /// <summary>
        /// Horizontal offset of tlpLines inside the scrolling panel, zero or negative, taken from
        /// its Location.X in tlpLines_Move.
        /// </summary>
        private int _ScaleStartPos = 0;

        /// <summary>
        /// Vertical offset of tlpLines, taken from its Location.Y minus the 2-pixel starting top,
        /// so it is 0 when not scrolled.
        /// </summary>
        private int _LineStartPos = 0;
        private int rowHeigth = 29;
        /// <summary>
        /// Divides 24 to give how many visible widths the table spans; starting at 1 makes the
        /// constructor's Zoom = 1 return early without calling ZoomReset.
        /// </summary>
        int _Zoom = 1;

        private bool _ReadOnly = false;
        #endregion

        #region Civil and destructor
        public PlanDay()
        {
            InitializeComponent();
            // AutoSize lets the table grow in height as rows are added, so the scroll panel can
            // scroll vertically.
            tlpLines.AutoSize = true;
            Zoom = 1;
            // picLinesInfoDbl has no paint logic of its own: it is repainted with the same handler
            // whenever picLinesInfo is invalidated, so both label columns always show the same
            // rows.
            picLinesInfo.Invalidated += new InvalidateEventHandler(picLinesInfo_Invalidated);
            picLinesInfoDbl.Paint += new PaintEventHandler(picLinesInfo_Paint);
        }

        void picLinesInfo_Invalidated(object sender, InvalidateEventArgs e)
        {
            this.picLinesInfoDbl.Invalidate();
        }

        private void picLinesInfo_Resize(object sender, EventArgs e)
        {
            // Keeps the right-hand label panel the same size as the left label picture.
            this.panRightLines.Size = this.picLinesInfo.Size;
        }

        public PlanDay(DayType type, PlansByDay parent)
            :this()
        {
            _Parent = parent;
            SetDayPlanType(type);
        }
        public PlanDay(byte day,byte month, PlansByDay parent)
            : this()
        {
            _Parent = parent;
            SetDayPlanType(day, month);
        }

        /// <summary>
        /// Packs day into the first byte and month into the second, read with the machine's byte
        /// order; on little-endian, day 5 and month 3 give 0x0305, or 773. Day and Month unpack
        /// with GetBytes, so the round trip matches on either order.
        /// </summary>
        public static short GetDayID(byte day, byte month)
        {
            byte[] val = new byte[2] { day, month };
            return BitConverter.ToInt16(val, 0);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Append new PlanGridLine
        /// </summary>
        private void AppendLine(LineTypeData line_data,PlanGridLine line)
        {
            // OutputUserName, when present, is the label shown in the tree and the label columns;
            // the dictionary key and control name stay as Name.
            string name = (line_data.OutputUserName != null ? line_data.OutputUserName : line_data.Name);
            line.RowHeigth = RowHeigth;
            line.PlanDay = this;
            line.Margin = new Padding(1);
            line.Dock = DockStyle.Top;
            line.Name = line_data.Name;
            line.LineOutputName = name;

            // Each line's interval, drag, focus and copy events are routed through this control so
            // the tree stays in step and the owner receives one set of events per day.
            line.IntervalAdding += new PlanGridLine.PeriodEventHandler(OnIntervalAdding);
            line.IntervalRemoving += new PlanGridLine.PeriodEventHandler(OnIntervalRemoving);
            line.IntervalChanging += new PlanGridLine.PeriodChangeEventHandler(OnIntervalChanging);
            line.SetIntervalOperation += new PlanGridLine.SetIntervalEventHandler(OnSetIntervalOperation);
            line.UpdateIntervalOperation += new PlanGridLine.AddIntervalEventHandler(OnAddIntervalOperation);
            line.DragState += new PlanGridLine.DragStateEventHandler(OnDragState);
            line.FocusedLine += new PlanGridLine.PlanGridLineHandler(OnFocusedLine);
            line.LineCopy += new PlanGridLine.PlanGridLineHandler(OnLineCopy);

            line.Duration = Duration;
            line.Step = Step;

            // Dictionary.Add throws on a duplicate name; AddLine returns an existing line before
            // reaching here.
            _lines.Add(line_data.Name, line);
            // The line goes in the next free row, so LineIndex below is its zero-based row; with
            // two lines present the new one gets row 2 and LineIndex 2.
            tlpLines.Controls.Add(line, 0, tlpLines.Controls.Count);
            tlpLines.RowCount = tlpLines.Controls.Count;
            
            line.LineIndex = (short)(tlpLines.Controls.Count - 1);

            OnLineAdded(this, new LineEventArgs(line));

            // Tree layout: a root node per line tagged with the PlanGridLine, one child per axis
            // tagged with its AxisData, and interval nodes added later beneath the axes.
            TreeNode tn_line = this.treePlanData.Nodes.Add(name);
            tn_line.Tag = line;

            if (line.Axis != null)
            {
                TreeNode tn_axis;
                foreach (AxisData item in line.Axis)
                {
                    tn_axis = tn_line.Nodes.Add(item.Name);
                    tn_axis.Tag = item;
                }
            }
        }

        private void picScale_Paint(object sender, PaintEventArgs e)
        {
            TimeSpan step = new TimeSpan(1, 0, 0);
            HScrollProperties scroll_prop = splitContainer.Panel2.HorizontalScroll;
            // When the scroll bar is shown, one small or large scroll step is set to the pixel
            // width of one hour across the whole table.
            if (scroll_prop.Visible)
            {
                scroll_prop.Minimum = 0;
                scroll_prop.Maximum = tlpLines.Width;
                int pos = PlanGridLine.GetXPosByTimePosition(step, scroll_prop.Maximum, Duration);
                scroll_prop.LargeChange = pos;
                scroll_prop.SmallChange = pos;
            }

            string format = "{0:D2}:{1:D2}";
            // The tick spacing follows how many visible widths the table spans: Zoom 1 gives 24
            // and 5-minute ticks, Zoom 3 gives 8 and 10-minute ticks, and Zoom 5 gives 4.8 so
            // ticks stay hourly and show only the hour.
            float chart_Size = 24.0f / (float)Zoom;
            if (chart_Size >= 10)
            {
                step = new TimeSpan(0, 5, 0);
            }
            else if (chart_Size >= 5)
            {
                step = new TimeSpan(0, 10, 0);
            }
            else
                format = "{0:D2}";

            Pen p = new Pen(Color.Gray);
            p.DashStyle = DashStyle.Dash;

            Font f = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);
            SolidBrush br = new SolidBrush(Color.Black);

            // The table's horizontal offset shifts every tick so the scale lines up with the
            // scrolled grid.
            float scrool_pos = (float)_ScaleStartPos % (float)tlpLines.Width;

            TimeSpan i = new TimeSpan(0, 0, 0);

            // Ticks run from zero through Duration inclusive; 1 is added to x and the width is
            // reduced by 3 before mapping.
            while (i <= Duration)
            {
                int x = PlanGridLine.GetXPosByTimePosition(i, tlpLines.Width - 3, Duration) + (int)scrool_pos + 1;
                e.Graphics.DrawLine(p, x, 0, x, Height);
                e.Graphics.DrawString(string.Format(format, i.Hours, i.Minutes, i.Seconds), f, br, x + 1, 5);
                i = i.Add(step);
            }
        }

        private void picLinesInfo_Paint(object sender, PaintEventArgs e)
        {
            VScrollProperties scroll_prop = splitContainer.Panel2.VerticalScroll;

            // pos is reassigned from each line's height inside the loop; this initial value is not
            // used.
            int pos = RowHeigth;
            int max_height = tlpLines.Height;

            Pen p = new Pen(Color.Gray);
            p.DashStyle = DashStyle.Dash;

            Font f = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);
            SolidBrush br = new SolidBrush(Color.Black);

            // The vertical offset of the table shifts every label so it lines up with the scrolled
            // rows.
            float scrool_pos = (float)_LineStartPos % (float)max_height;
            pos = 0;
            int i = 0;
            int py = 0;

            // Rows are drawn in table order, each advancing by its height plus 2 for the one-pixel
            // margin above and below set in AppendLine; drawing stops after the table height or
            // the last row.
            while (py <= max_height)
            {
                if (tlpLines.Controls.Count <= i)
                    break;

                PlanGridLine pgl = (PlanGridLine)tlpLines.Controls[i];
                pos = pgl.Height;
                i++;

                int y = (py + (int)scrool_pos);
                e.Graphics.DrawLine(p, 0, y, splitContainerView.Panel2.Width, y);
                // Each row's dashed separator is drawn at its top edge with the label 5 pixels
                // below it.
                e.Graphics.DrawString(pgl.LineOutputName, f, br, 1, y + 5);
                py += pos+2;
            }
        }

        private void PlanDay_Resize(object sender, EventArgs e)
        {
            ZoomReset();
        }

        private void tlpLines_Move(object sender, EventArgs e)
        {
            // Location.Y starts at 2, so subtracting 2 gives 0 with no scroll; scrolled down 100
            // pixels the Y becomes -98 and _LineStartPos -100.
            _LineStartPos = tlpLines.Location.Y-2;
            _ScaleStartPos = tlpLines.Location.X;

            // Update forces the repaint now, so the labels and scale follow the table during the
            // scroll.
            picLinesInfo.Invalidate();
            picLinesInfo.Update();

            picScale.Invalidate();
            picScale.Update();

            // PlanScroll receives the positive vertical offset, 100 in the example above.
            ScrollEventArgs sea = new ScrollEventArgs(ScrollEventType.ThumbPosition, _LineStartPos * (-1), ScrollOrientation.VerticalScroll);
            OnScrollPlan(sea);
        }

        private void splitContainerMain_SplitterMoved(object sender, SplitterEventArgs e)
        {
            ZoomReset();
            // When the splitter was moved through the Splitter property, the layout is still reset
            // but SplitterMoved is not raised, so only user drags are forwarded.
            if (_ResetSplitter)
                return;

            OnSplitterMoved(this, e);
        }

        private void splitContainerView_SplitterMoved(object sender, SplitterEventArgs e)
        {
            ZoomReset();
            // Same rule as the main splitter: moves made through EditorsSplitter do not raise
            // EditorsSplitterMoved.
            if (_ResetEditorsSplitter)
                return;

            OnEditorsSpliterMoved(this, e);
        }

        private void splitContainer_Panel2_Paint(object sender, PaintEventArgs e)
        {
        }

        private void splitContainer_Panel2_Scroll(object sender, ScrollEventArgs e)
        {
            // Repaints the panel immediately before PlanScroll subscribers react to the new
            // position.
            splitContainer.Panel2.Update();
            OnScrollPlan(e);
        }

        private void picLinesInfo_MouseMove(object sender, MouseEventArgs e)
        {
            // The mouse y is converted to table coordinates by adding the vertical scroll value,
            // then rows are walked accumulating height plus 2 for margins. With 29-pixel rows and
            // mouse_y 40, the first bottom is 31 and the second 62, so the second row gets focus.
            int mouse_y = e.Y + splitContainer.Panel2.VerticalScroll.Value;
            int line_bottom = 0;
            // Counts Lines but indexes tlpLines.Controls, so this relies on both holding the same
            // lines in the same order.
            for (int i = 0; i < Lines.Count; i++)
            {
                PlanGridLine pgl = (PlanGridLine)tlpLines.Controls[i];
                line_bottom += pgl.Height + 2;
                if (line_bottom >= mouse_y)
                {
                    OnFocusedLine(pgl);
                    return;
                }
            }
        }

        private void ZoomReset()
        {
            // Visible width for the grid: the view panel minus the label column, 1 pixel and 20
            // more. With a 600-pixel panel and 147-pixel labels that is 432, so Zoom 1 makes the
            // table 24 times wider, 10368 pixels, and Zoom 24 makes it 432.
            int width = splitContainerView.Panel2.Width - splitContainerMain.Panel1.Width-1;
            width -= 20;
            // The table is hidden while its width changes and shown again after, so the rows are
            // not visibly relaid out mid-change.
            tlpLines.Visible = false;
            float chart_Size = 24.0f / (float)Zoom;
            tlpLines.Width = (int)(width * chart_Size);
            // If the table would end before the right edge at the current offset, the scale offset
            // returns to 0.
            if (tlpLines.Width + _ScaleStartPos < width)
            {
                _ScaleStartPos = 0;
            }
            tlpLines.Visible = true;
            picScale.Invalidate();
            picScale.Update();
        }
        
        public void SetDayPlanType(DayType type)
        {
            _Type = type;
            // Predefined day types use the enum value itself as the identifier.
            _DayID = (short)type;
        }

        public void SetDayPlanType(byte day, byte month)
        {
            // A calendar day is always typed Other, which is what the Day and Month getters test
            // before unpacking.
            _Type = DayType.Other;
            _DayID = PlanDay.GetDayID(day, month);
        }

        /// <summary>
        /// BeginUpdate and EndUpdate only toggle the table's visibility; they do not nest.
        /// </summary>
        public void BeginUpdate()
        {
            this.tlpLines.Visible = false;
        }

        public void EndUpdate()
        {
            this.tlpLines.Visible = true;
        }

        public void Clear()
        {
            this.BeginUpdate();

            // Dictionary and tree are cleared first; LineRemoved is not raised for lines cleared
            // here.
            this.treePlanData.Nodes.Clear();
            this._lines.Clear();
            
            for (int i = 0; i < this.tlpLines.Controls.Count; i++)
            {
                Control c = this.tlpLines.Controls[i];
                if (c is PlanGridLine)
                {
                    ((PlanGridLine)c).Clear();
                }
                // Removing shifts the next control down to index i, so i is stepped back to visit
                // it; each control is cleared and disposed after removal.
                this.tlpLines.Controls.Remove(c);
                i--;
                c.Dispose();
            }
            this.tlpLines.Controls.Clear();
            this.tlpLines.RowCount = 0;
            this.EndUpdate();
        }

        public int Splitter
        {
            get
            {
                return this.splitContainerMain.SplitterDistance;
            }
            set
            {
                // Only a real change goes through SetSplitterPosition, so setting the same
                // distance causes no move event.
                if (this.splitContainerMain.SplitterDistance != value)
                {
                    this.SetSplitterPosition(value);
                }
            }
        }

        bool _ResetSplitter = false;
        private void SetSplitterPosition(int value)
        {
            // The flag is set around the assignment so splitContainerMain_SplitterMoved skips
            // raising SplitterMoved, and the finally clears it even if the assignment throws.
            _ResetSplitter = true;
            try
            {
                this.splitContainerMain.SplitterDistance = value;
            }
            finally
            { 
                _ResetSplitter = false; 
            }
        }

        public int EditorsSplitter
        {
            get
            {
                return this.splitContainerView.SplitterDistance;
            }
            set
            {
                if (this.splitContainerView.SplitterDistance != value)
                {
                    this.SetEditorsSplitterPosition(value);
                }
            }
        }

        bool _ResetEditorsSplitter = false;
        private void SetEditorsSplitterPosition(int value)
        {
            // Same pattern as SetSplitterPosition, for the tree and grid splitter.
            _ResetEditorsSplitter = true;
            try
            {
                this.splitContainerView.SplitterDistance = value;
            }
            finally
            {
                _ResetEditorsSplitter = false; 
            }
            
        }

        public bool TreeView
        {
            get
            {
                return !this.splitContainerView.Panel1Collapsed;
            }
            set
            {
                // Collapsing or showing the tree panel changes the grid's width, so ZoomReset
                // recomputes the table size.
                this.splitContainerView.Panel1Collapsed = !value;
                this.ZoomReset();
            }
        }

        public bool VisualView
        {
            get
            {
                return !this.splitContainerView.Panel2Collapsed;
            }
            set
            {
                this.splitContainerView.Panel2Collapsed = !value;
                this.ZoomReset();
            }
        }

        public PlanGridLine AddLine(LineTypeData line_data)
        {
            // Lines are unique by name: a repeated name returns the existing line without applying
            // the new data.
            if (_lines.ContainsKey(line_data.Name))
                return _lines[line_data.Name];

            // A line with no axis data is not created and null is returned.
            if (line_data.AxisData == null)
                return null;

            // The axes are copied into an array before AppendLine builds the axis nodes in the
            // tree.
            PlanGridLine line = new PlanGridLine(this, line_data.Name);
            line.Axis = line_data.AxisData.ToArray();
            AppendLine(line_data,line);

            return line;
        }

        public PlanGridLine GetLine(string line_name)
        {
            if (!_lines.ContainsKey(line_name))
                return null;
            return _lines[line_name];
        }

        /// <summary>
        /// Full removal: table row, dictionary entry, tree node, LineRemoved, then Clear and
        /// Dispose on the line.
        /// </summary>
        private void RemoveLine(string line_name)
        {
            if (!_lines.ContainsKey(line_name))
                return;

            PlanGridLine line = _lines[line_name];
            tlpLines.Controls.Remove(line);
            // Row count is kept equal to the remaining number of controls.
            tlpLines.RowCount = tlpLines.Controls.Count;
            _lines.Remove(line_name);

            foreach (TreeNode tn_line in treePlanData.Nodes)
            {
                if (tn_line.Tag == line)
                {
                    treePlanData.Nodes.Remove(tn_line);
                    break;                  
                }
            }

            // LineRemoved is raised before the line is cleared and disposed, so handlers still get
            // a usable control.
            OnLineRemoved(this, new LineEventArgs(line));
            line.Clear();
            line.Dispose();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Scroll position of plan day
        /// </summary>
        public Point ScrollValue  {
            get 
            {
                return new Point(splitContainer.Panel2.HorizontalScroll.Value, splitContainer.Panel2.VerticalScroll.Value);
            }
            set 
            {
                // The new position is applied only when both coordinates fall inside their scroll
                // ranges; otherwise the setter does nothing.
                if (value.X >= splitContainer.Panel2.HorizontalScroll.Minimum && value.X <= splitContainer.Panel2.HorizontalScroll.Maximum &&
                    value.Y >= splitContainer.Panel2.VerticalScroll.Minimum && value.Y <= splitContainer.Panel2.VerticalScroll.Maximum)
                    splitContainer.Panel2.AutoScrollPosition = value;
            }
        }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        /// <summary>
        /// Day plan code identifier
        /// </summary>
        public short DayID
        {
            get { return _DayID; }
        }
        /// <summary>
        /// Gets day plan type
        /// </summary>
        public DayType Type
        {
            get { return _Type;}
        }
        /// <summary>
        /// Gets day byte code if
        /// </summary>
        public byte Day
        {
            get {
                // Returns 0 for predefined day types and for an identifier of -1; otherwise reads
                // the low byte written by GetDayID.
                if (_Type != DayType.Other || _DayID == -1)
                    return 0;
                
                byte[] t = BitConverter.GetBytes(_DayID);
                return t[0];
            }
        }
        /// <summary>
        /// Gets month byte code if
        /// </summary>
        public byte Month
        {
            get { 
                // Same guard as Day; reads the second byte packed by GetDayID.
                if(_Type != DayType.Other || _DayID==-1)
                    return 0;

                byte[] t = BitConverter.GetBytes(_DayID);
                return t[1]; }
        }
        /// <summary>
        /// Step of interval moving
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public TimeSpan Step
        {
            get { return _Step; }
            set {
                // Each line only receives a new value when the step actually changes.
                if (_Step == value)
                    return;

                _Step = value;

                foreach (Control c in tlpLines.Controls)
                {
                    if (c is PlanGridLine)
                    {
                        PlanGridLine l = (PlanGridLine)c;
                        l.Step = this.Step;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets/sets conatinging PlansByDay
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public PlansByDay ParentControl
        {
            get { return _Parent; }
            set { _Parent = value; }
        }
        /// <summary>
        /// Grafic prefed Height
        /// </summary>
        public int RowHeigth
        {
            get { return rowHeigth; }
            set {
                if (rowHeigth == value)
                    return;

                rowHeigth = value;
                // On a change the table is emptied and every line re-added from the dictionary
                // with the new height, at row LineIndex + 1, then the labels are repainted for the
                // new row heights.
                if (_lines == null)
                    return;

                tlpLines.Controls.Clear();
                tlpLines.Height = rowHeigth;
                foreach (PlanGridLine l in _lines.Values)
                {
                    l.RowHeigth = RowHeigth;
                    tlpLines.Controls.Add(l, 0, l.LineIndex + 1);
                }
                tlpLines.Refresh();
                this.picLinesInfo.Invalidate();
                this.picLinesInfo.Update();
            }
        }

        public PlanGridLine FocusedLine
        {
            // The line last set by OnFocusedLine, from mouse movement over the labels or a line's
            // own focus event; null until then.
            get { return focusedLine; }
        }
        /// <summary>
        /// Gets lines by name
        /// </summary>
        public Dictionary<string, PlanGridLine> Lines
        {
            get { return _lines; }
        }
        /// <summary>
        /// Gets/sets duration of full day
        /// </summary>
        public TimeSpan Duration
        {
            get { return _Duration; }
            // Setting Duration does not update lines that already exist; AppendLine copies it only
            // to new lines.
            set { _Duration = value; }
        }

        /// <summary>
        /// Zoom
        /// </summary>
        public int Zoom
        {
            get {
                return _Zoom;            
            }
            set {
                // ZoomReset runs only when the value changes.
                if (_Zoom == value)
                    return;
                _Zoom = value;
                ZoomReset();
            }
        }
        #endregion


        /// <summary>
        /// Removes the line from the table and dictionary and raises LineRemoved; the tree node
        /// stays and the line is neither cleared nor disposed.
        /// </summary>
        private void RemoveLineByName(string line_name)
        {
            if (!_lines.ContainsKey(line_name))
                return;
            
            PlanGridLine line = _lines[line_name];
            tlpLines.Controls.Remove(line);
            _lines.Remove(line_name);
            OnLineRemoved(this, new LineEventArgs(line));
        }

        /// <summary>
        /// Event-handler form that takes the line from the sender and removes it by its control
        /// name, which AppendLine set to the dictionary key.
        /// </summary>
        private void RemoveLine(object sender, EventArgs e)
        {
            PlanGridLine line = (PlanGridLine)sender;
            RemoveLineByName(line.Name);
        }

        private bool CopyLineData(PlanGridLine copy_line, PlanGridLine this_line)
        {
            // Nothing is copied from a null line, onto the same line, or from a line with no
            // intervals; these return false.
            if (copy_line == null || this_line == null || copy_line == this_line)
                return false;
            
            if (copy_line.IntervalsList.Count == 0)
                return false;
            SortedList<TimeSpan, LineIntervalData> line_data_copy;
            SortedList<TimeSpan, LineIntervalData> line_data_paste;
            LineIntervalData item; LineIntervalData new_item;
            // Only axes of the source line are visited, and for each one only interval start times
            // not already present on the same axis of the target are pasted, so existing target
            // intervals are never overwritten.
            foreach (AxisData axis in copy_line.Axis)
            {
                if (copy_line.IntervalsList.ContainsKey(axis.AxisType))
                {
                    line_data_copy = copy_line.IntervalsList[axis.AxisType];
                    line_data_paste = null;
                    if (this_line.IntervalsList.ContainsKey(axis.AxisType))
                    {
                        line_data_paste = this_line.IntervalsList[axis.AxisType];
                    }
                    
                    foreach (TimeSpan span in line_data_copy.Keys)
                    {
                        if (line_data_paste == null || !line_data_paste.ContainsKey(span))
                        {
                            item = line_data_copy[span];
                            // Each pasted interval is a new LineIntervalData built from the
                            // source's fields, so the two lines do not share interval objects.
                            new_item = new LineIntervalData(item.AxisType, item.Begin, item.UserName, item.Comment, item.BackColor, item.Tag);
                            this_line.SetInterval(span, new_item, true, false);
                        }
                    }
                }
            }

            // True means the copy was attempted, even if every start time already existed and
            // nothing was added.
            return true;
        }

        internal void CopyDataFrom(PlanDay plan)
        {
            // Lines are paired by LineIndex and equal axis count; each pair's data is merged
            // through CopyLineData, which leaves existing intervals untouched.
            foreach (PlanGridLine line_from in plan.Lines.Values)
            {
                foreach (PlanGridLine line_to in this.Lines.Values)
                {
                    if (line_to.LineIndex == line_from.LineIndex && line_to.Axis.Length == line_from.Axis.Length)
                    { 
                        CopyLineData(line_from,line_to);
                    }
                }
            }
        }

        internal void CopyLineDataFrom(PlanGridLine copy_line)
        {
            // With no focused line CopyLineData returns false and nothing is copied.
            this.CopyLineData(copy_line, this.FocusedLine);
        }

        System.ComponentModel.IContainer components;

        /// <summary>
        /// One-column table that stacks the PlanGridLine rows; its Location changes as the
        /// enclosing panel scrolls.
        /// </summary>
        TableLayoutPanel tlpLines;
        
        SplitContainer splitContainer;
        PictureBox picScale;
        SplitContainer splitContainerMain;

        PictureBox picLinesInfo;
        SplitContainer splitContainerView;
        TreeView treePlanData;
        ContextMenuStrip cmnuTree;

        Panel panRightLines;
        /// <summary>
        /// Mirror of picLinesInfo in the right-hand panel, painted by the same handler.
        /// </summary>
        PictureBox picLinesInfoDbl;

        /// <summary>
        /// Disposes the designer container components; the child controls are disposed with the
        /// control collection by the base class.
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
        /// Layout: splitContainerView holds the tree on the left and splitContainerMain on the
        /// right; splitContainerMain holds the label picture and splitContainer, whose fixed top
        /// panel shows the scale and whose scrolling bottom panel holds tlpLines; panRightLines
        /// docks at the right with the label copy.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpLines = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.picScale = new System.Windows.Forms.PictureBox();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.picLinesInfo = new System.Windows.Forms.PictureBox();
            this.splitContainerView = new System.Windows.Forms.SplitContainer();
            this.treePlanData = new System.Windows.Forms.TreeView();
            this.cmnuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.panRightLines = new System.Windows.Forms.Panel();
            this.picLinesInfoDbl = new System.Windows.Forms.PictureBox();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picScale)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLinesInfo)).BeginInit();
            this.splitContainerView.Panel1.SuspendLayout();
            this.splitContainerView.Panel2.SuspendLayout();
            this.splitContainerView.SuspendLayout();
            this.panRightLines.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLinesInfoDbl)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpLines
            // 
            this.tlpLines.ColumnCount = 1;
            this.tlpLines.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLines.Location = new System.Drawing.Point(0, 2);
            this.tlpLines.Name = "tlpLines";
            this.tlpLines.RowCount = 1;
            this.tlpLines.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLines.Size = new System.Drawing.Size(463, 52);
            this.tlpLines.TabIndex = 1;
            this.tlpLines.Move += new System.EventHandler(this.tlpLines_Move);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer.Panel1.Controls.Add(this.picScale);
            this.splitContainer.Panel1MinSize = 20;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.Panel2.Controls.Add(this.tlpLines);
            this.splitContainer.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer_Panel2_Paint);
            this.splitContainer.Panel2.Scroll += new System.Windows.Forms.ScrollEventHandler(this.splitContainer_Panel2_Scroll);
            this.splitContainer.Size = new System.Drawing.Size(129, 374);
            this.splitContainer.SplitterDistance = 20;
            this.splitContainer.TabIndex = 2;
            // 
            // picScale
            // 
            this.picScale.Dock = System.Windows.Forms.DockStyle.Top;
            this.picScale.Location = new System.Drawing.Point(0, 0);
            this.picScale.Name = "picScale";
            this.picScale.Size = new System.Drawing.Size(129, 20);
            this.picScale.TabIndex = 0;
            this.picScale.TabStop = false;
            this.picScale.Paint += new System.Windows.Forms.PaintEventHandler(this.picScale_Paint);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainerMain.Panel1.Controls.Add(this.picLinesInfo);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainer);
            this.splitContainerMain.Size = new System.Drawing.Size(280, 374);
            this.splitContainerMain.SplitterDistance = 147;
            this.splitContainerMain.TabIndex = 3;
            this.splitContainerMain.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerMain_SplitterMoved);
            // 
            // picLinesInfo
            // 
            this.picLinesInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picLinesInfo.BackColor = System.Drawing.SystemColors.Control;
            this.picLinesInfo.Location = new System.Drawing.Point(0, 27);
            this.picLinesInfo.Name = "picLinesInfo";
            this.picLinesInfo.Size = new System.Drawing.Size(146, 347);
            this.picLinesInfo.TabIndex = 1;
            this.picLinesInfo.TabStop = false;
            this.picLinesInfo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picLinesInfo_MouseMove);
            this.picLinesInfo.Resize += new System.EventHandler(this.picLinesInfo_Resize);
            this.picLinesInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.picLinesInfo_Paint);
            // 
            // splitContainerView
            // 
            this.splitContainerView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerView.Location = new System.Drawing.Point(0, 0);
            this.splitContainerView.Name = "splitContainerView";
            // 
            // splitContainerView.Panel1
            // 
            this.splitContainerView.Panel1.Controls.Add(this.treePlanData);
            // 
            // splitContainerView.Panel2
            // 
            this.splitContainerView.Panel2.Controls.Add(this.splitContainerMain);
            this.splitContainerView.Size = new System.Drawing.Size(466, 374);
            this.splitContainerView.SplitterDistance = 182;
            this.splitContainerView.TabIndex = 4;
            this.splitContainerView.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerView_SplitterMoved);
            // 
            // treePlanData
            // 
            this.treePlanData.AllowDrop = true;
            this.treePlanData.ContextMenuStrip = this.cmnuTree;
            this.treePlanData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treePlanData.Location = new System.Drawing.Point(0, 0);
            this.treePlanData.Name = "treePlanData";
            this.treePlanData.ShowNodeToolTips = true;
            this.treePlanData.Size = new System.Drawing.Size(182, 374);
            this.treePlanData.TabIndex = 1;
            this.treePlanData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treePlanData_MouseClick);
            this.treePlanData.DragDrop += new System.Windows.Forms.DragEventHandler(this.treePlanData_DragDrop);
            this.treePlanData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treePlanData_MouseDown);
            this.treePlanData.DragOver += new System.Windows.Forms.DragEventHandler(this.treePlanData_DragOver);
            // 
            // cmnuTree
            // 
            this.cmnuTree.Name = "cmnuTree";
            this.cmnuTree.Size = new System.Drawing.Size(61, 4);
            // 
            // panRightLines
            // 
            this.panRightLines.BackColor = System.Drawing.SystemColors.Control;
            this.panRightLines.Controls.Add(this.picLinesInfoDbl);
            this.panRightLines.Dock = System.Windows.Forms.DockStyle.Right;
            this.panRightLines.Location = new System.Drawing.Point(466, 0);
            this.panRightLines.Name = "panRightLines";
            this.panRightLines.Size = new System.Drawing.Size(148, 374);
            this.panRightLines.TabIndex = 5;
            // 
            // picLinesInfoDbl
            // 
            this.picLinesInfoDbl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picLinesInfoDbl.BackColor = System.Drawing.SystemColors.Control;
            this.picLinesInfoDbl.Location = new System.Drawing.Point(1, 27);
            this.picLinesInfoDbl.Name = "picLinesInfoDbl";
            this.picLinesInfoDbl.Size = new System.Drawing.Size(146, 347);
            this.picLinesInfoDbl.TabIndex = 2;
            this.picLinesInfoDbl.TabStop = false;
            // 
            // PlanDay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.splitContainerView);
            this.Controls.Add(this.panRightLines);
            this.Name = "PlanDay";
            this.Size = new System.Drawing.Size(614, 374);
            this.Resize += new System.EventHandler(this.PlanDay_Resize);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picScale)).EndInit();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLinesInfo)).EndInit();
            this.splitContainerView.Panel1.ResumeLayout(false);
            this.splitContainerView.Panel2.ResumeLayout(false);
            this.splitContainerView.ResumeLayout(false);
            this.panRightLines.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLinesInfoDbl)).EndInit();
            this.ResumeLayout(false);

        }

        #region TreePlanData methods

        #region Fields

        private void AppendIntervalTree(PlanGridLine planGridLine, LineIntervalData lineIntervalData)
        {
            // Tree painting is suspended during the edit, and the finally resumes it on every
            // early return.
            this.treePlanData.BeginUpdate();
            try
            {
                TreeNode tn_line = this.FindLineNode(planGridLine);
                if (tn_line == null)
                    return;

                TreeNode tn_axi = this.FindAxisNode(tn_line, lineIntervalData.AxisType);
                if (tn_axi == null)
                    return;

                TimeSpan begin = lineIntervalData.Begin;
                // Interval nodes are labelled with the start time as hh:mm:ss in brackets followed
                // by the interval's user name.
                string mudref = string.Format("[{0:D2}:{1:D2}:{2:D2}] {3}", begin.Hours, begin.Minutes, begin.Seconds, lineIntervalData.UserName);
                int insert_index = -1;

                int index = -1;
                // Keeps the axis children sorted by Begin: the new node goes before the first node
                // that starts later, so with 08:00 and 12:00 present, 10:00 goes at index 1; an
                // equal start goes after the existing one, and a latest start is appended.
                foreach (var item in tn_axi.Nodes)
                {
                    TreeNode tn = (TreeNode)item;
                    index++;
                    LineIntervalData li = (LineIntervalData)tn.Tag;
                    if (li.Begin > lineIntervalData.Begin)
                    {
                        insert_index = index;
                        break;
                    }
                }

                TreeNode tn_new = null;
                if (insert_index == -1)
                {
                    tn_new = tn_axi.Nodes.Add(mudref);
                }
                else
                {
                    tn_new = tn_axi.Nodes.Insert(insert_index, mudref);
                }
                if (tn_new != null)
                    tn_new.Tag = lineIntervalData;
            }
            finally
            {
                this.treePlanData.EndUpdate();
            }
        }

        private bool RemoveIntervalTree(PlanGridLine planGridLine, LineIntervalData lineIntervalData)
        {
            this.treePlanData.BeginUpdate();
            try
            {
                TreeNode tn_line = this.FindLineNode(planGridLine);
                if (tn_line == null)
                    return false;

                TreeNode tn_axi = this.FindAxisNode(tn_line, lineIntervalData.AxisType);
                if (tn_axi == null)
                    return false;

                // Removes the first interval node whose Begin matches; returning right after the
                // removal ends the loop before the collection is enumerated again.
                foreach (TreeNode tn in tn_axi.Nodes)
                {
                    LineIntervalData li = (LineIntervalData)tn.Tag;
                    if (li.Begin == lineIntervalData.Begin)
                    {
                        tn_axi.Nodes.Remove(tn);
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                this.treePlanData.EndUpdate();
            }
        }

        private void ChangingIntervalTree(PlanGridLine planGridLine, LineIntervalData lineIntervalData, LineIntervalData lineIntervalDataOld)
        {
            // The new interval is added only when the old one was found, so a change never leaves
            // two nodes for one interval.
            if (RemoveIntervalTree(planGridLine, lineIntervalDataOld))
                AppendIntervalTree(planGridLine, lineIntervalData);
        }

        private TreeNode FindLineNode(PlanGridLine line)
        {
            TreeNode tn_line = null;
            // Only root nodes are searched, where each line node is tagged with its PlanGridLine.
            foreach (TreeNode tn in this.treePlanData.Nodes)
            {
                if (tn.Tag == line)
                {
                    tn_line = tn;
                    break;
                }
            }
            return tn_line;
        }

        private TreeNode FindAxisNode(TreeNode tree_line, string axis_type)
        {
            foreach (TreeNode tn in tree_line.Nodes)
            {
                // Children of a line node are all axis nodes from AppendLine, so each Tag is
                // AxisData.
                AxisData a = (AxisData)tn.Tag;
                if (a.AxisType == axis_type)
                {
                    return tn;
                }
            }
            return null;
        }

        #endregion

        #region Events

        private void treePlanData_MouseDown(object sender, MouseEventArgs e)
        {
            // Selects the node under the cursor on any button, so a right-click also selects
            // before the context menu opens.
            this.treePlanData.SelectedNode = this.treePlanData.GetNodeAt(e.X, e.Y);
        }

        private void treePlanData_DragDrop(object sender, DragEventArgs e)
        {
            // Drops onto the line found by the last DragOver; nothing happens if none was found.
            if (dragdrop_node == null)
                return;

            PlanGridLine plan_line = (PlanGridLine)dragdrop_node.Tag;
            plan_line.Interval_DragDrop(sender, e);
        }

        private void treePlanData_DragOver(object sender, DragEventArgs e)
        {
            // Drag coordinates are in screen space and are converted to tree coordinates before
            // the hit test.
            Point p = this.treePlanData.PointToClient(new Point(e.X, e.Y));
            dragdrop_node = this.treePlanData.GetNodeAt(p);

            if (dragdrop_node == null)
                return;

            // Hovering an axis or interval node targets its owning line; the line's own handler is
            // then given the event after the effect is set to Copy.
            dragdrop_node = FindParentLineNode(dragdrop_node);

            if (dragdrop_node == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            
            e.Effect = DragDropEffects.Copy;
            
            PlanGridLine plan_line = (PlanGridLine)dragdrop_node.Tag;
            plan_line.Interval_DragOver(sender, e);
        }

        private TreeNode FindParentLineNode(TreeNode dragdrop_node)
        {
            // Walks up from the node itself, so a line node returns itself; null means no ancestor
            // is tagged with a PlanGridLine.
            TreeNode n = dragdrop_node;
            do
            {
                if (n.Tag is PlanGridLine)
                    break;

                n = n.Parent;
            } while (n != null);
            
            return n;
        }

        private void treePlanData_MouseClick(object sender, MouseEventArgs e)
        {
            TreeNode node =this.treePlanData.GetNodeAt(e.X, e.Y);
            if (node == null)
                return;

            if (e.Button != MouseButtons.Right)
                return;

            // Only a right-click on an interval node opens a menu, and the menu shown is the
            // owning line's period menu at the clicked screen position.
            if (!(node.Tag is LineIntervalData))
                return;

            TreeNode node_line= FindParentLineNode(node);
            if (node_line == null)
                return;

            PlanGridLine line = (PlanGridLine)node_line.Tag;
            Point p = this.treePlanData.PointToScreen(new Point(e.X,e.Y));
            line.cmnuPeriod.Show(p);
            
        }

        #endregion
        /// <summary>
        /// Line node under the last DragOver, reused by treePlanData_DragDrop.
        /// </summary>
        private TreeNode dragdrop_node;

        
        #endregion
    }
}
