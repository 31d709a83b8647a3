/*
 * Control that only carries three dependency properties: a main brush, a second brush and a
 * stretch mode. Its look comes from whatever control template is applied to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace Controls
{
    public class VectorIcon : Control
    {
        /// <summary>
        /// Registered with RegisterAttached but read and written through the instance wrappers
        /// below. An unset brush defaults to Transparent.
        /// </summary>
        public static readonly DependencyProperty ColorMainProperty =
            DependencyProperty.RegisterAttached("ColorMain", typeof (Brush), typeof (VectorIcon), new PropertyMetadata(Brushes.Transparent));

        public Brush ColorMain
        {
            get { return (Brush) GetValue(ColorMainProperty); }
            set { SetValue(ColorMainProperty, value); }
        }

        public static readonly DependencyProperty Color1Property =
            DependencyProperty.RegisterAttached("Color1", typeof (Brush), typeof (VectorIcon), new PropertyMetadata(Brushes.Transparent));

        public Brush Color1
        {
            get { return (Brush) GetValue(Color1Property); }
            set { SetValue(Color1Property, value); }
        }

        /// <summary>
        /// Defaults to Fill. AffectsRender makes any change schedule a new render pass.
        /// </summary>
        public static readonly DependencyProperty IconStretchProperty =
            DependencyProperty.RegisterAttached("IconStretch", typeof (Stretch), typeof (VectorIcon), new FrameworkPropertyMetadata(Stretch.Fill, FrameworkPropertyMetadataOptions.AffectsRender));

        public Stretch IconStretch
        {
            get { return (Stretch) GetValue(IconStretchProperty); }
            set { SetValue(IconStretchProperty, value); }
        }
    }
}
