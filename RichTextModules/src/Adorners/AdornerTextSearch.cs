/*
 * Paints each visible rectangle passed to RedrawSegments as a half-transparent green box, marking
 * search matches that move with the scrolled text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RichTextModules.Adorners
{
    public class AdornerTextSearch : AdornerHighlightBase
    {
        /// <summary>
        /// green highlight brush
        /// </summary>
        private readonly Brush _underlineBrush;

        private readonly Pen _pen;

        public AdornerTextSearch(ScrollViewer adornedElement)
            : base(adornedElement)
        {
            // Mouse input passes through to the text underneath.
            IsHitTestVisible = false;

            _underlineBrush = new SolidColorBrush(Colors.LawnGreen);
            // The 2-pixel outline pen uses this same brush, so the fill and the border are both
            // drawn at half opacity.
            _underlineBrush.Opacity = 0.5;
            _pen = new Pen(_underlineBrush, 2);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var lst = GetVisibleRects();

            if (lst != null)
            {
                Point startPoint;
                Point endPoint;

                foreach (var rect in lst)
                {
                    // Same shift as the underline adorner but with no extra Y delta, so the box
                    // covers the rect exactly from its top-left corner to its bottom-right corner.
                    startPoint = new Point(rect.TopLeft.X - HorizontalScrollOffset - PaddingX,
                        rect.TopLeft.Y - VerticalScrollOffset - PaddingY);
                    endPoint = new Point(rect.BottomRight.X - HorizontalScrollOffset - PaddingX,
                        rect.BottomRight.Y - VerticalScrollOffset - PaddingY);
                    drawingContext.DrawRectangle(_underlineBrush, _pen, new Rect(startPoint, endPoint));
                }
            }
        }
    }
}
