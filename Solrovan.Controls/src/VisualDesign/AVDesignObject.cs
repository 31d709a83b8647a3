using System;
using System.Drawing;

namespace Solrovan.VisualDesign
{
    /// <summary>
    /// Base of the objects of a design: where the object lies in model units, whether it is shown
    /// and selected, and how it draws itself into a rectangle of the view.
    /// </summary>
    [Serializable]
    public abstract class AVDesignObject
    {
        #region Поля класса 
        [NonSerialized]
        private IVDesignProperties _Parent;
        private String _Key;
        private Point _Location;
        private Size _Size;
        private Boolean _Visible = true;
        private Boolean _Selecting = true;
        private Boolean _IsSeeMouse = true;
        private Boolean _IsSelected;
        private String _ToolTip;
        #endregion Поля класса 

        #region Конструкторы класса 
        public AVDesignObject() { }

        public AVDesignObject(IVDesignProperties Parent, String Key)
        {
            _Parent = Parent;
            _Key = Key;
        }
        #endregion Конструкторы класса 

        #region Методы класса 
        /// <summary>
        /// Draws the object into Rect, which is already in view pixels.
        /// </summary>
        public abstract void DrawToGraphics(Graphics Source, Rectangle Rect);

        /// <summary>
        /// Draws a visible object at its place in the current view.
        /// </summary>
        public void Draw()
        {
            if (_Visible)
                DrawToGraphics(DesignDraw.GraphicEd, ViewRectangle);
        }
        #endregion Методы класса 

        #region Свойства класса 
        public IVDesignProperties Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public String Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public AVDesignDrawing DesignDraw
        {
            get { return _Parent.DesignDraw; }
        }

        public Point Location
        {
            get { return _Location; }
            set { _Location = value; }
        }

        public Size Size
        {
            get { return _Size; }
            set { _Size = value; }
        }

        public Rectangle Rectangle
        {
            get { return new Rectangle(_Location, _Size); }
        }

        /// <summary>
        /// The object's rectangle in view pixels.
        /// </summary>
        public Rectangle ViewRectangle
        {
            get { return new Rectangle(DesignDraw.XYNormalizing(_Location), DesignDraw.HWNormalizing(_Size)); }
        }

        /// <summary>
        /// True while some part of the object lies inside the view's image. A line may have a
        /// negative width or height, so the rectangle is taken between its two corners.
        /// </summary>
        public Boolean InView
        {
            get
            {
                AVDesignDrawing drawing = DesignDraw;
                if (drawing == null || drawing.Image == null)
                    return false;
                Rectangle r = ViewRectangle;
                Rectangle bounds = new Rectangle(Math.Min(r.Left, r.Right), Math.Min(r.Top, r.Bottom), Math.Abs(r.Width) + 1, Math.Abs(r.Height) + 1);
                return bounds.IntersectsWith(new Rectangle(0, 0, drawing.ViewWidth + 1, drawing.ViewHeight + 1));
            }
        }

        public Boolean Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

        /// <summary>
        /// Whether a click or a region can select the object.
        /// </summary>
        public Boolean Selecting
        {
            get { return _Selecting; }
            set { _Selecting = value; }
        }

        /// <summary>
        /// Whether the object answers the mouse passing over it (tooltip, MouseInObject).
        /// </summary>
        public Boolean IsSeeMouse
        {
            get { return _IsSeeMouse; }
            set { _IsSeeMouse = value; }
        }

        public Boolean IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; }
        }

        public String ToolTip
        {
            get { return _ToolTip; }
            set { _ToolTip = value; }
        }
        #endregion Свойства класса 
    }
}
