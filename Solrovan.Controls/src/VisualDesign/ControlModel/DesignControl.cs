using System;
using System.Collections.Generic;
using System.Drawing;

namespace Solrovan.VisualDesign.ControlModel
{
    /// <summary>
    /// The model behind Components.Design: the objects of the design, the selection, and the
    /// drawing of both into an image the size of the control.
    /// </summary>
    public class DesignControl : IVDesignControlProperties
    {
        #region Поля класса 
        private IVDesignComponent _Parent;
        private VDesignDrawing _DesignDraw = new VDesignDrawing();
        private List<AVDesignControlObject> _Objects = new List<AVDesignControlObject>();
        private List<AVDesignControlObject> _SelectedObjects = new List<AVDesignControlObject>();
        #endregion Поля класса 

        #region Методы класса 
        public void AddSelection(AVDesignControlObject obj)
        {
            if (obj.IsSelected)
                return;
            obj.IsSelected = true;
            _SelectedObjects.Add(obj);
        }

        public void RemoveSelection(AVDesignControlObject obj)
        {
            obj.IsSelected = false;
            _SelectedObjects.Remove(obj);
        }

        public void RemoveSelectionAll()
        {
            foreach (AVDesignControlObject obj in _SelectedObjects)
                obj.IsSelected = false;
            _SelectedObjects.Clear();
        }

        public void Redraw()
        {
            if (_Parent == null)
                return;

            if (_DesignDraw.GraphicEd != null)
                _DesignDraw.GraphicEd.Dispose();

            _DesignDraw.Image = new Bitmap(Math.Max(1, _Parent.Width), Math.Max(1, _Parent.Height));
            _DesignDraw.GraphicEd = Graphics.FromImage(_DesignDraw.Image);
            _Parent.Image = _DesignDraw.Image;

            Repaint();
        }

        /// <summary>
        /// Draws the sheet, the objects in list order, the frames and handles of the selected ones
        /// (the first of a group in bold), and the region being selected.
        /// </summary>
        public void Repaint()
        {
            if (_DesignDraw.Image == null)
                return;

            _DesignDraw.BeginRedraw();

            foreach (AVDesignControlObject obj in _Objects)
                obj.Draw();

            for (int i = 0; i < _SelectedObjects.Count; i++)
            {
                AVDesignControlObject obj = _SelectedObjects[i];
                ESelectionRectangleType type = _SelectedObjects.Count == 1 ? ESelectionRectangleType.srObject :
                    (i == 0 ? ESelectionRectangleType.srFirstObjectInGroup : ESelectionRectangleType.srObjectInGroup);
                _DesignDraw.DrawSelectionRectangle(obj.Location, obj.Size, type);
                obj.DrawMarks();
            }

            if (_Parent != null && _Parent.IsSelectingRegion)
            {
                Rectangle region = _Parent.RectRegion;
                Size size = new Size(_Parent.liMouseInMashtabX - region.X, _Parent.liMouseInMashtabY - region.Y);
                _DesignDraw.DrawSelectionRectangle(region.Location, size, ESelectionRectangleType.srRegion);
            }

            _DesignDraw.EndRedraw();

            if (_Parent != null)
                _Parent.Invalidate();
        }
        #endregion Методы класса 

        #region Свойства класса 
        public IVDesignComponent Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public AVDesignDrawing DesignDraw
        {
            get { return _DesignDraw; }
        }

        public Image Image
        {
            get { return _DesignDraw.Image; }
        }

        public List<AVDesignControlObject> Objects
        {
            get { return _Objects; }
        }

        public List<AVDesignControlObject> SelectedObjects
        {
            get { return _SelectedObjects; }
        }

        public bool GridView
        {
            get { return _DesignDraw.GridView; }
            set { _DesignDraw.GridView = value; Repaint(); }
        }

        public EViewType ViewType
        {
            get { return _DesignDraw.ViewType; }
            set { _DesignDraw.ViewType = value; Repaint(); }
        }

        /// <summary>
        /// Zoom in percent.
        /// </summary>
        public float Mashtab
        {
            get { return _DesignDraw.Mashtab; }
            set { _DesignDraw.Mashtab = value; Repaint(); }
        }
        #endregion Свойства класса 
    }
}
