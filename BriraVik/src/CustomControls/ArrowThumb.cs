/*
 * Defines a draggable thumb whose look is described by dependency properties: visibility of each
 * side, fill, stroke and visibility of a left and a right arrow, a separator with its own brush
 * and visibility, and a background opacity. The class only stores these values; they are
 * registered without change callbacks or coercion, and nothing here reads them, so they take
 * effect only where a style or template binds to them. Dragging comes entirely from the Thumb base
 * class.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BriraVik.CustomControls
{
    public class ArrowThumb : Thumb
    {
        /// <summary>
        /// Each property uses nameof so the registered name matches its CLR wrapper, and each
        /// wrapper only calls GetValue or SetValue. Keep the wrappers free of extra logic, because
        /// XAML and bindings set values through the dependency property and bypass the setter.
        /// </summary>
        public static readonly DependencyProperty LeftSideVisibilityProperty = DependencyProperty.Register(nameof(LeftSideVisibility), typeof(Visibility), typeof(ArrowThumb), new PropertyMetadata(Visibility.Visible));
        public Visibility LeftSideVisibility
        {
            get { return (Visibility)GetValue(LeftSideVisibilityProperty); }
            set { SetValue(LeftSideVisibilityProperty, value); }
        }

        /// <summary>
        /// Brushes.Black is a shared frozen brush, so the default cannot be changed per instance;
        /// assign a new brush to restyle.
        /// </summary>
        public static readonly DependencyProperty LeftArrowBackgroundProperty = DependencyProperty.Register(nameof(LeftArrowBackground), typeof(Brush), typeof(ArrowThumb), new PropertyMetadata(Brushes.Black));
        public Brush LeftArrowBackground
        {
            get { return (Brush)GetValue(LeftArrowBackgroundProperty); }
            set { SetValue(LeftArrowBackgroundProperty, value); }
        }

        public static readonly DependencyProperty LeftArrowStrokeProperty = DependencyProperty.Register(nameof(LeftArrowStroke), typeof(Brush), typeof(ArrowThumb), new PropertyMetadata(Brushes.Black));
        public Brush LeftArrowStroke
        {
            get { return (Brush)GetValue(LeftArrowStrokeProperty); }
            set { SetValue(LeftArrowStrokeProperty, value); }
        }

        /// <summary>
        /// LeftArrowVisibility is independent of LeftSideVisibility; both default to Visible and
        /// nothing here links them.
        /// </summary>
        public static readonly DependencyProperty LeftArrowVisibilityProperty = DependencyProperty.Register(nameof(LeftArrowVisibility), typeof(Visibility), typeof(ArrowThumb), new PropertyMetadata(Visibility.Visible));
        public Visibility LeftArrowVisibility
        {
            get { return (Visibility)GetValue(LeftArrowVisibilityProperty); }
            set { SetValue(LeftArrowVisibilityProperty, value); }
        }

        public static readonly DependencyProperty SeparatorVisibilityProperty = DependencyProperty.Register(nameof(SeparatorVisibility), typeof(Visibility), typeof(ArrowThumb), new PropertyMetadata(Visibility.Visible));
        public Visibility SeparatorVisibility
        {
            get { return (Visibility)GetValue(SeparatorVisibilityProperty); }
            set { SetValue(SeparatorVisibilityProperty, value); }
        }

        /// <summary>
        /// The separator defaults to red while the arrow brushes default to black.
        /// </summary>
        public static readonly DependencyProperty SeparatorBrushProperty = DependencyProperty.Register(nameof(SeparatorBrush), typeof(Brush), typeof(ArrowThumb), new PropertyMetadata(Brushes.Red));
        public Brush SeparatorBrush
        {
            get { return (Brush)GetValue(SeparatorBrushProperty); }
            set { SetValue(SeparatorBrushProperty, value); }
        }

        public static readonly DependencyProperty RightSideVisibilityProperty = DependencyProperty.Register(nameof(RightSideVisibility), typeof(Visibility), typeof(ArrowThumb), new PropertyMetadata(Visibility.Visible));
        public Visibility RightSideVisibility
        {
            get { return (Visibility)GetValue(RightSideVisibilityProperty); }
            set { SetValue(RightSideVisibilityProperty, value); }
        }

        public static readonly DependencyProperty RightArrowBackgroundProperty = DependencyProperty.Register(nameof(RightArrowBackground), typeof(Brush), typeof(ArrowThumb), new PropertyMetadata(Brushes.Black));
        public Brush RightArrowBackground
        {
            get { return (Brush)GetValue(RightArrowBackgroundProperty); }
            set { SetValue(RightArrowBackgroundProperty, value); }
        }

        public static readonly DependencyProperty RightArrowStrokeProperty = DependencyProperty.Register(nameof(RightArrowStroke), typeof(Brush), typeof(ArrowThumb), new PropertyMetadata(Brushes.Black));
        public Brush RightArrowStroke
        {
            get { return (Brush)GetValue(RightArrowStrokeProperty); }
            set { SetValue(RightArrowStrokeProperty, value); }
        }

        public static readonly DependencyProperty RightArrowVisibilityProperty = DependencyProperty.Register(nameof(RightArrowVisibility), typeof(Visibility), typeof(ArrowThumb), new PropertyMetadata(Visibility.Visible));
        public Visibility RightArrowVisibility
        {
            get { return (Visibility)GetValue(RightArrowVisibilityProperty); }
            set { SetValue(RightArrowVisibilityProperty, value); }
        }

        /// <summary>
        /// No coercion or validation, so values outside 0 to 1 are stored as given. The D suffix
        /// matters: a boxed int default would not match the registered double type and registration
        /// would throw.
        /// </summary>
        public static readonly DependencyProperty OpacityBackgroundProperty = DependencyProperty.Register(nameof(OpacityBackground), typeof(double), typeof(ArrowThumb), new PropertyMetadata(0.8D));
        public double OpacityBackground
        {
            get { return (double)GetValue(OpacityBackgroundProperty); }
            set { SetValue(OpacityBackgroundProperty, value); }
        }
    }
}
