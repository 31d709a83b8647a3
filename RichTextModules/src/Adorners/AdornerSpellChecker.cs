/*
 * Draws a 1-pixel red line under each visible rectangle passed to RedrawSegments, as a spelling
 * underline that moves with the scrolled text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RichTextModules.Adorners
{
    public class AdornerSpellChecker : AdornerHighlightBase
    {
        /// <summary>
        /// red underline brush
        /// </summary>
        private readonly Brush _underlineBrush;

        private readonly Pen _pen;

        /// <summary>
        /// Extra downward shift in pixels, so the line sits just below the rect's bottom edge.
        /// </summary>
        double yDelta = 1;

        public AdornerSpellChecker(ScrollViewer adornedElement)
            : base(adornedElement)
        {
            // Mouse input passes through to the text underneath.
            IsHitTestVisible = false;

            _underlineBrush = new SolidColorBrush(Colors.Red);
            _pen = new Pen(_underlineBrush, 1);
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
                    // Content to adorner coordinates, for example: bottom-left (50, 220), offsets
                    // 0 and 100, and left padding 4 (so PaddingX is 5) with PaddingY 3 give a
                    // start of (45, 118).
                    startPoint = new Point(rect.BottomLeft.X - HorizontalScrollOffset - PaddingX,
                        rect.BottomLeft.Y - VerticalScrollOffset - PaddingY + yDelta);
                    endPoint = new Point(rect.BottomRight.X - HorizontalScrollOffset - PaddingX,
                        rect.BottomRight.Y - VerticalScrollOffset - PaddingY + yDelta);
                    drawingContext.DrawLine(_pen, startPoint, endPoint);
                }
            }
        }
    }
}
