/*
 * A Button that exposes image settings as dependency properties for its default template to bind
 * to. The static constructor keys the default style to this type, so WPF looks up a style written
 * for ImageButton rather than reusing Button's.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Controls
{
	public class ImageButton : Button
	{
		public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageButton));
		/// <summary>
		/// No metadata is given, so both opacity properties read back as 0.0, the default for
		/// double, until something sets them.
		/// </summary>
		public static readonly DependencyProperty ImageForegroundOpacityProperty = DependencyProperty.Register("ImageForegroundOpacity", typeof(double), typeof(ImageButton));
		public static readonly DependencyProperty ImageBackgroundOpacityProperty = DependencyProperty.Register("ImageBackgroundOpacity", typeof(double), typeof(ImageButton));
		public static readonly DependencyProperty ImageBackgroundBrushProperty = DependencyProperty.Register("ImageBackgroundBrush", typeof(Brush), typeof(ImageButton));
		/// <summary>
		/// The default must be written as 24.0 and not 24, because WPF rejects a default value
		/// whose type differs from the registered double type.
		/// </summary>
		public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(ImageButton), new PropertyMetadata(24.0));
		public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageButton), new PropertyMetadata(24.0));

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

		static ImageButton()
		{
			// Without this override the control would render with the plain Button style and
			// ignore the image properties.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
		}
	}
}
