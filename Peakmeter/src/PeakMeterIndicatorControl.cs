/*
 * Draws one channel's level bar and peak mark by clipping a template border, and lays out the
 * coloured zones behind it. SetLevel stores the level and peak and invalidates the visual.
 * OnRender then runs two steps. UpdateLevel turns both dB values into y positions and sets a clip
 * geometry on the indicator part. UpdateZone sizes and paints the zone parts. Both steps map dB to
 * pixels through a Calc.LogScale built from the same inherited settings (top and bottom dB, scale
 * coefficient, zero-label offset), so bar and zones line up.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Markup;
using System.ComponentModel;
using System.Windows;

namespace Peakmeter
{
    /// <summary>
    /// Six Border parts are expected from the template, but any may be missing, since every use
    /// below checks for null.
    /// </summary>
    [TemplatePart(Name = "PART_MidZone", Type = typeof(Border))]
    [TemplatePart(Name = "PART_TopMidGradZone", Type = typeof(Border))]
    [TemplatePart(Name = "PART_BotZone", Type = typeof(Border))]
    [TemplatePart(Name = "PART_MidBotGradZone", Type = typeof(Border))]
    [TemplatePart(Name = "PART_INDICATOR", Type = typeof(Border))]
    [TemplatePart(Name = "PART_TopZone", Type = typeof(Border))]
    public class PeakMeterIndicatorControl : System.Windows.Controls.Control
    {
        private const string PART_INDICATOR = "PART_INDICATOR";
        private const string PART_TopZone = "PART_TopZone";
        private const string PART_MidZone = "PART_MidZone";
        private const string PART_BotZone = "PART_BotZone";
        private const string PART_TopMidGradZone = "PART_TopMidGradZone";
        private const string PART_MidBotGradZone = "PART_MidBotGradZone";
  

        /// <summary>
        /// References to the template parts, refreshed on each OnApplyTemplate; a reference is null
        /// when the template has no part of that name or the part is not a Border.
        /// </summary>
        Border IndicatorBorder;
        Border TopZoneBorder;
        Border MidZoneBorder;
        Border BotZoneBorder;
        Border TopMidGradZoneBorder;
        Border MidBotGradZoneBorder;
        /// <summary>
        /// The three solid zone brushes are kept across renders and only their Color is changed, so
        /// UpdateZone creates no new solid brushes each time it runs.
        /// </summary>
        private SolidColorBrush TopZoneBrush = new SolidColorBrush();
        private SolidColorBrush MidZoneBrush = new SolidColorBrush();
        private SolidColorBrush BotZoneBrush = new SolidColorBrush(); 
        
        /// <summary>
        /// Internal so PeakMeterOverloadControl can AddOwner the same property and share its value.
        /// </summary>
        internal static readonly DependencyProperty LevelNotDefinedProperty;
        public static readonly DependencyProperty PeakHeightProperty;
        
        /// <summary>
        /// Level and peak in dB as last passed to SetLevel; -1000 puts both far below the default
        /// labels (lowest -60) until the first call.
        /// </summary>
        private double Level = -1000;
        private double Peak_level = -1000;

        static PeakMeterIndicatorControl()
        {            
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PeakMeterIndicatorControl),
                new FrameworkPropertyMetadata(typeof(PeakMeterIndicatorControl)));          
            LevelNotDefinedProperty = DependencyProperty.Register("LevelNotDefined", typeof(bool), typeof(PeakMeterIndicatorControl),
                new FrameworkPropertyMetadata(false));

            // Attached and inheriting, so a PeakHeight set on an ancestor reaches every indicator
            // below it. The default mark is 4 units tall, and AffectsRender makes a change redraw.
            PeakHeightProperty = DependencyProperty.RegisterAttached("PeakHeight", typeof(int), typeof(PeakMeterIndicatorControl),
                new FrameworkPropertyMetadata(4, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));                                                  
        }

        public PeakMeterIndicatorControl()
        {
            // Keeps the bar and peak mark from drawing outside the control when a computed y falls
            // beyond its height.
            ClipToBounds = true;

            // In the designer the level and peak sit at -3 dB, so a preview shows a bar instead of
            // the -1000 start value.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                Level = -3.0;
                Peak_level = -3.0;
            }
        }        
        #region LevelNotDefined Property
        public bool LevelNotDefined
        {
            get { return (bool)GetValue(LevelNotDefinedProperty); }
            set { SetValue(LevelNotDefinedProperty, value); }
        }

        public static void SetPeakHeight(UIElement element, int value)
        {
            element.SetValue(PeakHeightProperty, value);
        }
        public static int GetPeakHeight(UIElement element)
        {
            return (int)element.GetValue(PeakHeightProperty);
        }
        /// <summary>
        /// Read-only on the instance; set it with SetPeakHeight on this element or an ancestor.
        /// </summary>
        public int PeakHeight
        {
            get { return (int)GetValue(PeakHeightProperty); } 
        }
        #endregion
        /// <summary>
        /// Parts are fetched again here because a new template brings new elements; the next render
        /// then clips and sizes the new ones.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IndicatorBorder = GetTemplateChild(PART_INDICATOR) as System.Windows.Controls.Border;
            TopZoneBorder = GetTemplateChild(PART_TopZone) as System.Windows.Controls.Border;
            MidZoneBorder = GetTemplateChild(PART_MidZone) as System.Windows.Controls.Border;
            BotZoneBorder = GetTemplateChild(PART_BotZone) as System.Windows.Controls.Border;
            TopMidGradZoneBorder = GetTemplateChild(PART_TopMidGradZone) as System.Windows.Controls.Border;
            MidBotGradZoneBorder = GetTemplateChild(PART_MidBotGradZone) as System.Windows.Controls.Border;
        }
        /// <summary>
        /// Clip and zone layout are recomputed on every render, so a SetLevel call or an
        /// AffectsRender change on this control brings them up to date.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Обновление текущих значений столбца и пика
            UpdateLevel(Level, Peak_level);
            UpdateZone();
        }
        /// <summary>
        /// Only stores the values and schedules a render, so frequent calls cost little and the
        /// geometry work is done when the control renders.
        /// </summary>
        public void SetLevel(double level, double peak_level)
        {                          
            Level = level;
            Peak_level = peak_level;

            // Перерисовка
            InvalidateVisual();
        }
               
        /// <summary>
        /// Builds the clip for IndicatorBorder: a rectangle from the level's y down to the bottom
        /// edge, joined with a strip of PeakHeight at the peak's y.
        /// </summary>
        private void UpdateLevel(double level, double peak_level)
        {
            // Both values are shifted by the negated zero-label offset; e.g. ZeroLabeldBFS -18
            // turns a level of -20 into -2 on the scale.
            var zero_label = - PeakMeterScaleControl.GetZeroLabeldBFS(this);
            level += zero_label;
            peak_level += zero_label;

            var dbtop = PeakMeterMultiChannelControl.GetDbTop(this);
            var dbbottom = PeakMeterMultiChannelControl.GetDbBottom(this);
            var peak_height = Math.Abs(PeakHeight);

            // The bar is capped at dbtop, and the peak is raised to at least the capped bar level,
            // so the peak is never a lower dB than the bar top.
            level = Math.Min(dbtop, level);
            peak_level = Math.Max(level, peak_level);
           
            double w = ActualWidth;
            double h = ActualHeight;                    
            var ym0 = 0.0;
            var coef = PeakMeterMultiChannelControl.GetScaleCoeff(this, dbtop, dbbottom, out ym0);
            // Scale anchors put -dbtop at y 0 and -dbbottom at y h; every dB value is negated
            // before GetY to match them.
            var points = new[]
                {
                    new Point(-dbtop, 0),                    
                    new Point(-dbbottom, h)
                };
            
            var scale = new Peakmeter.Calc.LogScale(points, -ym0, coef);
            
            var levely = scale.GetY(-level);
            double peak_level_y = scale.GetY(-peak_level);

            // When the bar top is more than one mark height below the peak's y, the mark is
            // centred on the peak's y. For example, bar y 100, peak y 80 and height 4 give a strip
            // from 78 to 82. Otherwise the strip starts at the peak's y and overlaps the bar.
            if (levely - peak_level_y > peak_height)
                peak_level_y = scale.GetY(-peak_level) - peak_height*0.5;

            // A peak near dbtop could centre the strip above the control, so it is pinned to the
            // top edge.
            if (peak_level_y < 0.0)
                peak_level_y = 0.0;

            Rect rect1 = new Rect(new Point(0, levely), new Point(w, h));
            Rect rect2 = new Rect(new Point(0, peak_level_y), new Size(w, peak_height));

            Geometry rectgeo1 = new RectangleGeometry(rect1);
            // The mark is added only while the peak is at or below dbtop; above it only the bar
            // shows. CombinedGeometry defaults to Union, so both areas stay visible.
            if (peak_level <= dbtop)
                rectgeo1 = new CombinedGeometry(rectgeo1, new RectangleGeometry(rect2));

            PathGeometry geo = new PathGeometry();
            geo.AddGeometry(rectgeo1);
            
            if (IndicatorBorder != null)             
                IndicatorBorder.Clip = geo;            
                        
            return; 
        }

        /// <summary>
        /// Removes the local backgrounds from the zone parts, so any template or style value shows
        /// instead of colours left over from zoned mode.
        /// </summary>
        private void ClearBackgrounds()
        {
            var borders = new[] { TopZoneBorder, MidZoneBorder, BotZoneBorder, TopMidGradZoneBorder, MidBotGradZoneBorder };
            foreach (var border in borders)
            {
                if (border != null)
                    border.ClearValue(Border.BackgroundProperty);
            }
        }
        
        /// <summary>
        /// Colours the meter in one of two ways. In simple-gradient mode it puts a single
        /// three-stop gradient on IndicatorBorder. In zoned mode it sizes the top, mid and gradient
        /// parts from the inherited zone depths, measured in dB down from dbtop.
        /// </summary>
        private void UpdateZone()
        {
            double h = ActualHeight;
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
            
            // Math.Abs lets the zone depths and gradient width be given as positive or negative
            // dB.
            double top_zone = Math.Abs(PeakMeterMultiChannelControl.GetTopZone(this));
            double mid_zone = Math.Abs(PeakMeterMultiChannelControl.GetMidZone(this));
            double grad_area = Math.Abs(PeakMeterMultiChannelControl.GetGradientArea(this));


            Color top_color = PeakMeterMultiChannelControl.GetTopColor(this);
            Color mid_color = PeakMeterMultiChannelControl.GetMidColor(this);
            Color bot_color = PeakMeterMultiChannelControl.GetBotColor(this);

            bool isSimpleGradient = PeakMeterMultiChannelControl.GetIsSimpleGradient(this);

            // Angle 90 runs the gradient from top to bottom. The mid stop's offset is its y
            // divided by the height, so it falls between 0 and 1 when that y lies inside the
            // control.
            if (isSimpleGradient)
            {                
                var cy = scale.GetY(top_zone + mid_zone / 2) / h;

                var lgb = new System.Windows.Media.LinearGradientBrush(
                    new GradientStopCollection
                    {
                        new GradientStop {Color = top_color, Offset = 0.0},
                        new GradientStop {Color = mid_color, Offset = cy},
                        new GradientStop {Color = bot_color, Offset = 1},

                    }, 90.0);

                if (IndicatorBorder != null)    
                    IndicatorBorder.Background = lgb;
                    
                ClearBackgrounds();                
                // Returning here leaves the zone parts unsized and unpainted in this mode.
                return;
            }

            // The gradient band is centred on each zone boundary, so it is limited to twice the
            // top zone and to the mid zone. For example, top 3, mid 12 and gradient 20 give
            // min(20, 6) = 6, then min(6, 12) = 6, so gh2 = 3.
            if (grad_area > 0.0)
            {
                grad_area = Math.Min(grad_area, top_zone * 2.0f);
                grad_area = Math.Min(grad_area, mid_zone);
            }

            // Each part's height is the y of its lower boundary minus the summed heights above it,
            // stacking top zone, top-mid gradient, mid zone and mid-bottom gradient. Each boundary
            // is a zone depth moved by half the gradient width and offset by -dbtop to match the
            // scale anchors.
            var gh2 = grad_area / 2f;
            var y_prev = 0.0;
            var top_h = scale.GetY(top_zone - gh2 - dbtop);
            y_prev += top_h;

            var grad_top_h = scale.GetY(top_zone + gh2 - dbtop) - y_prev;
            y_prev += grad_top_h;

            var mid_h = scale.GetY(top_zone + mid_zone - gh2 - dbtop) - y_prev;
            y_prev += mid_h;

            var grad_mid_h = scale.GetY(top_zone + mid_zone + gh2 - dbtop) - y_prev;


            // FrameworkElement.Height rejects negative values, which a boundary mapping above the
            // previous one would give, so heights are floored at zero.
            if (top_h < 0.0)
                top_h = 0.0;
            if (grad_top_h < 0.0)
                grad_top_h = 0.0;

            if (mid_h < 0.0)
                mid_h = 0.0;
            if (grad_mid_h < 0.0)
                grad_mid_h = 0.0;          


            // Solid zones reuse the field brushes and change only their colour.
            if (TopZoneBorder != null)
            {              
                TopZoneBorder.Height = top_h;
                TopZoneBrush.Color = top_color;
                TopZoneBorder.Background = TopZoneBrush;
            }

            if (MidZoneBorder != null)
            {                
                MidZoneBorder.Height = mid_h;
                MidZoneBrush.Color = mid_color;
                MidZoneBorder.Background = MidZoneBrush;
            }
            
            // The bottom zone gets only its colour; its height is not set here.
            if (BotZoneBorder != null)
            {
                BotZoneBrush.Color = bot_color;
                BotZoneBorder.Background = BotZoneBrush;
            }
            
            // Gradient bands get a fresh, frozen vertical brush on each render, blending from the
            // zone above into the zone below.
            if (TopMidGradZoneBorder != null)
            {                
                TopMidGradZoneBorder.Height = grad_top_h;
                var grad = new LinearGradientBrush(top_color, mid_color, 90.0);
                grad.Freeze();
                TopMidGradZoneBorder.Background = grad;
            }
            
            if (MidBotGradZoneBorder != null)
            {                
                MidBotGradZoneBorder.Height = grad_mid_h;
                var grad = new LinearGradientBrush(mid_color, bot_color, 90.0);
                grad.Freeze();
                MidBotGradZoneBorder.Background = grad;
            }                        
        }
    }
}
