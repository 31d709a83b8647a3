// Stand-in for the DevAge drawing library of SourceGrid 4 (not served by a package registry): the members the media planner calls.
using System.Drawing;

namespace DevAge.Drawing
{
    public enum ContentAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public enum AnchorArea { }

    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
    }

    public struct BorderLine
    {
        public BorderLine(Color color, float width, System.Drawing.Drawing2D.DashStyle dashStyle, float padding)
        {
            Color = color; Width = width; DashStyle = dashStyle; Padding = padding;
        }
        public Color Color;
        public float Width;
        public System.Drawing.Drawing2D.DashStyle DashStyle;
        public float Padding;
    }

    public struct RectangleBorder
    {
        public RectangleBorder(BorderLine all) { Top = Bottom = Left = Right = all; }
        public BorderLine Top, Bottom, Left, Right;
    }
}

namespace DevAge.Drawing.VisualElements
{
    public interface IVisualElement { }

    public abstract class VisualElementBase : IVisualElement
    {
        public void Draw(GraphicsCache graphics, RectangleF area) { OnDraw(graphics, area); }
        protected abstract void OnDraw(GraphicsCache graphics, RectangleF area);
    }

    public class BackgroundSolid : VisualElementBase
    {
        protected override void OnDraw(GraphicsCache graphics, RectangleF area) { }
    }

    public class Image : VisualElementBase
    {
        protected override void OnDraw(GraphicsCache graphics, RectangleF area) { }
    }

    public class TextRenderer : VisualElementBase
    {
        protected override void OnDraw(GraphicsCache graphics, RectangleF area) { }
    }
}
