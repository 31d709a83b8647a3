/*
 * Draws the dB scale beside the meter bars: a horizontal tick line for each label value and, where
 * room allows, the value as text above it. It also owns the inherited Labels, ZeroLabeldBFS and
 * Scale attached properties that the indicator and overload controls read. OnRender places labels
 * through a Calc.LogScale built from the same inputs as the indicator, so ticks line up with bar
 * levels. It picks one font size for all labels with GetMinFontSize, then walks the labels from
 * highest to lowest, drawing lines and text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.ComponentModel;
using System.Collections.Generic;

namespace Peakmeter
{
    public class PeakMeterScaleControl : System.Windows.Controls.Control
    {
        /// <summary>
        /// Font sizes tried for labels, from 30 down to 10 in steps of 0.5.
        /// </summary>
        private const double MaxFontSize = 30;
        private const double MinFontSize = 10; 
        /// <summary>
        /// Display names for the members come from the resource strings named in the attributes.
        /// </summary>
        public enum ScaleType
        {
            [NetHelpers.EnumDisplayName("NonlinearScaleType", typeof(Peakmeter.Properties.Resources))]
            Log,
		    [NetHelpers.EnumDisplayName("LinearScaleType", typeof(Peakmeter.Properties.Resources))]
		    Linear,
            [NetHelpers.EnumDisplayName("CombinedScaleType", typeof(Peakmeter.Properties.Resources))]
            Composite
        }        
        
        /// <summary>
        /// Default label values in dB, used when no Labels value is set on the control or an
        /// ancestor.
        /// </summary>
        private static double[] LabelsDefault = new double[] { 0, -6, -12, -20, -30, -40, -50, -60 };

        public static readonly DependencyProperty LabelsProperty;
        public static readonly DependencyProperty ZeroLabeldBFSProperty;
        public static readonly DependencyProperty ScaleProperty;
        
        static PeakMeterScaleControl()
        {                        
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PeakMeterScaleControl),
                new FrameworkPropertyMetadata(typeof(PeakMeterScaleControl)));
            
            // All three are attached, inheriting and AffectsRender, so values set on a container
            // reach each meter part and a change redraws the scale.
            LabelsProperty = DependencyProperty.RegisterAttached("Labels", typeof(double[]), typeof(PeakMeterScaleControl),
                new FrameworkPropertyMetadata(LabelsDefault,
                    FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

            ZeroLabeldBFSProperty = DependencyProperty.RegisterAttached("ZeroLabeldBFS", typeof(double), typeof(PeakMeterScaleControl),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

            ScaleProperty = DependencyProperty.RegisterAttached("Scale", typeof(ScaleType), typeof(PeakMeterScaleControl),
                new FrameworkPropertyMetadata(ScaleType.Composite,
                    FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));
        }
        public PeakMeterScaleControl()
        {
            // Together with the integer y values used below, keeps the one-unit tick lines on
            // whole pixels.
            SnapsToDevicePixels = true;
        }


        #region Labels Property
        public static void SetLabels(UIElement element, double[] value)
        {
            element.SetValue(LabelsProperty, value);
        }

        public static double[] GetLabels(UIElement element)
        {
            return (double[])element.GetValue(LabelsProperty);
        }

        [Category("PeakMeter Properties"),
        Description("Шкала меток в dB"),
        TypeConverter(typeof(Converters.DoubleArrayConverter))]
        public double[] Labels
        {
            get { return (double[])GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }

        } 
        #endregion

        #region ZeroLabeldBFS Property
        public static void SetZeroLabeldBFS(UIElement element, double value)
        {
            element.SetValue(ZeroLabeldBFSProperty, value);
        }
        public static double GetZeroLabeldBFS(UIElement element)
        {
            return (double)element.GetValue(ZeroLabeldBFSProperty);
        }
        public double ZeroLabeldBFS
        {
            get { return (double)GetValue(ZeroLabeldBFSProperty); }
            set { SetValue(ZeroLabeldBFSProperty, value); }
        } 
        #endregion
        #region Scale Property
        public static void SetScale(UIElement element, ScaleType value)
        {
            element.SetValue(ScaleProperty, value);
        }
        
        public static ScaleType GetScale(UIElement element)
        {
            return (ScaleType)element.GetValue(ScaleProperty);
        }

        public ScaleType Scale
        {
            get { return (ScaleType)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }

        }
        #endregion

        // Сама отрисовка шкалы
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            double h = ActualHeight;
            double w = ActualWidth;
            
            var labels = GetLabels(this); 
            
            // Nothing is drawn for a null or empty label set.
            if (labels == null || labels.Length == 0)
            {
                return;
            }

            var dbtop = PeakMeterMultiChannelControl.GetDbTop(this);
            var dbbottom = PeakMeterMultiChannelControl.GetDbBottom(this);
            var ym0 = 0.0;
            var coef = PeakMeterMultiChannelControl.GetScaleCoeff(this, dbtop, dbbottom, out ym0);

            var points = new[]
                {
                    new Point(-dbtop, 0),                    
                    new Point(-dbbottom, h)
                };
            
            var scale = new Peakmeter.Calc.LogScale(points, -ym0, coef);
            
            
            // Labels are copied before sorting, so the shared property array keeps its order;
            // ascending order puts the lowest dB first.
            var labs = new List<double>(labels);
            labs.Sort();
           
            // Gap between each pair of neighbouring labels, truncated to int; e.g. labels -6 and 0
            // mapped to y 30 and 0 give 30. Sorting puts the smallest gap first.
            var ys = new List<int>();
            for (int i = 1; i < labs.Count; i++)
            {
                int s = (int)(scale.GetY(- labs[i-1]) - scale.GetY(-labs[i]));
                ys.Add(s);
            }
            ys.Sort();
            

            // A margin of 4 units is taken off both width and height before fitting text.
            var minimalSize = new Size(4,4);
            var fs = MaxFontSize;
            // The size used for every label comes from the first gap, smallest upward, in which
            // some font from 30 down to 10 fits. If none fits, fs is 0 and only lines are drawn.
            for (int i = 0; i < ys.Count; i++)
            {
                fs = GetMinFontSize(w - minimalSize.Width, ys[i] - minimalSize.Height);
                if (fs > 0) break;
            }
            var fg = Foreground;
            var pen = new Pen(fg, 1);
            pen.Freeze();
            // Starting oldY at -h gives the first label drawn an extra full height of room above
            // it.
            int oldY = - (int)h;

            // Walks from the highest dB, nearest the top, downward; each label's text must fit
            // between its tick and the previous tick drawn.
            for (int i = labs.Count - 1; i >= 0; i--)
            {
                
                int curentY = (int)scale.GetY(-labs[i]);
                // Labels whose y lands above the control are skipped and do not move oldY.
                if(curentY < 0)
                    continue; 

                if (fs > 0.0)
                {
                    double availableWidth = w - minimalSize.Width;
                    double availableHeight = curentY - oldY - minimalSize.Height;

                    if (availableWidth > 0 && availableHeight > 0)
                    {
                        Size rectSize = new Size(availableWidth, availableHeight);
                        // The text anchor is centred horizontally at the tick's y; DrawText lifts
                        // it above the line.
                        var point = new Point(w * 0.5, curentY);
                        
                        DrawText(drawingContext, point, labs[i], fg, fs, rectSize);                       
                    }
                }
                
                Point[] points3 = new[]
                                     {
                                         new Point(0, curentY),
                                         new Point(w, curentY)
                                     };

                DrawPolyLines(drawingContext, points3, pen );
                
                oldY = curentY; 
            }
        }

        /// <summary>
        /// Returns the largest size at which the sample "-00" fits in w by h, or 0 when either
        /// bound is negative or no size from 30 down to 10 fits.
        /// </summary>
        private double GetMinFontSize(double w, double h)
        {
            var br = Foreground;
            if (w < 0 || h < 0)
                return 0.0;

            for (double fs = MaxFontSize; fs >= MinFontSize; fs -= 0.5)
            {
                var s = GetFormattedText("-00", br, fs);
                if (s.Height <= h && s.Width <= w)
                    return fs;
            }
            return 0.0; 
        }

        /// <summary>
        /// Strokes the points as one open polyline with no fill.
        /// </summary>
        private void DrawPolyLines(DrawingContext drawingContext, Point[] points, Pen pen)
        {
            PathFigure pathFigure = new PathFigure { StartPoint = points[0] };

            pathFigure.Segments.Add(new PolyLineSegment(points,true));
            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(pathFigure);
            drawingContext.DrawGeometry( null, pen, geometry);
        }
        /// <summary>
        /// Draws the label only if its measured size fits in sz, otherwise leaving it out while its
        /// tick line is still drawn. The text is centred on point and raised by its baseline plus
        /// 4, so the baseline sits 4 units above the tick.
        /// </summary>
        private void DrawText(DrawingContext drawingContext, Point point, double metka, Brush br, double fs, Size sz)
        {
            String Text = metka.ToString();
            if (fs == 0)
                fs = MinFontSize;

            var s = GetFormattedText(Text, br, fs);
            s.TextAlignment = TextAlignment.Center;
            double txth = s.Height;
            double txtw = s.Width;
            if (sz.Width >= txtw && sz.Height >= txth)
            {
                point.Offset(0, -s.Baseline - 4);
                drawingContext.DrawText(s, point);
            }
        }

        /// <summary>
        /// Builds the text with the control's font family, or Verdana when none is set, in the
        /// current culture and left-to-right flow.
        /// </summary>
        private FormattedText GetFormattedText(String Text, Brush br, double fs)
        {
            string fntfam = "Verdana";

            var fnt = GetValue(Control.FontFamilyProperty) as System.Windows.Media.FontFamily;
            if (fnt != null)
            {
                fntfam = fnt.Source;                
            }

            Typeface tf = new Typeface(fntfam);

            var ret = new FormattedText(Text,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight, tf, fs, br);
            
            return ret; 

        }
    }
}
