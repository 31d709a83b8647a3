/*
 * Lays out children in a grid of equal-width columns, as many columns of at least ItemMinWidth as
 * fit, filled row by row, with each row as tall as its tallest child. MeasureOverride computes the
 * column count, row count and item width and stores them in fields. ArrangeOverride reuses them,
 * so it depends on a measure pass running first, as WPF layout does.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ImagePane.Plugin.Panel {
    public class IconWrapPanel : System.Windows.Controls.Panel {

        /// <summary>
        /// Defaults to 144; a change triggers a new measure pass.
        /// </summary>
        public static readonly DependencyProperty ItemMinWidthProperty = DependencyProperty.Register("ItemMinWidth",
            typeof(double), typeof(IconWrapPanel),
            new FrameworkPropertyMetadata(144.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        private int cols;
        private int rows;
        private double ItemWidth;

        public double ItemMinWidth {
            get { return (double)GetValue(ItemMinWidthProperty); }
            set { SetValue(ItemMinWidthProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize) {
            if (Children.Count == 0)
                return new Size();

            double width = availableSize.Width;
            // A min width below 1 gives an empty size, which also avoids dividing by zero or a
            // negative width.
            if (ItemMinWidth < 1)
                return new Size();

            int count = Children.Count;
            cols = count;
            rows = 1;

            // With unbounded width, all children go in one row and are measured at their natural
            // size.
            var childConstraint = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
            if (!double.IsInfinity(width)) {
                // For example, width 500 and min 144 give 3 columns of 166.67 each; 7 children
                // then need 3 rows.
                cols = Math.Max(1, (int)(width / ItemMinWidth));
                rows = (count / cols) + ((Children.Count % cols > 0) ? 1 : 0);
                ItemWidth = width / cols;
                childConstraint = new Size(ItemWidth, double.PositiveInfinity);
            }

            double heigth = 0;
            double actValueW = 0;
            for (int r = 0, index = 0; r < rows && index < count; r++) {
                double maxHeigthInCol = 0;
                actValueW = 0;
                for (int c = 0; c < cols && index < count; c++, index++) {
                    UIElement child = Children[index];
                    child.Measure(childConstraint);
                    actValueW += child.DesiredSize.Width;
                    maxHeigthInCol = Math.Max(maxHeigthInCol, child.DesiredSize.Height);
                }
                heigth += maxHeigthInCol;
            }

            // Here the width becomes the sum of the row's desired widths and ItemWidth their
            // average; for example, widths 100 and 140 give 240 and 120.
            if (double.IsInfinity(width)) {
                width = actValueW;
                ItemWidth = width / count;
            }

            return new Size(width, heigth);
        }

        protected override Size ArrangeOverride(Size finalSize) {
            double y = 0;
            int count = Children.Count;
            for (int r = 0, index = 0; r < rows && index < count; r++) {
                double rowHeigth = 0;
                double x = 0;
                for (int c = 0; c < cols && index < count; c++, index++) {
                    UIElement child = Children[index];
                    double width = ItemWidth;
                    // Each child gets the full ItemWidth but only its own desired height, so
                    // shorter children sit at the top of their row.
                    double height = child.DesiredSize.Height;

                    Rect rect = new Rect(new Point(x, y), new Size(width, height));
                    child.Arrange(rect);
                    x += width;
                    rowHeigth = Math.Max(rowHeigth, height);
                }
                y += rowHeigth;
            }

            // Reports finalSize whatever the content extent.
            return finalSize; // Returns the final Arranged size
        }
    }
}
