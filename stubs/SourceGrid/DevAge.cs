// Stand-in for the DevAge drawing library of SourceGrid 4 (not served by a package registry): the visual
// elements a cell view draws (text, images, backgrounds, borders), with the members the media planner calls.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevAge.Drawing
{
    public enum ContentAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    /// <summary>
    /// Where an element goes in its area: the distances from the left, top, right and bottom edges (NaN: not
    /// anchored to that edge), or an alignment.
    /// </summary>
    public class AnchorArea
    {
        public AnchorArea(float left, float top, float right, float bottom, bool alignCenterX, bool alignCenterY)
        {
            Left = left; Top = top; Right = right; Bottom = bottom; AlignCenterX = alignCenterX; AlignCenterY = alignCenterY;
        }

        public AnchorArea(ContentAlignment alignment, bool stretch)
            : this(float.NaN, float.NaN, float.NaN, float.NaN, false, false)
        {
            Alignment = alignment;
            Stretch = stretch;
        }

        public float Left, Top, Right, Bottom;
        public bool AlignCenterX, AlignCenterY, Stretch;
        public ContentAlignment? Alignment;

        /// <summary>The rectangle of an element of the given size in the area.</summary>
        public RectangleF GetArea(RectangleF area, SizeF size)
        {
            float x = area.X, y = area.Y;
            if (!float.IsNaN(Left)) x = area.X + Left;
            else if (!float.IsNaN(Right)) x = area.Right - Right - size.Width;
            else if (AlignCenterX) x = area.X + (area.Width - size.Width) / 2;
            if (!float.IsNaN(Top)) y = area.Y + Top;
            else if (!float.IsNaN(Bottom)) y = area.Bottom - Bottom - size.Height;
            else if (AlignCenterY) y = area.Y + (area.Height - size.Height) / 2;
            return new RectangleF(x, y, size.Width, size.Height);
        }
    }

    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
    }

    public struct BorderLine
    {
        public BorderLine(Color color, float width, System.Drawing.Drawing2D.DashStyle dashStyle = System.Drawing.Drawing2D.DashStyle.Solid, float padding = 0)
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

        public void Draw(Graphics g, RectangleF area)
        {
            DrawLine(g, Top, area.Left, area.Top, area.Right, area.Top);
            DrawLine(g, Bottom, area.Left, area.Bottom - 1, area.Right, area.Bottom - 1);
            DrawLine(g, Left, area.Left, area.Top, area.Left, area.Bottom);
            DrawLine(g, Right, area.Right - 1, area.Top, area.Right - 1, area.Bottom);
        }

        private static void DrawLine(Graphics g, BorderLine line, float x1, float y1, float x2, float y2)
        {
            if (line.Width <= 0 || line.Color.A == 0)
                return;
            using (var pen = new Pen(line.Color, Math.Max(1, line.Width)) { DashStyle = line.DashStyle })
                g.DrawLine(pen, x1, y1, x2, y2);
        }
    }
}

namespace DevAge.Drawing.VisualElements
{
    public interface IVisualElement
    {
        AnchorArea AnchorArea { get; set; }
        void Draw(GraphicsCache graphics, RectangleF area);
    }

    public abstract class VisualElementBase : IVisualElement
    {
        public AnchorArea AnchorArea { get; set; }

        public void Draw(GraphicsCache graphics, RectangleF area) { OnDraw(graphics, area); }

        protected abstract void OnDraw(GraphicsCache graphics, RectangleF area);

        /// <summary>The element's size when drawn.</summary>
        public virtual SizeF Measure(Graphics g) { return SizeF.Empty; }

        /// <summary>The part of the area that the element takes, by its anchor.</summary>
        protected RectangleF Place(GraphicsCache graphics, RectangleF area)
        {
            return AnchorArea == null || AnchorArea.Alignment != null ? area : AnchorArea.GetArea(area, Measure(graphics.Graphics));
        }
    }

    public class BackgroundSolid : VisualElementBase
    {
        public Color BackColor { get; set; }

        protected override void OnDraw(GraphicsCache graphics, RectangleF area)
        {
            if (BackColor.A == 0)
                return;
            using (var brush = new SolidBrush(BackColor))
                graphics.Graphics.FillRectangle(brush, area);
        }
    }

    public class Image : VisualElementBase
    {
        public Image() { }
        public Image(System.Drawing.Image value) { Value = value; }

        public System.Drawing.Image Value { get; set; }

        public override SizeF Measure(Graphics g) { return Value == null ? SizeF.Empty : (SizeF)Value.Size; }

        protected override void OnDraw(GraphicsCache graphics, RectangleF area)
        {
            if (Value != null)
                graphics.Graphics.DrawImage(Value, Place(graphics, area).Location);
        }
    }

    public class TextRenderer : VisualElementBase
    {
        public TextRenderer() { }
        public TextRenderer(string value) { Value = value; }

        public string Value { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleLeft;
        public System.Windows.Forms.TextFormatFlags TextFormatFlags { get; set; } = System.Windows.Forms.TextFormatFlags.EndEllipsis;

        public override SizeF Measure(Graphics g)
        {
            return string.IsNullOrEmpty(Value) ? SizeF.Empty : (SizeF)System.Windows.Forms.TextRenderer.MeasureText(Value, Font ?? SystemFonts.DefaultFont);
        }

        protected override void OnDraw(GraphicsCache graphics, RectangleF area)
        {
            if (string.IsNullOrEmpty(Value))
                return;
            var flags = TextFormatFlags | System.Windows.Forms.TextFormatFlags.NoPrefix;
            ContentAlignment alignment = AnchorArea != null && AnchorArea.Alignment != null ? AnchorArea.Alignment.Value : Alignment;
            string name = alignment.ToString();
            if (name.StartsWith("Middle")) flags |= System.Windows.Forms.TextFormatFlags.VerticalCenter;
            if (name.StartsWith("Bottom")) flags |= System.Windows.Forms.TextFormatFlags.Bottom;
            if (name.EndsWith("Center")) flags |= System.Windows.Forms.TextFormatFlags.HorizontalCenter;
            if (name.EndsWith("Right")) flags |= System.Windows.Forms.TextFormatFlags.Right;
            RectangleF place = AnchorArea != null && AnchorArea.Alignment == null
                ? RectangleF.FromLTRB(Place(graphics, area).X, Place(graphics, area).Y, area.Right, area.Bottom)
                : area;
            System.Windows.Forms.TextRenderer.DrawText(graphics.Graphics, Value, Font ?? SystemFonts.DefaultFont, Rectangle.Round(place), ForeColor, flags);
        }
    }
}
