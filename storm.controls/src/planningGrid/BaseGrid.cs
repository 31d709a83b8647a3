/*
 * A Windows Forms control that hosts a Pane for drawing, hit-testing and scroll metrics, plus a
 * View that a subclass creates with Init. Scroll state moves both ways. Pane scroll events copy
 * the pane's position into the scroll bar values, and each bar's ValueChanged handler writes its
 * value back into the pane. When the pane's extent changes or the control is resized,
 * UpdateScrollBars recomputes the pane size and the bar layout. Mouse, double-click and drag
 * events are forwarded to the pane. Other code in the assembly can read the action binding arrays
 * through internal properties and raise the public Performing events through RaiseMouseAction and
 * RaiseClickAction.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace storm.controls.planningGrid {

    public abstract class BaseGrid: Control {

        /// <summary>
        /// Receives this control in its constructor. Its Size is assigned in UpdateScrollBars, and
        /// OnPaint draws it offset by one pixel so the border fits around it.
        /// </summary>
        readonly Pane pane;
        /// <summary>
        /// Stays null until Init runs. ActiveCell, Selection, SetActiveCell, GetActiveCellPlace,
        /// UpdateGridSize and Dispose all dereference it, so a subclass must call Init before any
        /// of them is used.
        /// </summary>
        View view;

        /// <summary>
        /// Both bars start hidden. UpdateScrollBars shows a bar only when the content's extent in
        /// that direction is larger than the visible page.
        /// </summary>
        readonly HScrollBar horzScroll = new HScrollBar();
        readonly VScrollBar vertScroll = new VScrollBar();

        /// <summary>
        /// Default mouse bindings: left button with no modifier, left button with Shift, and right
        /// button. AddMouseActionBindings appends after these, so the defaults keep the lower
        /// indexes.
        /// </summary>
        MouseActionBinding[] mouseActionBindings = new MouseActionBinding[] {
            new MouseActionBinding(BaseGridMouseActions.NewSelection, new MouseButtonInfo(MouseButtons.Left, Keys.None)),
            new MouseActionBinding(BaseGridMouseActions.AddSelection, new MouseButtonInfo(MouseButtons.Left, Keys.Shift)),
            new MouseActionBinding(BaseGridMouseActions.BeginDragDrop, new MouseButtonInfo(MouseButtons.Right, Keys.None))
        };

        /// <summary>
        /// Default click binding: a right click with no modifier keys maps to ShowContextMenu.
        /// </summary>
        ClickActionBinding[] clickActionBindings = new ClickActionBinding[] {
            new ClickActionBinding(BaseGridClickActions.ShowContextMenu, new MouseClickInfo(false, MouseButtons.Right, Keys.None))
        };

        /// <summary>
        /// Handlers are attached to the pane right after it is created, so its scroll and
        /// invalidation events reach the bars and the control. Opaque skips the background erase,
        /// because OnPaint covers the client area itself; together with double buffering this
        /// avoids flicker. StandardDoubleClick is what lets OnMouseDoubleClick fire.
        /// </summary>
        public BaseGrid() {

            this.pane = new Pane(this);
            this.pane.Invalidated += new AreaEventHandler(this.pane_Invalidated);
            this.pane.ScrollChanged += new EventHandler(this.pane_ScrollChanged);
            this.pane.HorzScrollChanged += new EventHandler(this.pane_HorzScrollChanged);
            this.pane.VertScrollChanged += new EventHandler(this.pane_VertScrollChanged);

            this.Controls.Add(this.horzScroll);
            this.Controls.Add(this.vertScroll);
            this.horzScroll.Visible = false;
            this.horzScroll.ValueChanged += new EventHandler(this.horzScroll_ValueChanged);
            this.vertScroll.Visible = false;
            this.vertScroll.ValueChanged += new EventHandler(this.vertScroll_ValueChanged);
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.StandardDoubleClick, true);
        }

        /// <summary>
        /// The view is disposed only on an explicit Dispose, not when running from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                this.view.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Always reports true and ignores assignments, so the drag handlers below always receive
        /// events and pass them to the pane.
        /// </summary>
        public override bool AllowDrop {
            get {
                return true;
            }
            set {
                // Ignore
            }
        }

        /// <summary>
        /// Creates the view from the cell source, hands it to the pane, and subscribes to its
        /// padding and active-cell events. This must run before any member that uses the view.
        /// </summary>
        protected void Init(ICellSource cellSource) {
            this.view = new View(cellSource, this);
            this.pane.View = this.view;
            this.view.FixedPaddingChanged += new EventHandler(this.view_FixedPaddingChanged);
            this.view.ActiveCellChanged += new EventHandler(this.view_ActiveCellChanged);
        }

        /// <summary>
        /// Unlike SetActiveCell with quiet set, the setter always calls ShowActiveCell after
        /// assigning the cell.
        /// </summary>
        public CellLocation ActiveCell {
            get {
                return this.view.ActiveCell;
            }
            set {
                this.view.ActiveCell = value;
                this.view.ShowActiveCell();
            }
        }

        /// <summary>
        /// The setter writes the bar; the bar's ValueChanged handler then pushes the value into the
        /// pane. A value outside the bar's Minimum..Maximum makes ScrollBar throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int VertScrollPos {
            get {
                return this.vertScroll.Value;
            }
            set {
                this.vertScroll.Value = value;
            }
        }

        public int MaxHorzScroll {
            get {
                return pane.MaxHorzScroll;
            }
        }

        public int MaxVertScroll {
            get {
                return pane.MaxVertScroll;
            }
        }

        /// <summary>
        /// When quiet is true, ShowActiveCell is skipped; quiet is also passed on to the view's
        /// SetActiveCell.
        /// </summary>
        protected void SetActiveCell(CellLocation value, bool quiet) {
            this.view.SetActiveCell(value, quiet);
            if (!quiet)
                this.view.ShowActiveCell();
        }

        void view_ActiveCellChanged(object sender, EventArgs e) {
            this.OnActiveCellChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Copies the pane position into the bar. A change of Value raises vertScroll_ValueChanged,
        /// which writes the same value back to the pane.
        /// </summary>
        void pane_VertScrollChanged(object sender, EventArgs e) {
            this.vertScroll.Value = this.pane.VertScroll;
        }

        void pane_HorzScrollChanged(object sender, EventArgs e) {
            // The horizontal bar is updated only while the pane reports some horizontal extent.
            if (this.pane.MaxHorzScroll > 0) {
                this.horzScroll.Value = this.pane.HorzScroll;
            }
        }

        void vertScroll_ValueChanged(object sender, EventArgs e) {
            // The bar's value reaches the pane only while the pane has vertical extent; otherwise
            // bar changes leave the pane as it is.
            if (this.pane.MaxVertScroll > 0) {
                this.pane.VertScroll = this.vertScroll.Value;
            }
        }

        void horzScroll_ValueChanged(object sender, EventArgs e) {
            this.pane.HorzScroll = this.horzScroll.Value;
        }

        void pane_ScrollChanged(object sender, EventArgs e) {
            this.UpdateScrollBars();
        }

        /// <summary>
        /// Two pixels are taken from each dimension for the one-pixel border drawn in OnPaint, and
        /// the pane is never made smaller than its MinSize. If either maximum is below 1, both bars
        /// are hidden and the method returns without touching the scroll positions.
        /// </summary>
        private void UpdateScrollBars() {
            Size sz = this.ClientSize;
            sz.Width -= 2;
            sz.Height -= 2;
            this.pane.Size = new Size(Math.Max(sz.Width, this.pane.MinSize.Width), Math.Max(sz.Height, this.pane.MinSize.Height));
            if (this.pane.MaxHorzScroll < 1 || this.pane.MaxVertScroll < 1) {
                this.vertScroll.Visible = false;
                this.horzScroll.Visible = false;
                return;
            }
            bool hScrollOK = false;
            bool vScrollOK = false;
            // Adding one bar shrinks the page in the other direction, which can make the other bar
            // necessary. The loop repeats until a pass adds nothing. Each bar is added at most
            // once, so there are at most three passes. Example: the client is 402x302, so sz is
            // 400x300. A horizontal bar reduces the pane to 400 x (300-shbh). If the vertical page
            // then falls below its maximum, the width becomes 400-svbw, and the next pass ends the
            // loop.
            bool restart = true;
            int svbw = SystemInformation.VerticalScrollBarWidth;
            int shbh = SystemInformation.HorizontalScrollBarHeight;
            while (restart) {
                restart = false;
                if (!hScrollOK && this.pane.HorzScrollPage < this.pane.MaxHorzScroll) {
                    hScrollOK = true;
                    // The height gives up room for the horizontal bar. The width keeps the
                    // vertical bar's room only if that bar was already added.
                    this.pane.Size = new Size(Math.Max(this.pane.MinSize.Width, vScrollOK ? sz.Width - svbw : sz.Width), Math.Max(this.pane.MinSize.Height, sz.Height - shbh));
                    restart = true;
                }
                if (!vScrollOK && this.pane.VertScrollPage < this.pane.MaxVertScroll) {
                    vScrollOK = true;
                    this.pane.Size = new Size(Math.Max(this.pane.MinSize.Width, sz.Width - svbw), Math.Max(this.pane.MinSize.Height, hScrollOK ? sz.Height - shbh : sz.Height));
                    restart = true;
                }
            }
            if (hScrollOK) {
                // The bar sits directly under the pane, inside the border, and is as wide as the
                // pane.
                this.horzScroll.SetBounds(1, this.pane.Size.Height + 1, this.pane.Size.Width, shbh);
                // Pulls the position back so the page does not run past the end. With max 1000,
                // page 300 and scroll 800, the position becomes 700.
                if (this.pane.HorzScroll + this.pane.HorzScrollPage >= this.pane.MaxHorzScroll) {
                    this.pane.HorzScroll = this.pane.MaxHorzScroll - this.pane.HorzScrollPage;
                }
                this.horzScroll.Value = this.pane.HorzScroll;
                // Maximum is max-1 and LargeChange is the page. A WinForms scroll bar can reach at
                // most Maximum-LargeChange+1 through user input, which is 999-300+1 = 700, the
                // same limit as the clamp above.
                this.horzScroll.Maximum = this.pane.MaxHorzScroll - 1;
                this.horzScroll.LargeChange = (this.pane.HorzScrollPage > 0 ? this.pane.HorzScrollPage : 0);
                this.horzScroll.SmallChange = 10;
            } else {
                // With no horizontal bar the whole width fits, so the position is reset to 0.
                this.pane.HorzScroll = 0;
            }
            if (vScrollOK) {
                // The bar sits directly to the right of the pane and is as tall as the pane.
                this.vertScroll.SetBounds(this.pane.Size.Width + 1, 1, svbw, this.pane.Size.Height);
                if (this.pane.VertScroll + this.pane.VertScrollPage >= this.pane.MaxVertScroll) {
                    this.pane.VertScroll = this.pane.MaxVertScroll - this.pane.VertScrollPage;
                }
                this.vertScroll.Value = this.pane.VertScroll;
                this.vertScroll.Maximum = this.pane.MaxVertScroll - 1;
                this.vertScroll.LargeChange = (this.pane.VertScrollPage > 0 ? this.pane.VertScrollPage : 0);
                this.vertScroll.SmallChange = 10;
            } else {
                this.pane.VertScroll = 0;
            }
            // Visibility is set only after bounds and values are in place.
            this.vertScroll.Visible = vScrollOK;
            this.horzScroll.Visible = hScrollOK;
        }

        public IGridSelection Selection {
            get {
                return this.view.Selection;
            }
        }

        void view_FixedPaddingChanged(object sender, EventArgs e) {
            this.pane.FixedPadding = this.view.FixedPadding;
        }

        /// <summary>
        /// Any pane invalidation repaints the whole control; the area in the event arguments is
        /// ignored.
        /// </summary>
        void pane_Invalidated(object sender, AreaEventArgs e) {
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e) {
            // The shift by one pixel leaves room for the border. It is undone before the corner
            // fill and the border, which are drawn in client coordinates.
            e.Graphics.TranslateTransform(1, 1);
            pane.Draw(e.Graphics);
            e.Graphics.TranslateTransform(-1, -1);
            // Fills the area from the pane's bottom-right corner to the client's bottom-right
            // corner, which includes the square where the two bars would meet.
            if (this.pane.Size.Width < this.ClientSize.Width && this.pane.Size.Height < this.ClientSize.Height) {
                e.Graphics.FillRectangle(
                    SystemBrushes.Control,
                    Rectangle.FromLTRB(this.pane.Size.Width, this.pane.Size.Height, this.ClientSize.Width, this.ClientSize.Height)
                );
            }
            // DrawRectangle covers Width+1 by Height+1 pixels, so this outline lands on x = 0 and
            // x = pane width + 1. Those are the two pixels reserved in UpdateScrollBars. Visible
            // bars enlarge the outline so it surrounds them too.
            Rectangle paneRect = new Rectangle(0, 0, this.pane.Size.Width + 1, this.pane.Size.Height + 1);
            if (this.vertScroll.Visible)
                paneRect.Width += SystemInformation.VerticalScrollBarWidth;
            if (this.horzScroll.Visible)
                paneRect.Height += SystemInformation.HorizontalScrollBarHeight;
            e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, paneRect);
        }

        protected override void OnSizeChanged(EventArgs e) {
            // The layout is recomputed before the repaint is requested, so the paint sees the new
            // pane size.
            this.UpdateScrollBars();
            this.Invalidate();
            base.OnSizeChanged(e);
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            pane.HandleMouseMove(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            // Takes keyboard focus before the pane handles the press.
            this.Select();
            pane.HandleMouseDown(e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            pane.HandleMouseUp(e);
            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e) {
            this.pane.HandleDoubleClick(e);
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e) {
            base.OnMouseWheel(e);
            // try to do MSDN's estate computation - it seems not to work properly in a number of cases
            int new_position = this.vertScroll.Value - e.Delta;
            if (this.vertScroll.Minimum > new_position) {
                this.vertScroll.Value = this.vertScroll.Minimum;
                return;
            }
            // The lower of max-page and the bar's Maximum is the highest allowed position, but
            // never less than Minimum. Setting Value then moves the pane through
            // vertScroll_ValueChanged.
            int maximum = pane.MaxVertScroll - pane.VertScrollPage;
            if (maximum < this.vertScroll.Minimum) {
                maximum = this.vertScroll.Minimum;
            }
            if (maximum > this.vertScroll.Maximum) {
                maximum = this.vertScroll.Maximum;
            }
            if (maximum < new_position) {
                this.vertScroll.Value = maximum;
                return;
            }
            this.vertScroll.Value = new_position;
        }

        /// <summary>
        /// The key object identifies this handler in the control's shared Events list; adding,
        /// removing and raising all look up the delegate by this key.
        /// </summary>
        private static readonly object performingMouseActionEvent = new object();
        public event EventHandler<MouseActionEventArgs> PerformingMouseAction {
            add { Events.AddHandler(performingMouseActionEvent, value); }
            remove { Events.RemoveHandler(performingMouseActionEvent, value); }
        }
        protected virtual void OnPerformingMouseAction(MouseActionEventArgs e) {
            var e2 = Events[performingMouseActionEvent] as EventHandler<MouseActionEventArgs>;
            if (e2 != null) {
                e2(this, e);
            }
        }

        private static readonly object performingClickActionEvent = new object();
        public event EventHandler<ClickActionEventArgs> PerformingClickAction {
            add { Events.AddHandler(performingClickActionEvent, value); }
            remove { Events.RemoveHandler(performingClickActionEvent, value); }
        }
        protected virtual void OnPerformingClickAction(ClickActionEventArgs e) {
            var e2 = Events[performingClickActionEvent] as EventHandler<ClickActionEventArgs>;
            if (e2 != null) {
                e2(this, e);
            }
        }

        public event EventHandler ActiveCellChanged;
        /// <summary>
        /// Always raises the event with EventArgs.Empty, whatever argument is passed in.
        /// </summary>
        protected virtual void OnActiveCellChanged(EventArgs e) {

            if (ActiveCellChanged != null) {
                ActiveCellChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent) {
            this.pane.HandleDragOver(drgevent);
            base.OnDragOver(drgevent);
        }

        protected override void OnDragEnter(DragEventArgs drgevent) {
            // Entering the control is handled the same way as dragging over it, so the drop effect
            // is set from the first drag event.
            this.pane.HandleDragOver(drgevent);
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent) {
            this.pane.HandleDragDrop(drgevent);
            base.OnDragDrop(drgevent);
        }

        /// <summary>
        /// Empty virtual hooks for subclasses to override.
        /// </summary>
        public virtual void ShowContextMenu() {
        }

        public virtual void ShowSpotContextMenu() {
        }

        /// <summary>
        /// Returns the live array rather than a copy, typed as a sequence.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<MouseActionBinding> MouseActionBindingsInternal {
            get {
                return this.mouseActionBindings;
            }
        }

        internal System.Collections.Generic.IEnumerable<ClickActionBinding> ClickActionBindingsInternal {
            get {
                return this.clickActionBindings;
            }
        }

        /// <summary>
        /// Copies the argument, so later changes to the caller's array do not affect the grid. A
        /// null array throws on Length.
        /// </summary>
        public void SetMouseActionBindings(MouseActionBinding[] bindings) {
            this.mouseActionBindings = new MouseActionBinding[bindings.Length];
            bindings.CopyTo(this.mouseActionBindings, 0);
        }

        /// <summary>
        /// Returns a copy, so callers cannot modify the stored bindings.
        /// </summary>
        public MouseActionBinding[] GetMouseActionBindings() {
            MouseActionBinding[] bindings = new MouseActionBinding[this.mouseActionBindings.Length];
            this.mouseActionBindings.CopyTo(bindings, 0);
            return bindings;
        }

        public void SetClickActionBindings(ClickActionBinding[] bindings) {
            this.clickActionBindings = new ClickActionBinding[bindings.Length];
            bindings.CopyTo(this.clickActionBindings, 0);
        }

        public ClickActionBinding[] GetClickActionBindings() {
            ClickActionBinding[] bindings = new ClickActionBinding[this.clickActionBindings.Length];
            this.clickActionBindings.CopyTo(bindings, 0);
            return bindings;
        }

        /// <summary>
        /// The new array has old length plus new length. For example, with one existing binding and
        /// two new ones, the new bindings land at indexes 1 and 2.
        /// </summary>
        protected void AddClickActionBindings(params ClickActionBinding[] newBindings) {
            var numNewBindings = newBindings.Length;
            var array = new ClickActionBinding[numNewBindings + clickActionBindings.Length];
            clickActionBindings.CopyTo(array, 0); // old bindings go first, as they have higher priority
            newBindings.CopyTo(array, clickActionBindings.Length);
            this.clickActionBindings = array;
        }

        protected void AddMouseActionBindings(MouseActionBinding[] newBindings) {
            var numNewBindings = newBindings.Length;
            var array = new MouseActionBinding[numNewBindings + mouseActionBindings.Length];
            mouseActionBindings.CopyTo(array, 0); // old bindings go first, as they have higher priority
            newBindings.CopyTo(array, mouseActionBindings.Length);
            this.mouseActionBindings = array;
        }

        internal void RaiseMouseAction(MouseActionEventArgs e) {
            this.OnPerformingMouseAction(e);
        }

        internal void RaiseClickAction(ClickActionEventArgs e) {
            this.OnPerformingClickAction(e);
        }

        /// <summary>
        /// The view's position is in content coordinates. Subtracting the scroll offsets gives pane
        /// coordinates, so (500,200) with a horizontal scroll of 300 becomes (200,200). The
        /// one-pixel border offset is not added.
        /// </summary>
        protected Point GetActiveCellPlace() {
            var location = view.GetActiveCellPlace();
            location.X -= pane.HorzScroll;
            location.Y -= pane.VertScroll;
            return location;
        }

        /// <summary>
        /// Passes the scale straight to the view.
        /// </summary>
        public void UpdateGridSize(float scale) {
            view.UpdateGridSize(scale);
        }
    }

}
