/*
 * Provides an interactive design surface on a picture box where the user selects, drags and
 * resizes design objects held by an inner design control. Mouse down runs a hit test that grabs a
 * resize mark, changes the selection or starts a region selection. Mouse move tracks canvas
 * coordinates, updates cursors and tooltips, and moves the selection or resizes the grabbed
 * object. Mouse up replays the last move, clears the drag state and completes any region
 * selection. Pixel coordinates and canvas coordinates are kept in separate fields, and each move's
 * delta is measured from the previous canvas position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.VisualDesign.ControlModel;

namespace Solrovan.VisualDesign.Components
{
    public delegate void EventDelegate(object sender, EventArgs ea);
    public delegate void MouseObjectsMovedEventDelegate(object sender, MouseObjectsMovedEventArgs ea);
    public delegate void MouseInObjectEventDelegate(object sender, MouseInObjectEventArgs ea);
    public delegate void ObjectResizeEventDelegate(object sender, ObjectResizeEventArgs ea);

    /// <summary>
    /// Picture box that owns the inner design control, the mouse drag state and the events raised
    /// when objects are hovered, clicked, moved or resized.
    /// </summary>
    public class Design : PictureBox, IVDesignComponent, IVDesignDrawingBase
    {
        #region Event

        public event EventDelegate Redrawed;
        public event EventDelegate Repainted;

        public event EventDelegate BeginSavedToXML;
        public event EventDelegate EndSavedToXML;
        public event EventDelegate BeginLoadedFromXML;
        public event EventDelegate EndLoadedFromXML;

        public event MouseObjectsMovedEventDelegate MouseObjectsMoved;
        public event MouseInObjectEventDelegate MouseInObject;
        public event MouseInObjectEventDelegate MouseClickInObject;
        public event ObjectResizeEventDelegate ObjectResize;

        /// <summary>
        /// Each raiser calls its event only when a handler is attached; the redraw, repaint and XML
        /// raisers pass this control as sender.
        /// </summary>
        public virtual void OnRedrawed(EventArgs ea)
        {
            if (Redrawed != null)
                Redrawed(this, ea);
        }

        public virtual void OnRepainted(EventArgs ea)
        {
            if (Repainted != null)
                Repainted(this, ea);
        }

        public virtual void OnBeginSavedToXML(EventArgs ea)
        {
            if (BeginSavedToXML != null)
                BeginSavedToXML(this, ea);
        }

        public virtual void OnEndSavedToXML(EventArgs ea)
        {
            if (EndSavedToXML != null)
                EndSavedToXML(this, ea);
        }

        public virtual void OnBeginLoadedFromXML(EventArgs ea)
        {
            if (BeginLoadedFromXML != null)
                BeginLoadedFromXML(this, ea);
        }

        public virtual void OnEndLoadedFromXML(EventArgs ea)
        {
            if (EndLoadedFromXML != null)
                EndLoadedFromXML(this, ea);
        }

        /// <summary>
        /// The object-level raisers pass a null sender, so handlers must take the objects from the
        /// event arguments.
        /// </summary>
        public virtual void OnMouseMoveObjects(MouseObjectsMovedEventArgs ea)
        {
            if (MouseObjectsMoved != null)
                MouseObjectsMoved(null, ea);
        }

        public virtual void OnMouseInObject(MouseInObjectEventArgs ea)
        {
            if (MouseInObject != null)
                MouseInObject(null, ea);
        }

        public virtual void OnMouseClickInObject(MouseInObjectEventArgs ea)
        {
            if (MouseClickInObject != null)
                MouseClickInObject(null, ea);
        }

        public virtual void OnObjectResize(ObjectResizeEventArgs ea)
        {
            if (ObjectResize != null)
                ObjectResize(null, ea);
        }

        #endregion


        /// <summary>
        /// Puts every drag and selection flag in its idle state, creates the inner design control
        /// with this picture box as parent, sets tooltip timing and draws once; both constructors
        /// call it after InitializeComponent.
        /// </summary>
        private void Initialize()
        {
            _IsMouseDownLeft = false;
            _IsStopResizeMinX = false;
            _IsStopResizeMinY = false;
            _IsMovedObjects = false;
            _IsMovedResizeMark = false;
            _SelectedResizingObject = null;
            _SelectedResizeMark = null;
            _IsSelectingRegion = false;
            _RectRegion = new Rectangle(0, 0, 0, 0);
            // Keyboard device whose Ctrl state is read at the moment of each check, because the
            // mouse event arguments used here carry no modifier keys.
            _KeyPressed = new Microsoft.VisualBasic.Devices.Keyboard();
            _Design = new DesignControl();
            _Design.Parent = this;

            // Delays are in milliseconds: the tip appears after one second of hovering and hides
            // after one second, with a half-second reshow delay; ShowAlways lets it show even when
            // the form is not active.
            _toolTip.AutoPopDelay = 1000;
            _toolTip.InitialDelay = 1000;
            _toolTip.ReshowDelay = 500;
            _toolTip.ShowAlways = true;

            /*
             * Перерисовка
             */

            _Design.Redraw();
        }
        /// <summary>
        /// One tooltip shared by all objects; its text is swapped as the mouse passes over them.
        /// </summary>
        ToolTip _toolTip = new ToolTip();

        public Design()
        {
            InitializeComponent();
            Initialize();
        }

        public Design(System.ComponentModel.IContainer container)
        {
            // Registers with the supplied container first so the component is tracked and disposed
            // with it; the rest matches the parameterless constructor.
            container.Add(this);
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// Explicit interface members forward to the picture box's own size and image, so the
        /// drawing layer can use them through the interfaces.
        /// </summary>
        int IVDesignComponent.Width
        {
            get { return this.Width; }
            set { this.Width = value; }
        }

        int IVDesignComponent.Height
        {
            get { return this.Height; }
            set { this.Height = value; }
        }

        Image IVDesignDrawingBase.Image
        {
            get { return this.Image; }
            set { this.Image = value; }
        }

        #region Методы

        /// <summary>
        /// Stores the raw pixel position relative to this control; the hit tests read it, while
        /// canvas coordinates are computed separately in the move handler.
        /// </summary>
        private void SetMouseCoords(int X, int Y)
        {
            _iMouseX = X;
            _iMouseY = Y;
        }

        public void SaveToXML(string FileName)
        {
        }

        public void LoadFromXML(string FileName)
        {
        }

        /// <summary>
        /// Deselects each visible selected object through the design control and repaints once at
        /// the end; hidden objects keep their selection state.
        /// </summary>
        public void ClearAllSellections()
        {
            foreach (AVDesignControlObject avdObject in _Design.Objects)
                if (avdObject.Visible && avdObject.IsSelected)
                    _Design.RemoveSelection(avdObject);

            _Design.Repaint();
        }

        /// <summary>
        /// Compares raw mouse pixels with the rectangle as given, all edges inclusive; resize marks
        /// are tested this way. Example: Rect (10,10,20,20) contains mouse (30,30) but not (31,30).
        /// </summary>
        internal bool IsMouseInRectNoNormalize(System.Drawing.Rectangle Rect)
        {
            int liMouseX = _iMouseX;
            int liMouseY = _iMouseY;
            int liX = Rect.X;
            int liY = Rect.Y;
            int liW = Rect.Width;
            int liH = Rect.Height;

            return liMouseX >= liX && liMouseX <= liX + liW && liMouseY >= liY && liMouseY <= liY + liH;
        }

        /// <summary>
        /// Passes the rectangle's origin and size through the drawing's normalizing helpers before
        /// comparing them with raw mouse pixels, edges inclusive. HWNormalizing takes and returns
        /// height before width.
        /// </summary>
        internal bool IsMouseInRect(System.Drawing.Rectangle Rect)
        {
            int liMouseX = _iMouseX;
            int liMouseY = _iMouseY;

            int liX = 0;
            int liY = 0;

            this._Design.DesignDraw.XYNormalizing(Rect.X, Rect.Y, out liX, out liY);

            int liH = 0;
            int liW = 0;
            this._Design.DesignDraw.HWNormalizing(Rect.Height, Rect.Width, out liH, out liW);

            return liMouseX >= liX && liMouseX <= liX + liW && liMouseY >= liY && liMouseY <= liY + liH;
        }

        /// <summary>
        /// Builds the rectangle from an object's location and size so callers can test objects
        /// directly.
        /// </summary>
        internal bool IsMouseInRect(System.Drawing.Point Location, System.Drawing.Size Size)
        {
            System.Drawing.Rectangle Rect = new System.Drawing.Rectangle(Location.X, Location.Y, Size.Width, Size.Height);
            return IsMouseInRect(Rect);
        }

        /// <summary>
        /// True when InRect fully encloses Rect after both go through the same normalizing helpers;
        /// shared edges count as inside. Example, if normalizing leaves values unchanged:
        /// (20,20,10,10) lies in (10,10,30,30) since 10&lt;=20 and 40&gt;=30, but not in
        /// (10,10,15,15) since 25&lt;30.
        /// </summary>
        internal bool IsRectInRect(System.Drawing.Rectangle Rect, System.Drawing.Rectangle InRect)
        {
            int liX = Rect.X;
            int liY = Rect.Y;
            this._Design.DesignDraw.XYNormalizing(Rect.X, Rect.Y, out liX, out liY);

            int liH = Rect.Height;
            int liW = Rect.Width;
            this._Design.DesignDraw.HWNormalizing(Rect.Height, Rect.Width, out liH, out liW);

            int liInX = InRect.X;
            int liInY = InRect.Y;
            this._Design.DesignDraw.XYNormalizing(InRect.X, InRect.Y, out liInX, out liInY);

            int liInH = InRect.Height;
            int liInW = InRect.Width;
            this._Design.DesignDraw.HWNormalizing(InRect.Height, InRect.Width, out liInH, out liInW);

            return (liInX <= liX && liInY <= liY) && (liInX + liInW >= liX + liW && liInY + liInH >= liY + liH);
        }
        #endregion

        #region Свойства

        /// <summary>
        /// This is the list the drag code moves and the right-click handler checks.
        /// </summary>
        public List<AVDesignControlObject> SelectedObjects
        {
            get { return DesignControl.SelectedObjects; }
        }

        ContextMenuStrip _contextMenuByElements;
        /// <summary>
        /// Menu shown on right-click when at least one object is selected; null means no menu
        /// opens.
        /// </summary>
        public ContextMenuStrip ContextMenuByElements
        {
            get { return _contextMenuByElements; }
            set
            {
                if (_contextMenuByElements == value)
                    return;
                _contextMenuByElements = value;
            }
        }

        public AVDesignDrawing DesignDraw
        {
            get { return DesignControl.DesignDraw; }
        }

        public bool GridView
        {
            get { return DesignControl.GridView; }
            set { DesignControl.GridView = value; }
        }

        public EViewType ViewType
        {
            get { return DesignControl.ViewType; }
            set { DesignControl.ViewType = value; }
        }

        /// <summary>
        /// The move handler converts pixels to canvas units by dividing by the drawing's Mashtab
        /// over 100.
        /// </summary>
        public float Mashtab
        {
            get { return DesignControl.Mashtab; }
            set { DesignControl.Mashtab = value; }
        }

        Microsoft.VisualBasic.Devices.Keyboard _KeyPressed;

        /// <summary>
        /// Last mouse position in control pixels, set on every move and on left mouse down; all hit
        /// tests read these.
        /// </summary>
        int _iMouseX;
        int _iMouseY;

        /// <summary>
        /// Last mouse position in canvas units; the move handler subtracts it from the new position
        /// to get the delta before overwriting it, and region selection uses it for both the anchor
        /// and the end point.
        /// </summary>
        int _liMouseInMashtabX;
        public int liMouseInMashtabX
        {
            get { return _liMouseInMashtabX; }
        }

        int _liMouseInMashtabY;
        public int liMouseInMashtabY
        {
            get { return _liMouseInMashtabY; }
        }

        /// <summary>
        /// True from left mouse down to mouse up; gates dragging, resizing and the click-in-object
        /// event.
        /// </summary>
        bool _IsMouseDownLeft;
        /// <summary>
        /// Set once a resize has been clamped to the minimum on that axis, so the clamp is applied
        /// one time instead of on every move; cleared when the mouse returns to the free range and
        /// on mouse up.
        /// </summary>
        bool _IsStopResizeMinX;
        bool _IsStopResizeMinY;
        /// <summary>
        /// Set while a resize mark is being dragged; together with _IsMovedObjects it suppresses
        /// the hover and cursor pass.
        /// </summary>
        bool _IsMovedResizeMark;
        /// <summary>
        /// Object and mark grabbed on left mouse down; they are assigned together, so a non-null
        /// mark implies a non-null object. Both are cleared on mouse up.
        /// </summary>
        AVDesignControlObject _SelectedResizingObject;
        ResizePoints _SelectedResizeMark;

        /// <summary>
        /// Set when a left press lands on no object; mouse up then selects the objects enclosed by
        /// the dragged region.
        /// </summary>
        bool _IsSelectingRegion;
        public bool IsSelectingRegion
        {
            get { return _IsSelectingRegion; }
            set { _IsSelectingRegion = value; }
        }

        /// <summary>
        /// Holds the region's anchor in canvas units with zero size during the drag; mouse up
        /// replaces it with the normalized selection rectangle.
        /// </summary>
        Rectangle _RectRegion;
        public Rectangle RectRegion
        {
            get { return _RectRegion; }
            set { _RectRegion = value; }
        }

        /// <summary>
        /// Set by the drag branch of the move handler and cleared on mouse up; while set, hover
        /// feedback is skipped and the selection pass in SelectingObjects ignores every object.
        /// </summary>
        bool _IsMovedObjects;

        /// <summary>
        /// Inner design control created in Initialize; objects, selection, drawing and repaints are
        /// all reached through it.
        /// </summary>
        IVDesignControlProperties _Design;
        public IVDesignControlProperties DesignControl
        {
            get { return _Design; }
        }

        /// <summary>
        /// Setting a view offset repaints at once so the visible area follows.
        /// </summary>
        public int ViewX
        {
            get { return _Design.DesignDraw.ViewX; }
            set
            {
                _Design.DesignDraw.ViewX = value;
                _Design.Repaint();
            }
        }

        public int ViewY
        {
            get { return _Design.DesignDraw.ViewY; }
            set
            {
                _Design.DesignDraw.ViewY = value;
                _Design.Repaint();
            }
        }

        /// <summary>
        /// Measured from the inner control's image, not from this picture box.
        /// </summary>
        public int ViewHeight
        {
            get { return _Design.Image.Height; }
        }

        public int ViewWidth
        {
            get { return _Design.Image.Width; }
        }

        public long RealHeight
        {
            get { return _Design.DesignDraw.RealHeight; }
            set { _Design.DesignDraw.RealHeight = value; }
        }

        public long RealWidth
        {
            get { return _Design.DesignDraw.RealWidth; }
            set { _Design.DesignDraw.RealWidth = value; }
        }

        public int MouseX
        {
            get { return _iMouseX; }
        }

        public int MouseY
        {
            get { return _iMouseY; }
        }

        /// <summary>
        /// Same values as liMouseInMashtabX and liMouseInMashtabY, widened to long.
        /// </summary>
        public long MouseInMashtabX
        {
            get { return _liMouseInMashtabX; }
        }

        public long MouseInMashtabY
        {
            get { return _liMouseInMashtabY; }
        }

        #endregion

        #region Обработчеки событий

        /// <summary>
        /// Redraws the design control whenever this control's size changes.
        /// </summary>
        private void Design_SizeChanged(object sender, EventArgs e)
        {
            _Design.Redraw();
        }

        /// <summary>
        /// Runs on every mouse move and once more from mouse up. It converts pixels to canvas units
        /// and derives the move delta, gives hover feedback when nothing is being dragged, and
        /// while the left button is down moves the selection or resizes the grabbed object.
        /// </summary>
        private void Design_MouseMove(object sender, MouseEventArgs e)
        {
            SetMouseCoords(e.X, e.Y);
            // Canvas coordinate is the view offset plus the pixel position divided by Mashtab/100.
            // Example: ViewX 10, Mashtab 200, mouse X 50 gives 10 + 50/2 = 35; the cast truncates
            // toward zero.
            int X = _Design.DesignDraw.ViewX + (int)(_iMouseX / (_Design.DesignDraw.Mashtab / 100f));
            int Y = _Design.DesignDraw.ViewY + (int)(_iMouseY / (_Design.DesignDraw.Mashtab / 100f));

            //Координаты на холсте
            int liMoveMouseX = X - _liMouseInMashtabX;
            // The delta must be taken before the stored position is overwritten; the first move
            // after construction measures from zero.
            int liMoveMouseY = Y - _liMouseInMashtabY;

            _liMouseInMashtabX = X;
            _liMouseInMashtabY = Y;

            // Hover feedback is skipped while objects or a resize mark are being dragged, so the
            // cursor set at the start of the drag stays in place.
            if (!_IsMovedObjects && !_IsMovedResizeMark)
            {
                // Reset first; the loop below overrides it only when the mouse is over a selected
                // object or one of its enabled marks.
                this.Cursor = Cursors.Default;

                #region Мышь лежит в элементе и установка курсора
                // Guards only the move cursor, so the first selected object under the mouse sets
                // SizeAll, while a resize mark found later can still override it.
                bool IsSetCursor = false;
                foreach (AVDesignControlObject avdObject in _Design.Objects)
                {
                    // The single & evaluates both flags; only visible objects that react to the
                    // mouse take part.
                    if (avdObject.Visible & avdObject.IsSeeMouse)
                    {
                        if (avdObject.InView)
                        {
                            //Мышь в элементе
                            if (this.IsMouseInRect(avdObject.Location, avdObject.Size))
                            {
                                // Each object under the mouse replaces the tooltip text, so with
                                // overlapping objects the last in list order wins; an empty string
                                // clears the tip.
                                if (avdObject.ToolTip != null)
                                    _toolTip.SetToolTip(this, avdObject.ToolTip);
                                else
                                    _toolTip.SetToolTip(this, string.Empty);

                                OnMouseInObject(new MouseInObjectEventArgs(avdObject));

                                // While the left button is held, every move over an object raises
                                // the click event again, so one press can produce many of these
                                // events.
                                if (_IsMouseDownLeft)
                                    OnMouseClickInObject(new MouseInObjectEventArgs(avdObject));
                            }


                            //Курсор мыши для перетсакивания, если объект выделен и включено перетаскивание объектов
                            if (avdObject.InView && avdObject.IsSelected && !_KeyPressed.CtrlKeyDown)
                            {
                                if (!IsSetCursor)
                                {
                                    if (this.IsMouseInRect(avdObject.Location, avdObject.Size))
                                    {
                                        this.Cursor = Cursors.SizeAll;
                                        IsSetCursor = true;
                                    }
                                }

                                // Each enabled mark is tested in raw pixels; the break after the
                                // switch stops at the first one under the mouse.
                                foreach (ResizePoints resPoint in avdObject.ResizePoints)
                                {
                                    if (resPoint.Enabled)
                                    {
                                        if (this.IsMouseInRectNoNormalize(resPoint.Rect))
                                        {
                                            EResizePointDirections eRules = resPoint.Direction;

                                            // Opposite edges share a vertical or horizontal cursor
                                            // and opposite corners share a diagonal one.
                                            switch (eRules)
                                            {
                                                case EResizePointDirections.dirTop:
                                                case EResizePointDirections.dirBottom:
                                                    this.Cursor = Cursors.SizeNS;
                                                    break;

                                                case EResizePointDirections.dirLeft:
                                                case EResizePointDirections.dirRight:
                                                    this.Cursor = Cursors.SizeWE;
                                                    break;

                                                case EResizePointDirections.dirTopLeft:
                                                case EResizePointDirections.dirBottomRight:
                                                    this.Cursor = Cursors.SizeNWSE;
                                                    break;

                                                case EResizePointDirections.dirBottomLeft:
                                                case EResizePointDirections.dirTopRight:
                                                    this.Cursor = Cursors.SizeNESW;
                                                    break;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }

            #region Перетаскивание

            //Перетаскивание работает, если левая кнопка мыши нажата
            if (_IsMouseDownLeft)
            {
                // The selection moves only when no resize mark was grabbed and Ctrl is up.
                if (_SelectedResizeMark == null && !_KeyPressed.CtrlKeyDown)
                {
                    //Перемещение объектов
                    foreach (AVDesignControlObject avdObject in _Design.SelectedObjects)
                    {
                        // Every selected object shifts by the same canvas delta, so positions
                        // within a multi-selection stay relative to each other.
                        avdObject.Location = new Point(avdObject.Location.X + liMoveMouseX, avdObject.Location.Y + liMoveMouseY);
                    }

                    OnMouseMoveObjects(new MouseObjectsMovedEventArgs(_Design.SelectedObjects));

                    // Set even when the selection is empty, as while a region is being dragged
                    // out, which also suspends hover feedback until mouse up.
                    _IsMovedObjects = true;
                    _Design.Repaint();
                }
                // Resizes the object grabbed on mouse down. A corner mark runs two of the four
                // edge blocks below, for example dirTopLeft runs the top block and the left block.
                if (_SelectedResizeMark != null && !_KeyPressed.CtrlKeyDown)
                {
                    AVDesignControlObject MouseSelectedObject = _SelectedResizingObject;
                    // Minimum width and height in canvas units; MouseMaxY and MouseMaxX are the
                    // bottom and right edges before this move and serve as fixed anchors for the
                    // top and left blocks.
                    int MouseObjectMinSize = 10;
                    int MouseMaxY = MouseSelectedObject.Location.Y + MouseSelectedObject.Size.Height;
                    int MouseMaxX = MouseSelectedObject.Location.X + MouseSelectedObject.Size.Width;

                    //Если угол, то не отключаем оба
                    bool flagResizeToAngle = false;
                    bool IsEnableTop = false;
                    bool IsEnableLeft = false;
                    bool IsEnableBottom = false;
                    bool IsEnableRight = false;
                    

                    //Проверяем нет ли запрета на изменения объекта, если угол
                    if ((_SelectedResizeMark.Direction == EResizePointDirections.dirTopLeft) || 
                        (_SelectedResizeMark.Direction == EResizePointDirections.dirTopRight) || 
                        (_SelectedResizeMark.Direction == EResizePointDirections.dirBottomLeft) || 
                        (_SelectedResizeMark.Direction == EResizePointDirections.dirBottomRight))
                    {
                        // For a corner mark, each adjacent edge mark that is disabled sets its
                        // IsEnable flag: dirTopLeft checks dirTop and dirLeft, dirBottomRight
                        // checks dirBottom and dirRight, and the other corners likewise.
                        foreach (ResizePoints resPoint in MouseSelectedObject.ResizePoints)
                        {
                            if (_SelectedResizeMark.Direction == EResizePointDirections.dirTopLeft)
                            {
                                if (resPoint.Direction == EResizePointDirections.dirTop)
                                {
                                    if (resPoint.Enabled == false)
                                        IsEnableTop = true;
                                }

                                if (resPoint.Direction == EResizePointDirections.dirLeft)
                                {
                                    if (resPoint.Enabled == false)
                                        IsEnableLeft = true;
                                }
                            }
                            if (_SelectedResizeMark.Direction == EResizePointDirections.dirTopRight)
                            {
                                if (resPoint.Direction == EResizePointDirections.dirTop)
                                {
                                    if (resPoint.Enabled == false)
                                        IsEnableTop = true;
                                }

                                if (resPoint.Direction == EResizePointDirections.dirRight)
                                {
                                    if (resPoint.Enabled == false)
                                        IsEnableRight = true;
                                }
                            }
                            if (_SelectedResizeMark.Direction == EResizePointDirections.dirBottomLeft)
                            {
                                if (resPoint.Direction == EResizePointDirections.dirBottom)
                                {
                                    if (resPoint.Enabled == false)
                                        IsEnableBottom = true;
                                }

                                if (resPoint.Direction == EResizePointDirections.dirLeft)
                                {
                                    if (resPoint.Enabled == false)
                                        IsEnableLeft = true;
                                }
                            }
                            if (_SelectedResizeMark.Direction == EResizePointDirections.dirBottomRight)
                            {
                                if (resPoint.Direction == EResizePointDirections.dirBottom)
                                {
                                    if (resPoint.Enabled == false)
                                        IsEnableBottom = true;
                                }

                                if (resPoint.Direction == EResizePointDirections.dirRight)
                                {
                                    if (resPoint.Enabled == false)
                                        IsEnableRight = true;
                                }
                            }
                        }
                    }

                    // True only for a corner drag with at least one disabled adjacent edge mark;
                    // edge drags set none of the flags, so it stays false for them.
                    flagResizeToAngle = IsEnableTop || IsEnableLeft || IsEnableTop || IsEnableRight || IsEnableBottom || IsEnableLeft || IsEnableRight ? true : false;

                    int iMovePos = 0;
                    int iToAngleX = Math.Abs(liMoveMouseX);
                    int iToAngleY = Math.Abs(liMoveMouseY);
                    // Average of the absolute deltas, used as one common step for both axes.
                    // Example: delta (+6,+2) gives (6+2)/2 = 4; (+1,+2) gives 1 by integer
                    // division.
                    int iToAngle = (Math.Abs(iToAngleX) + Math.Abs(iToAngleY)) / 2;

                    //Если движемся к углу, то перемещаем X и Y на одинаковые величины

                    int MouseMoveX = 0; int MouseMoveY = 0;

                    // Both deltas must be non-zero, which also keeps the sign division below from
                    // dividing by zero; otherwise MouseMoveX and MouseMoveY stay zero.
                    if (liMoveMouseY != 0 && liMoveMouseX != 0)
                    {
                        bool IsAngleRes = false;
                        switch (_SelectedResizeMark.Direction)
                        {
                            case EResizePointDirections.dirTopLeft:
                            case EResizePointDirections.dirBottomRight:
                                // Top-left and bottom-right follow the diagonal where both deltas
                                // share a sign; the other two corners need opposite signs. A move
                                // across the diagonal leaves the common step at zero.
                                IsAngleRes = liMoveMouseX < 0 && liMoveMouseY < 0 || liMoveMouseX > 0 && liMoveMouseY > 0;
                                break;

                            case EResizePointDirections.dirBottomLeft:
                            case EResizePointDirections.dirTopRight:
                                IsAngleRes = liMoveMouseX > 0 && liMoveMouseY < 0 || liMoveMouseX < 0 && liMoveMouseY > 0;
                                break;
                        }

                        if (IsAngleRes)
                        {
                            // Dividing a delta by its absolute value gives its sign, so each axis
                            // gets plus or minus iToAngle. Example: dirBottomRight with delta
                            // (+6,+2) gives 4 on both axes, while (+6,-2) gives zero on both, so
                            // in this mode nothing resizes.
                            MouseMoveY = liMoveMouseY / Math.Abs(liMoveMouseY) * iToAngle;
                            MouseMoveX = liMoveMouseX / Math.Abs(liMoveMouseX) * iToAngle;
                        }
                    }

                    if (_SelectedResizeMark.Direction == EResizePointDirections.dirTop || 
                        _SelectedResizeMark.Direction == EResizePointDirections.dirTopLeft || 
                        _SelectedResizeMark.Direction == EResizePointDirections.dirTopRight)
                    {
                        // The common step is used only when flagResizeToAngle is set; otherwise
                        // the raw vertical delta applies.
                        if (flagResizeToAngle)
                            iMovePos = MouseMoveY;
                        else
                            iMovePos = liMoveMouseY;

                        // The top edge moves freely while the mouse stays more than the minimum
                        // above the bottom edge, or at any position in the common-step mode.
                        // Example: Y 100, height 50, bottom 150: a mouse at 139 allows the move,
                        // one at 145 leads to the clamp.
                        if ((liMouseInMashtabY < MouseMaxY - MouseObjectMinSize) || (flagResizeToAngle))
                        {
                            // Moving the top down by iMovePos shrinks the height by the same
                            // amount, keeping the bottom fixed; a step that would leave less than
                            // the minimum is dropped.
                            if (MouseSelectedObject.Size.Height - iMovePos >= MouseObjectMinSize)
                            {
                                MouseSelectedObject.Location = new Point(MouseSelectedObject.Location.X, MouseSelectedObject.Location.Y + iMovePos);
                                MouseSelectedObject.Size = new Size(MouseSelectedObject.Size.Width, MouseSelectedObject.Size.Height - iMovePos);
                            }
                            _IsStopResizeMinY = false;
                        }
                        else
                            if (!_IsStopResizeMinY)
                        {
                            // Clamp: the top snaps to the bottom minus the minimum, 150 - 10 = 140
                            // in the example, with height 10; the stop flag keeps this from
                            // repeating on later moves.
                            MouseSelectedObject.Location = new Point(MouseSelectedObject.Location.X, MouseMaxY - MouseObjectMinSize);
                            MouseSelectedObject.Size = new Size(MouseSelectedObject.Size.Width, MouseObjectMinSize);
                            _IsStopResizeMinY = true;
                        }
                    }

                    if (_SelectedResizeMark.Direction == EResizePointDirections.dirBottom || 
                        _SelectedResizeMark.Direction == EResizePointDirections.dirBottomRight || 
                        _SelectedResizeMark.Direction == EResizePointDirections.dirBottomLeft)
                    {
                        //Перемещаем в ту же или другую точку
                        if (flagResizeToAngle)
                            iMovePos = MouseMoveY;
                        else
                            iMovePos = liMoveMouseY;

                        // The bottom edge follows only while the mouse is more than the minimum
                        // below the top edge; the top stays put and only the height changes.
                        if ((liMouseInMashtabY > MouseSelectedObject.Location.Y + MouseObjectMinSize) || (flagResizeToAngle))
                        {
                            if (MouseSelectedObject.Size.Height + iMovePos >= MouseObjectMinSize)
                            {
                                MouseSelectedObject.Size = new Size(MouseSelectedObject.Size.Width, MouseSelectedObject.Size.Height + iMovePos);
                            }
                            _IsStopResizeMinY = false;
                        }
                        else
                            if (!_IsStopResizeMinY)
                        {
                            // Clamps the height to the minimum once, leaving the location
                            // unchanged.
                            MouseSelectedObject.Size = new Size(MouseSelectedObject.Size.Width, MouseObjectMinSize);
                            _IsStopResizeMinY = true;
                        }
                    }

                    if (_SelectedResizeMark.Direction == EResizePointDirections.dirLeft || 
                        _SelectedResizeMark.Direction == EResizePointDirections.dirTopLeft || 
                        _SelectedResizeMark.Direction == EResizePointDirections.dirBottomLeft)
                    {
                        if (flagResizeToAngle)
                            iMovePos = MouseMoveX;
                        else
                            iMovePos = liMoveMouseX;

                        // Horizontal counterpart of the top block: the left edge follows the delta
                        // while the right edge MouseMaxX stays fixed.
                        if ((liMouseInMashtabX < MouseMaxX - MouseObjectMinSize) || (flagResizeToAngle))
                        {
                            if (MouseSelectedObject.Size.Width - iMovePos >= MouseObjectMinSize)
                            {
                                MouseSelectedObject.Location = new Point(MouseSelectedObject.Location.X + iMovePos, MouseSelectedObject.Location.Y);
                                MouseSelectedObject.Size = new Size(MouseSelectedObject.Size.Width - iMovePos, MouseSelectedObject.Size.Height);
                            }
                            _IsStopResizeMinX = false;
                        }
                        else
                            if (!_IsStopResizeMinX)
                        {
                            // Snaps the left edge to the right edge minus the minimum, giving
                            // width 10.
                            MouseSelectedObject.Location = new Point(MouseMaxX - MouseObjectMinSize, MouseSelectedObject.Location.Y);
                            MouseSelectedObject.Size = new Size(MouseObjectMinSize, MouseSelectedObject.Size.Height);
                            _IsStopResizeMinX = true;
                        }
                    }

                    if (_SelectedResizeMark.Direction == EResizePointDirections.dirRight || 
                        _SelectedResizeMark.Direction == EResizePointDirections.dirTopRight || 
                        _SelectedResizeMark.Direction == EResizePointDirections.dirBottomRight)
                    {
                        if (flagResizeToAngle)
                            iMovePos = MouseMoveX;
                        else
                            iMovePos = liMoveMouseX;

                        // Horizontal counterpart of the bottom block: only the width changes,
                        // measured from the unchanged left edge.
                        if ((liMouseInMashtabX > MouseSelectedObject.Location.X + MouseObjectMinSize) || (flagResizeToAngle))
                        {
                            if (MouseSelectedObject.Size.Width + iMovePos >= MouseObjectMinSize)
                            {
                                MouseSelectedObject.Size = new Size(MouseSelectedObject.Size.Width + iMovePos, MouseSelectedObject.Size.Height);
                            }
                            _IsStopResizeMinX = false;
                        }
                        else
                            if (!_IsStopResizeMinX)
                        {
                            MouseSelectedObject.Size = new Size(MouseObjectMinSize, MouseSelectedObject.Size.Height);
                            _IsStopResizeMinX = true;
                        }
                    }

                    // Reports the grabbed object with its size read after all edge blocks have
                    // run.
                    _IsMovedResizeMark = true;
                    OnObjectResize(new ObjectResizeEventArgs(_SelectedResizingObject, _SelectedResizingObject.Size));
                    _Design.Repaint();
                }
                // With Ctrl held neither moving nor resizing runs; the surface is only repainted.
                if (_KeyPressed.CtrlKeyDown)
                {
                    _Design.Repaint();
                }
            }
            #endregion
        }

        /// <summary>
        /// Decides on left mouse down what the press means: grabbing a resize mark, keeping a
        /// multi-selection for a group drag, or changing the selection; a press on no object starts
        /// a region selection.
        /// </summary>
        private void SelectingObjects()
        {
            //Находим элементы, которые выделены в настоящий момент
            AVDesignControlObject SelectedObject = null;
            // First pass: an enabled mark of a visible selected object under the mouse becomes the
            // resize handle and the method returns, leaving the selection untouched and no region
            // started.
            foreach (AVDesignControlObject avdObject in _Design.Objects)
            {
                if (avdObject.Visible && avdObject.IsSelected)
                {
                    ResizePoints MouseResizePoint;

                    foreach (ResizePoints resPoint in avdObject.ResizePoints)
                    {
                        if (resPoint.Enabled)
                        {
                            if (this.IsMouseInRectNoNormalize(resPoint.Rect))
                            {
                                // Always true here, since the only caller sets the flag before
                                // calling.
                                if (_IsMouseDownLeft)
                                {
                                    MouseResizePoint = resPoint;
                                    _SelectedResizeMark = MouseResizePoint;
                                    _SelectedResizingObject = avdObject;
                                }
                                return;
                            }
                        }
                    }
                }
            }

            //Находим, что мышь в данный момент возле уже выделенного объекта
            bool IsMouseNearSelectedObject = false;

            //Находим, был ли выделен хотя бы 1 объект
            bool IsSelected = false;

            // Second pass: pressing on an already selected object while more than one is selected
            // keeps the whole group, so the drag that follows moves all of them.
            foreach (AVDesignControlObject avdObject in _Design.Objects)
            {
                if (avdObject.Visible & avdObject.Selecting)
                {
                    if (this.IsMouseInRect(avdObject.Location, avdObject.Size))
                    {
                        if (avdObject.IsSelected && _Design.SelectedObjects.Count > 1)
                        {
                            IsMouseNearSelectedObject = true;
                        }
                    }

                    if (IsMouseNearSelectedObject)
                        break;
                }
            }

            // Third pass runs when the press is not on a multi-selection, or whenever Ctrl is
            // held.
            if (!IsMouseNearSelectedObject || _KeyPressed.CtrlKeyDown)
            {
                bool IsMouseOnObject = false;

                foreach (AVDesignControlObject avdObject in _Design.Objects)
                {
                    if (avdObject.Visible & avdObject.Selecting & !_IsMovedObjects)
                    {

                        IsMouseOnObject = this.IsMouseInRect(avdObject.Location, avdObject.Size);

                        //Если Не нажат Ctrl и это не мультиселект и это не текущий объект, то убираем выделение
                        if (!_KeyPressed.CtrlKeyDown && avdObject.IsSelected && SelectedObject != avdObject)
                        {
                            // Without Ctrl, each selected object other than the one just picked is
                            // deselected, leaving at most one selected. An already selected object
                            // under the mouse is removed here and added again just below when it
                            // is the first hit.
                            _Design.RemoveSelection(avdObject);
                            IsSelected = true;
                        }

                        //Если найден объект, в котором находится мышь и еще ничего не было выделено или это множественный выбор ......
                        if (IsMouseOnObject)
                        {
                            //Если еще ничего не выделено или нажат Ctrl и выделен хоть 1 объект
                            if (SelectedObject == null || _KeyPressed.CtrlKeyDown)
                            {
                                // With Ctrl, the first hit object in list order toggles: a
                                // selected one is removed, an unselected one added, and the loop
                                // stops either way.
                                if (_KeyPressed.CtrlKeyDown && avdObject.IsSelected)
                                {
                                    _Design.RemoveSelection(avdObject);
                                    IsSelected = true;
                                    break;
                                }
                                _Design.AddSelection(avdObject);

                                // Without Ctrl the loop continues after picking, so overlapping
                                // objects later in the list end up deselected rather than
                                // selected.
                                SelectedObject = avdObject;
                                IsSelected = true;

                                if (_KeyPressed.CtrlKeyDown)
                                {
                                    break;
                                }
                            }
                            // Any hit, even one that changed nothing, prevents the region
                            // selection below.
                            IsMouseNearSelectedObject = true;
                        }
                    }
                }
                // Repaints only when this pass changed a selection.
                if (IsSelected)
                    _Design.Repaint();
            }

            // A press on empty space anchors the region at the canvas position from the last mouse
            // move, because mouse down updates only the pixel coordinates.
            if (!IsMouseNearSelectedObject)
            {
                _IsSelectingRegion = true;
                _RectRegion = new Rectangle(_liMouseInMashtabX, _liMouseInMashtabY, 0, 0);
            }
        }

        /// <summary>
        /// Builds a rectangle with non-negative size from the anchor in _RectRegion and the current
        /// canvas mouse position, then selects the objects it fully encloses.
        /// </summary>
        private void SelectingObjectsInRegion()
        {
            int X1 = _liMouseInMashtabX;
            int Y1 = _liMouseInMashtabY;

            int X2 = _RectRegion.X;
            int Y2 = _RectRegion.Y;

            int W = 0;
            int H = 0;

            // Example: anchor (50,80), mouse (20,100): X2 > X1 gives W 30 and X 20; Y2 is not
            // greater than Y1, so H is 20 and Y stays 80, giving (20,80,30,20).
            if (X2 > X1)
            {
                W = X2 - X1;
                X2 = X1;
            }
            else
                W = X1 - X2;

            if (Y2 > Y1)
            {
                H = Y2 - Y1;
                Y2 = Y1;
            }
            else
                H = Y1 - Y2;

            _RectRegion = new Rectangle(X2, Y2, W, H);

            // Without Ctrl the region replaces the current selection; with Ctrl it adds to it.
            if (!_KeyPressed.CtrlKeyDown)
                _Design.RemoveSelectionAll();

            foreach (AVDesignControlObject avdObject in _Design.Objects)
            {
                if (avdObject.Visible && avdObject.Selecting)
                {
                    // Only objects lying wholly inside the region are picked; partly covered ones
                    // are left out.
                    if (IsRectInRect(avdObject.Rectangle, _RectRegion))
                    {
                        _Design.AddSelection(avdObject);
                    }
                }
            }
        }

        /// <summary>
        /// A left press records the pixel position before hit testing, because SelectingObjects
        /// reads it through the hit tests.
        /// </summary>
        private void Design_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    _IsMouseDownLeft = true;

                    SetMouseCoords(e.X, e.Y);

                    SelectingObjects();
                    break;

                case MouseButtons.Right:
                    // The menu opens at the click point only when something is selected and a menu
                    // is assigned; a right press leaves the selection as it is.
                    if (DesignControl.SelectedObjects.Count > 0)
                        if (_contextMenuByElements != null)
                            _contextMenuByElements.Show(this, e.X, e.Y);
                    break;

            }
        }

        /// <summary>
        /// Replays the final move while the drag flags are still set, so the last delta is applied
        /// and the region's end point is current, then resets all drag state before completing a
        /// region selection.
        /// </summary>
        private void Design_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    //Исключаем условия неточного перемещения
                    Design_MouseMove(sender, e);

                    _IsMovedObjects = false;
                    _IsMovedResizeMark = false;
                    _SelectedResizingObject = null;
                    _SelectedResizeMark = null;
                    _IsStopResizeMinX = false;
                    _IsStopResizeMinY = false;

                    _IsMouseDownLeft = false;

                    // The region is resolved after the button flag is cleared, its flag is reset,
                    // and the surface is repainted.
                    if (_IsSelectingRegion)
                    {
                        SelectingObjectsInRegion();
                        _IsSelectingRegion = false;
                        _Design.Repaint();
                    }
                    break;
            }
        }

        private void Design_MouseClick(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    break;

                case MouseButtons.Right:
                    break;
            }
        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container when managed resources are being released, then lets
        /// the picture box base release its own.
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
        /// Wires the mouse and size handlers that drive all interaction, inside BeginInit and
        /// EndInit with layout suspended.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Design_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Design_MouseMove);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Design_MouseClick);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Design_MouseUp);
            this.SizeChanged += new System.EventHandler(this.Design_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
