/*
 * Draws a time ruler for the window T0..Tk held in TimeWidth: a background, major ticks with time
 * labels, and shorter minor ticks halfway between them. OnRender first asks SetkaTime2 for a major
 * step sized so the labels do not crowd; that call also sets TimeFormat from the window length,
 * and DrawText then uses that format. Times in seconds are mapped to pixels by a matrix, and
 * labels that would cross either edge are skipped. The control ignores the mouse and redraws when
 * TimeWidth changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Controls.Signalogram.Models;

namespace Controls.Signalogram
{
    public class TimeLineControl : Control
    {


        public static readonly DependencyProperty TimeWidthProperty;

        static TimeLineControl()
        {
            TimeWidthProperty = DependencyProperty.Register("TimeWidth", typeof(TimeWidth), typeof(TimeLineControl),
                new FrameworkPropertyMetadata(TimeWidth.Default, FrameworkPropertyMetadataOptions.AffectsRender));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimeLineControl), new FrameworkPropertyMetadata(typeof(TimeLineControl)));
        }

        protected TimeSpan T0 => TimeWidth.T0;
        protected TimeSpan Tk => TimeWidth.Tk;

        public TimeWidth TimeWidth
        {
            get { return (TimeWidth)GetValue(TimeWidthProperty); }
            set { SetValue(TimeWidthProperty, value); }
        }

        public string TimeFormat { get; set; }

        public TimeLineControl()
        {
            ClipToBounds = true;
            UseLayoutRounding = true;
            SnapsToDevicePixels = true;

            // The ruler takes no mouse input, so it does not block elements beneath it.
            IsHitTestVisible = false;

            TextOptions.SetTextFormattingMode(this, TextFormattingMode.Display);
            RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Height is fixed at 32 px; an unbounded width is reported as 0.
            return new Size(double.IsInfinity(constraint.Width) ? 0 : constraint.Width, 32);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            var rc = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
            drawingContext.DrawRectangle(Background, null, rc);
            var dT = this.Tk - this.T0;
            double dt = dT.TotalSeconds;
            var width = this.ActualWidth;
            var height = this.ActualHeight;

            var scale = width / dt;
            // Maps seconds to pixels as x = (t - T0) * scale, with y unchanged.
            var matrix = new Matrix(scale, 0, 0, 1, -this.T0.TotalSeconds * scale, 0);

            var h = 8;
            var h2 = 4;
            {
                var t0 = T0.TotalSeconds;
                var tk = Tk.TotalSeconds;
                var dtmajor = SetkaTime2(t0, tk, width, Foreground);
                // A zero step means an empty or reversed window, so only the background is drawn.
                if (dtmajor == 0) return;
                var dtminor = dtmajor * 0.5;
                var pen = new Pen(Foreground, 1);
                // Starts at the multiple of the step found by truncating t0 / step, e.g. t0 7 with
                // step 5 starts at 5; ticks left of the control are clipped and their labels
                // skipped.
                double tmajor = (((long)(t0 / dtmajor)) * dtmajor);
                double tminor = tmajor;
                while (tminor <= tk)
                {
                    var tp = new[] {
                        new Point(tminor, height - h),
                        new Point(tminor, height)
                    };
                    matrix.Transform(tp);
                    DrawPolyLines(drawingContext, tp, pen);
                    // Each major tick gets its label centred above its top end.
                    DrawText(drawingContext, tp[0], tminor, Foreground);

                    // The minor tick sits half a step later, is half as tall, and has no label.
                    tp = new[] {
                        new Point(tminor + dtminor, height - h2),
                        new Point(tminor + dtminor, height)
                    };
                    matrix.Transform(tp);
                    DrawPolyLines(drawingContext, tp, pen);

                    tminor += dtmajor;
                }
            }
        }
        private void CorrectTimeFormat(double tsec)
        {
            // The default format covers spans from 10 seconds to 20 minutes; shorter spans add one
            // fractional digit per factor of ten, e.g. a 5 s span gets one digit and a 0.05 s span
            // three.
            TimeFormat = "hh\\:mm\\:ss";

            if (tsec > 20 * 60)
                TimeFormat = "hh\\:mm";
            else
            if (tsec < 0.001)
                TimeFormat = "hh\\:mm\\:ss\\.fffff";
            else
                if (tsec < 0.01)
                TimeFormat = "hh\\:mm\\:ss\\.ffff";
            else
                    if (tsec < 0.1)
                TimeFormat = "hh\\:mm\\:ss\\.fff";
            else
                        if (tsec < 1)
                TimeFormat = "hh\\:mm\\:ss\\.ff"; else
                            if (tsec < 10)
                TimeFormat = "hh\\:mm\\:ss\\.f";
        }

        private double SetkaTime2(double t0, double tk, double pixelWidth, Brush br)
        {
            double tsec = (tk - t0);
            CorrectTimeFormat(tsec);
            if (tsec <= 0) return 0;
            // Measures a sample label in the current format with a minus sign, plus 10 px spacing,
            // to estimate how many labels (nSetok) fit across pixelWidth.
            string et2 = "-" + TimeSpan.Zero.ToString(TimeFormat);
            double wid = GetTextSize(et2, br).Width + 10;
            double dt = 0;
            double nSetok = pixelWidth / wid;
            double delta_s = tsec / nSetok;
            double val = 1;
            // Steps of a second or more: try 1, 2, 5, 10, 15, 20 and 30 times val and take the
            // first that gives at most nSetok intervals; val goes 1, 60, 3600 and then grows
            // tenfold, and from 3600 the multipliers become 1, 2, 3, 6 and 12. Example: 600 s over
            // 800 px with 80 px per label gives nSetok 10; no step in seconds fits, and 60 s gives
            // exactly 10 intervals.
            if (delta_s >= 1)
            {
                int[] dtms1 = {
                                  1,
                                  2,
                                  5,
                                  10,
                                  15,
                                  20,
                                  30
                              };
                int i;
                double nInterval = nSetok + 1;
                while (nInterval > nSetok)
                {
                    for (i = 0; i < dtms1.Length; i++)
                    {
                        dt = val * dtms1[i];
                        nInterval = tsec / dt;
                        if (nInterval <= nSetok)
                        {
                            break;
                        }
                    }
                    if (nInterval <= nSetok) { break; }
                    if (val <= 60) { val *= 60; }
                    else { val *= 10; };
                    if (val == 3600) { dtms1 = new[] { 1, 2, 3, 6, 12 }; }
                }
            }
            else
            {
                // Sub-second steps: starting from val 1, try 1, 0.5 and 0.2 times val, keeping the
                // last step that still gives at most nSetok intervals, and shrink val tenfold
                // until a step gives more. Example: a 1 s span with nSetok 10 keeps 0.2, then 0.1,
                // and stops at 0.05 (20 intervals), returning 0.1.
                double nInterval = nSetok - 1;
                double[] dtms2 = {
                                    1,
                                    0.5,
                                    0.2
                                };
                dt = val * dtms2[0];
                while (nInterval < nSetok)
                {
                    for (int j = 0; j < dtms2.Length; j++)
                    {
                        double dt2 = val * dtms2[j];
                        nInterval = tsec / dt2;
                        if (nInterval > nSetok) { break; }
                        dt = dt2;
                    }
                    if (nInterval > nSetok) { break; }
                    val *= 0.1;
                }
            }
            return dt;
        }

        private void DrawPolyLines(DrawingContext drawingContext, Point[] points, Pen pen)
        {
            var pf = new PathFigure
            {
                StartPoint = points[0]
            };
            pf.Segments.Add(new PolyLineSegment(points, true));
            var pg = new PathGeometry();
            pg.Figures.Add(pf);
            // The path is stroked with the pen and not filled.
            drawingContext.DrawGeometry(null, pen, pg);
        }

        private FormattedText GetFormattedText(string Text, Brush br)
        {
            // Text is shaped with a fixed en-US culture and the control's own font settings.
            return new FormattedText(Text,
                System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                FlowDirection.LeftToRight,
                new Typeface(this.FontFamily,
                    this.FontStyle,
                    this.FontWeight,
                    this.FontStretch),
                this.FontSize, br);
        }

        private void DrawText(DrawingContext drawingContext, Point point, double seconds, Brush br)
        {
            var ts = TimeSpan.FromSeconds(seconds);
            string str = ts.ToString(TimeFormat);
            // Custom TimeSpan formats drop the sign, so a minus is added here for negative times.
            if (ts < TimeSpan.Zero) { str = "-" + str; }
            var text = GetFormattedText(str, br);
            var width = text.Width;
            var height = text.Height;
            // Centres the text horizontally and lifts it 2 px above the tick's top end.
            point.Offset(-width * 0.5, -(height + 2));
            if (point.X >= 0 && point.X + width < this.ActualWidth)
            {
                drawingContext.DrawText(text, point);
            }
        }

        private Size GetTextSize(string Text, Brush br)
        {
            var text = GetFormattedText(Text, br);
            return new Size(text.Width, text.Height);
        }



    }
}
