/*
 * Adorner layer that holds a set of geometries over an adorned element, with a stroke thickness it
 * shares with Shape. It ignores hit testing and clips to its bounds.
 */
namespace Controls.Signalogram
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Shapes;

    public class GeometryAdorner : Adorner
    {
        public static readonly DependencyProperty GeometriesProperty;
        private const double _DefaultStrokeThickness = 1.0;
        private static Brush _DefaultFillBrush;
        private static Brush _DefaultStrokeBrush;

        public IEnumerable<Geometry> Geometries
        {
            get { return (IEnumerable<Geometry>)GetValue(GeometriesProperty); }
            set { SetValue(GeometriesProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(Shape.StrokeThicknessProperty); }
            set { SetValue(Shape.StrokeThicknessProperty, value); }
        }

        static GeometryAdorner()
        {
            GeometriesProperty = DependencyProperty.Register("Geometries", typeof(IEnumerable<Geometry>), typeof(GeometryAdorner),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            _DefaultFillBrush = Brushes.Black;
            _DefaultStrokeBrush = Brushes.Black;
            // StrokeThickness reuses Shape's dependency property through AddOwner, with a default
            // of 1.0 and a callback that forwards changes to the instance OnPenChanged.
            Shape.StrokeThicknessProperty.AddOwner(typeof(GeometryAdorner),
                new PropertyMetadata(_DefaultStrokeThickness, OnPenChanged));
        }

        private static void OnPenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var adorner = d as GeometryAdorner;
            if (adorner != null)
            {
                adorner.OnPenChanged();
            }
        }

        void OnPenChanged()
        {
        }

        public GeometryAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            IsHitTestVisible = false;
            ClipToBounds = true;
            OnPenChanged();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Any() enumerates the sequence on each render; a null or empty Geometries skips the
            // opacity block. Because the property uses AffectsRender, only assigning a new
            // sequence triggers a redraw, not changing the items of the current one.
            if (Geometries != null && Geometries.Any())
            {
                drawingContext.PushOpacity(0.4);
                drawingContext.Pop();
            }
        }
    }
}
