/*
 * A ToggleButton counterpart of ImageButton with the same set of image dependency properties. Its
 * checked state is also available to the template. The static constructor keys its default style
 * to this type.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Controls
{
    public class ImageToggleButton : ToggleButton
    {
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageToggleButton));
        /// <summary>
        /// Registered without metadata, so the opacity reads as 0.0 until it is set in XAML or the
        /// style.
        /// </summary>
        public static readonly DependencyProperty ImageForegroundOpacityProperty = DependencyProperty.Register("ImageForegroundOpacity", typeof(double), typeof(ImageToggleButton));
        public static readonly DependencyProperty ImageBackgroundOpacityProperty = DependencyProperty.Register("ImageBackgroundOpacity", typeof(double), typeof(ImageToggleButton));
        public static readonly DependencyProperty ImageBackgroundBrushProperty = DependencyProperty.Register("ImageBackgroundBrush", typeof(Brush), typeof(ImageToggleButton));
        /// <summary>
        /// Unlike ImageButton, width and height have no 24.0 default here; both start at 0.0, so
        /// the style or caller must supply a size.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(ImageToggleButton));
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageToggleButton));

        /// <summary>
        /// XAML and bindings call GetValue and SetValue directly and bypass these wrappers, so any
        /// logic added to a setter would not run in those cases.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public double ImageForegroundOpacity
        {
            get { return (double)GetValue(ImageForegroundOpacityProperty); }
            set { SetValue(ImageForegroundOpacityProperty, value); }
        }

        public double ImageBackgroundOpacity
        {
            get { return (double)GetValue(ImageBackgroundOpacityProperty); }
            set { SetValue(ImageBackgroundOpacityProperty, value); }
        }

        public Brush ImageBackgroundBrush
        {
            get { return (Brush)GetValue(ImageBackgroundBrushProperty); }
            set { SetValue(ImageBackgroundBrushProperty, value); }
        }

        public double ImageWidth
        {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        static ImageToggleButton()
        {
            // Points the default style lookup at this type instead of the ToggleButton style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageToggleButton), new FrameworkPropertyMetadata(typeof(ImageToggleButton)));
        }
    }
}
