/*
 * A freezable pair of a color and an opacity, both dependency properties, so it can be declared as
 * a XAML resource and bound to. Color defaults to transparent, and Opacity defaults to 1 and is
 * checked against the range 0 to 1.
 */
using System.Windows;
using System.Windows.Media;

namespace Controls
{
    public class ColorEx : Freezable
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(ColorEx), new PropertyMetadata(Colors.Transparent));
        public Color Color
        {
            get
            {
                return (Color)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }

        private static bool OnValidateCallback(object value)
        {
            // The property is registered as double, so the cast holds. A value such as 1.5 or NaN
            // fails the range test, and SetValue then throws an ArgumentException.
            double val = (double)value;

            if (val >= 0 && val <= 1)
            {
                return true;
            }

            return false;
        }

        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(ColorEx), new PropertyMetadata(1.0), OnValidateCallback);
        public double Opacity
        {
            get
            {
                return (double)GetValue(OpacityProperty);
            }
            set
            {
                SetValue(OpacityProperty, value);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            // Freezable needs this factory to clone and freeze; it returns a bare instance that
            // the Freezable copy logic fills in.
            return new ColorEx();
        }
    }
}
