using System;
using System.Collections.Generic;
using System.Drawing;
using Solrovan.VisualDesign.ControlModel;

namespace Solrovan.VisualDesign
{
    /// <summary>
    /// vtDesign draws on a white sheet; vtPage shows the printed page with its margins.
    /// </summary>
    public enum EViewType
    {
        vtDesign,
        vtPage
    }

    public enum EResizePointDirections
    {
        dirLeft,
        dirTopLeft,
        dirTop,
        dirTopRight,
        dirRight,
        dirBottomRight,
        dirBottom,
        dirBottomLeft
    }

    public enum EResizePointType
    {
        rpRectangle,
        rpSmallRomb
    }

    public enum ESelectionRectangleType
    {
        srObject,
        srFirstObjectInGroup,
        srObjectInGroup,
        srRegion
    }

    /// <summary>
    /// Something that holds the image the designer draws on.
    /// </summary>
    public interface IVDesignDrawingBase
    {
        Image Image { get; set; }
    }

    /// <summary>
    /// The drawing surface: it maps model coordinates to the pixels of its image.
    /// </summary>
    public interface IVDesignDrawing : IVDesignDrawingBase
    {
        Graphics GraphicEd { get; set; }
        float Mashtab { get; set; }
        int ViewX { get; set; }
        int ViewY { get; set; }
        EViewType ViewType { get; set; }
        void BeginRedraw();
        void EndRedraw();
    }

    public interface IVDesignGridDrawing
    {
        bool GridView { get; set; }
        GridCell GridParam { get; set; }
    }

    public interface IVDesignPrint
    {
        void PrintPreview();
        void Print();
    }

    /// <summary>
    /// Draws the selection frames and the handles of the objects.
    /// </summary>
    public interface IVDesignControlDrawing
    {
        Rectangle? DrawSelectionRectangle(Point Location, Size Size, ESelectionRectangleType Type);
        Rectangle? DrawResizePoint(int X, int Y, EResizePointType Type, bool Enabled);
    }

    /// <summary>
    /// The control that shows the design (Components.Design): its size, and the region that the
    /// mouse is selecting, in model units.
    /// </summary>
    public interface IVDesignComponent : IVDesignDrawingBase
    {
        int Width { get; set; }
        int Height { get; set; }
        bool IsSelectingRegion { get; }
        Rectangle RectRegion { get; }
        int liMouseInMashtabX { get; }
        int liMouseInMashtabY { get; }
        void Invalidate();
    }

    /// <summary>
    /// What a design object reads from the design that holds it.
    /// </summary>
    public interface IVDesignProperties
    {
        AVDesignDrawing DesignDraw { get; }
    }

    /// <summary>
    /// The design model behind the control: its objects, the selection, and its redrawing.
    /// </summary>
    public interface IVDesignControlProperties : IVDesignProperties
    {
        IVDesignComponent Parent { get; set; }
        Image Image { get; }
        List<AVDesignControlObject> Objects { get; }
        List<AVDesignControlObject> SelectedObjects { get; }
        bool GridView { get; set; }
        EViewType ViewType { get; set; }
        float Mashtab { get; set; }
        void AddSelection(AVDesignControlObject obj);
        void RemoveSelection(AVDesignControlObject obj);
        void RemoveSelectionAll();
        /// <summary>Makes a new image of the control's size and repaints it.</summary>
        void Redraw();
        /// <summary>Draws the design into the current image.</summary>
        void Repaint();
    }

    public interface IVDesignControlObject
    {
        void DrawMarks();
        void AddResizeMark(EResizePointDirections Direction, EResizePointType Type, bool Enabled);
    }

    /// <summary>
    /// A resize handle of an object: where it sits, how it looks, and (after DrawMarks) its
    /// rectangle on the screen.
    /// </summary>
    [Serializable]
    public class ResizePoints
    {
        public EResizePointDirections Direction;
        public EResizePointType Type;
        public bool Enabled;
        public Rectangle Rect;

        public ResizePoints() { }

        public ResizePoints(EResizePointDirections Direction, EResizePointType Type, bool Enabled)
        {
            this.Direction = Direction;
            this.Type = Type;
            this.Enabled = Enabled;
        }
    }
}

namespace Solrovan.VisualDesign.ControlModel
{
    /// <summary>
    /// Text alignment of a report label; the name is written as the RDL TextAlign value.
    /// </summary>
    public enum ETextAlignment
    {
        Left,
        Center,
        Right
    }
}
