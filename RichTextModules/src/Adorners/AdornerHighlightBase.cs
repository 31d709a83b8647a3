/*
 * Adorner over a ScrollViewer that holds highlight rectangles in scrolled-content coordinates. It
 * redraws whenever RedrawSegments replaces the list or the viewer scrolls. Subclasses draw in
 * OnRender: they call GetVisibleRects, then subtract the stored scroll offsets and padding to
 * reach adorner coordinates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RichTextModules.Adorners
{
    public class AdornerHighlightBase : Adorner
    {
        /// <summary>
        /// Subtracted from content coordinates by subclasses; the constructor sets PaddingX to the
        /// viewer's left padding plus 1 and PaddingY to 3, and both stay 0 without a viewer.
        /// </summary>
        protected double PaddingX;
        protected double PaddingY;
        protected double VerticalScrollOffset;
        protected double HorizontalScrollOffset;

        protected ScrollViewer Scroll { get; private set; }

        /// <summary>
        /// all segment range
        /// </summary>
        protected List<Rect> AllRects { get; private set; }

        public AdornerHighlightBase(ScrollViewer adornedElement)
            : base(adornedElement)
        {
            Scroll = adornedElement;
            if (Scroll != null)
            {
                Scroll.ScrollChanged += ScrollOnScrollChanged;

                PaddingX += Scroll.Padding.Left + 1;
                PaddingY += 3;
            }
        }

        /// <summary>
        /// Caches the offsets the subclasses subtract, then forces OnRender so the highlights
        /// follow the scrolled text.
        /// </summary>
        void ScrollOnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            VerticalScrollOffset = e.VerticalOffset;
            HorizontalScrollOffset = e.HorizontalOffset;

            InvalidateVisual();
        }

        /// <summary>
        /// invisible rect will not draw
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Rect> GetVisibleRects()
        {
            if (AllRects == null)
                return null;

            // The filter runs lazily, so the offsets are read only when the result is enumerated,
            // and only the bottom edge is tested; with offset 100 and height 300, rects whose
            // bottom Y is from 100 to 400 are kept.
            return AllRects.Where(rect => rect.BottomLeft.Y >= VerticalScrollOffset &&
                  rect.BottomLeft.Y <= (VerticalScrollOffset + ActualHeight));
        }

        public void RedrawSegments(List<Rect> lst)
        {
            // Keeps the caller's list reference as it is; passing null makes GetVisibleRects
            // return null, so nothing is drawn.
            AllRects = lst;

            InvalidateVisual();
        }
    }
}
