/*
 * Paints one plan interval cell: a coloured swatch at the left of the visible area, then the
 * interval's user name and a "begin - end (length)" text with an optional bracketed comment. Fonts
 * and brushes are static, created lazily on the first Draw call and shared by every instance
 * afterwards. The layout depends on row height. Rows up to 34 pixels put the name and the interval
 * on one line, with fonts sized to the height. Taller rows draw the interval text at the top and
 * the bold name below it.
 */
namespace Solrovan.ManagedPlugins.Plan {
    using System;
    using System.Drawing;

    using Solrovan.Base;
    using Solrovan.PlanGrid;
    using Solrovan.PlanGrid.RetranslationPlanGrid;

    public class DrawInterval : IDrawInterval {

        /// <summary>
        /// Static GDI objects are created in Draw on first use and kept for the life of the
        /// process. The number is the size in points, and the B suffix marks bold.
        /// </summary>
        private static Font font_11 = null;
        private static Font font_9 = null;
        private static Font font_8 = null;
        private static Font font_11B = null;
        private static Font font_9B = null;
        private static Font font_8B = null;

        private static Brush solid_black = null;
        private static Brush solid_white = null;

        #region IDrawInterval Members

        public void Draw(Graphics g, Rectangle rect, Point view_location, Rectangle clip_rect, PlanGrid.RetranslationPlanGrid.IntervalData interval, LineIntervalData line_interval) {

            if (font_11 == null) {
                font_11 = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            }
            if (font_9 == null) {
                font_9 = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            }
            if (font_8 == null) {
                font_8 = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            }
            if (font_11B == null) {
                font_11B = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold);
            }
            if (font_9B == null) {
                font_9B = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold);
            }
            if (font_8B == null) {
                font_8B = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            }
            if (solid_black == null) {
                solid_black = new SolidBrush(Color.Black);
            }
            if (solid_white == null) {
                solid_white = new SolidBrush(Color.White);
            }

            // Text colour defaults to black. For ISourceInfo metadata it is derived from the
            // source background, and only a result equal to Color.White selects the white brush
            // below.
            Color textcolor = Color.Black;
            if (interval.MetaData is ISourceInfo) {
                ISourceInfo source = (ISourceInfo)interval.MetaData;
                textcolor = source.BackgroundColor.ForeColorByBackColor();
            }

            // Drawing is anchored to view_location.X rather than to rect, with a 5-pixel margin.
            // The swatch starts 3 pixels left of the text.
            float offset_left = view_location.X + 5;


            TimeSpan endspan = line_interval.GetEnd();
            TimeSpan intervalspan = line_interval.Interval;

            string endspantime = null;

            // An end of exactly 23:59:59 is shown as 24:00:00 and one second is added to the
            // length. For example, an Interval of 03:59:59 is shown as 04:00:00. Only hours,
            // minutes and seconds are checked, so days and milliseconds are ignored.
            if (endspan.Hours == 23 && endspan.Minutes == 59 && endspan.Seconds == 59) {
                endspan = endspan.Add(TimeSpan.FromSeconds(1));
                intervalspan = intervalspan.Add(TimeSpan.FromSeconds(1));
                endspantime = "24:00:00";
            } else {
                endspantime = endspan.ToString();
            }

            // TimeSpan values format as hh:mm:ss, with a leading "d." part once the span reaches a
            // day.
            string intervalstring = string.Format("{0} - {1} ({2})", line_interval.Begin, endspantime, intervalspan);

            // A comment is appended in brackets only when it is non-empty, for example "...
            // (01:00:00) [note]".
            if (!string.IsNullOrEmpty(line_interval.Comment)) {
                intervalstring += " [" + line_interval.Comment + ']';
            }

            // The swatch colour comes from the interval's MetaData when it is an ISourceInfo; other
            // types leave the swatch transparent, as the text colour check above allows for them.
            Color back_color = interval.MetaData is ISourceInfo ? ((ISourceInfo)interval.MetaData).BackgroundColor : Color.Transparent;
            // The swatch is 70 pixels wide and runs from y 2 to 4 pixels above the bottom of the
            // row. It is painted before the text so the text lies over it.
            g.FillRectangle(new SolidBrush(back_color), offset_left - 3, 2, 70, rect.Height - 6);

            if (rect.Height <= 34) {

                Brush brush;
                if (textcolor == Color.White) {
                    brush = solid_white;
                } else {
                    brush = solid_black;
                }

                Font namefont;
                // At 24 pixels or more the fonts are 11pt, at 16–23 pixels 9pt, and below 16
                // pixels 8pt. For example, a 20-pixel row gets a 9pt bold name, 9pt interval text
                // and a y offset of 1.
                if (rect.Height >= 24) {
                    namefont = font_11B;
                } else if (rect.Height >= 16) {
                    namefont = font_9B;
                } else {
                    namefont = font_8B;
                }

                // The name's width is measured so that the interval text starts 5 pixels after the
                // end of the name.
                SizeF NameStrSize = g.MeasureString(line_interval.UserName, namefont);

                int yOffset;
                if (rect.Height >= 24) {
                    yOffset = 2;
                } else if (rect.Height >= 18) {
                    yOffset = 1;
                } else {
                    yOffset = 0;
                }

                g.DrawString(line_interval.UserName, namefont, brush, offset_left, yOffset);

                Font secondaryfont;
                if (rect.Height >= 24) {
                    secondaryfont = font_11;
                } else if (rect.Height >= 16) {
                    secondaryfont = font_9;
                } else {
                    secondaryfont = font_8;
                }

                g.DrawString(intervalstring, secondaryfont, brush, offset_left + NameStrSize.Width + 5, yOffset);

            } else {

                // Tall rows use fixed positions whatever the height: the regular 11pt interval
                // text at y 0 and the bold 11pt name at y 16.
                g.DrawString(intervalstring, font_11, textcolor == Color.White ? solid_white : solid_black, offset_left, 0);
                g.DrawString(line_interval.UserName, font_11B, textcolor == Color.White ? solid_white : solid_black, offset_left, 16);
            }
        }

        #endregion IDrawInterval Members
    }
}
