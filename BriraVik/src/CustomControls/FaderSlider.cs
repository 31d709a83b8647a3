/*
 * A slider that snaps to its minimum, centre or maximum when the mouse is released inside one of
 * three ranges. It also keeps an attached ValuePart value on itself saying whether Value is at an
 * end, in the centre range, or to the left or right of that range. The constructor wires
 * ValueChanged and Loaded to UpdateValuePart, and PreviewMouseUp to StickToValue. A snap assigns
 * Value, which raises ValueChanged, so the part is recomputed straight after each snap. Each range
 * is a Point with the low bound in X and the high bound in Y, in the same units as Value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BriraVik.CustomControls
{
    public class FaderSlider : Slider
    {
        /// <summary>
        /// Of the dependency properties registered here, only the three range points are read by
        /// this class's code; the brush and opacity properties only store values.
        /// </summary>
        public static readonly DependencyProperty BackgroundButtonsProperty =
            DependencyProperty.Register(nameof(BackgroundButtons), typeof(SolidColorBrush), typeof(FaderSlider),
                new PropertyMetadata(Brushes.Orange));

        public static readonly DependencyProperty OpacityButtonsProperty =
            DependencyProperty.Register(nameof(OpacityButtons), typeof(double), typeof(FaderSlider),
                new PropertyMetadata(1.0));

        public static readonly DependencyProperty BackgroundThumbProperty =
            DependencyProperty.Register(nameof(BackgroundThumb), typeof(SolidColorBrush), typeof(FaderSlider),
                new PropertyMetadata(Brushes.HotPink));

        public static readonly DependencyProperty OpacityThumbProperty =
                DependencyProperty.Register(nameof(OpacityThumb), typeof(double), typeof(FaderSlider),
                    new PropertyMetadata(0.1));

        public static readonly DependencyProperty OpacityBackgroundProperty =
                DependencyProperty.Register(nameof(OpacityBackground), typeof(double), typeof(FaderSlider),
                    new PropertyMetadata(1.0));

        /// <summary>
        /// Default 0 to 0.15; StickToValue snaps any released value inside it to Minimum.
        /// </summary>
        public static readonly DependencyProperty LeftDiapasonProperty =
                DependencyProperty.Register(nameof(LeftDiapason), typeof(Point), typeof(FaderSlider),
                    new PropertyMetadata(new Point(0, 0.15)));

        public static readonly DependencyProperty RightDiapasonProperty =
                DependencyProperty.Register(nameof(RightDiapason), typeof(Point), typeof(FaderSlider),
                    new PropertyMetadata(new Point(0.85, 1)));

        /// <summary>
        /// Default 0.5 to 0.5, so with the defaults only exactly 0.5 counts as the centre range.
        /// </summary>
        public static readonly DependencyProperty CenterDiapasonProperty =
                DependencyProperty.Register(nameof(CenterDiapason), typeof(Point), typeof(FaderSlider),
                new PropertyMetadata(new Point(0.5, 0.5)));

        public SolidColorBrush BackgroundButtons
        {
            get { return (SolidColorBrush)GetValue(BackgroundButtonsProperty); }
            set { SetValue(BackgroundButtonsProperty, value); }
        }

        public double OpacityButtons
        {
            get { return (double)GetValue(OpacityButtonsProperty); }
            set { SetValue(OpacityButtonsProperty, value); }
        }

        public SolidColorBrush BackgroundThumb
        {
            get { return (SolidColorBrush)GetValue(BackgroundThumbProperty); }
            set { SetValue(BackgroundThumbProperty, value); }
        }

        public double OpacityThumb
        {
            get { return (double)GetValue(OpacityThumbProperty); }
            set { SetValue(OpacityThumbProperty, value); }
        }

        public double OpacityBackground
        {
            get { return (double)GetValue(OpacityBackgroundProperty); }
            set { SetValue(OpacityBackgroundProperty, value); }
        }

        public Point LeftDiapason
        {
            get { return (Point)GetValue(LeftDiapasonProperty); }
            set { SetValue(LeftDiapasonProperty, value); }
        }

        public Point RightDiapason
        {
            get { return (Point)GetValue(RightDiapasonProperty); }
            set { SetValue(RightDiapasonProperty, value); }
        }

        public Point CenterDiapason
        {
            get { return (Point)GetValue(CenterDiapasonProperty); }
            set { SetValue(CenterDiapasonProperty, value); }
        }

        public FaderSlider()
        {
            ValueChanged += OnValueChanged;
            // This is a tunnelling event, so it fires on release of any mouse button over the
            // slider, before the slider's parts handle it.
            PreviewMouseUp += OnMouseUp;
            // Recomputes the part on load, after XAML and styles have set the range properties
            // that UpdateValuePart reads, which may happen after Value was set.
            Loaded += (sender, args) =>
            {
                UpdateValuePart(Value);
            };
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            StickToValue(Value);
        }

        private void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateValuePart(e.NewValue);
        }

        /// <summary>
        /// Worked with Minimum 0, Maximum 1 and the default ranges: p 0.1 lies in 0 to 0.15, so
        /// Value becomes 0; p 0.9 becomes 1; p 0.3 matches no range and stays. The checks run left,
        /// then centre, then right, so where ranges overlap the earlier one wins.
        /// </summary>
        private void StickToValue(double p)
        {
            // Values already at an end, or equal to (Maximum - Minimum) / 2, are left unchanged.
            if (p == Minimum || p == Maximum || p == (Maximum - Minimum) / 2)
                return;

            if (p >= LeftDiapason.X && p <= LeftDiapason.Y)
            {
                Value = Minimum;
                return;
            }

            if (p >= CenterDiapason.X && p <= CenterDiapason.Y)
            {
                Value = (Maximum + Minimum) / 2;
                return;
            }

            if (p >= RightDiapason.X && p <= RightDiapason.Y)
            {
                Value = Maximum;
                return;
            }
        }

        /// <summary>
        /// The checks run in order: the exact ends first, then the centre range, then either side
        /// of it, so a Maximum that falls inside the centre range still reports Maximum. With the
        /// defaults, 0.7 is above CenterDiapason.Y (0.5), which gives RightHalf.
        /// </summary>
        private void UpdateValuePart(double val)
        {
            if (val == Maximum)
            {
                // Sets the attached property on this slider itself, where it can be read through
                // SliderAttachedProperties.GetValuePart.
                SetValue(SliderAttachedProperties.ValuePartProperty, ValuePart.Maximum);
                return;
            }

            if (val == Minimum)
            {
                SetValue(SliderAttachedProperties.ValuePartProperty, ValuePart.Minimum);
                return;
            }

            if (val >= CenterDiapason.X && val <= CenterDiapason.Y)
            {
                SetValue(SliderAttachedProperties.ValuePartProperty, ValuePart.Center);
                return;
            }

            if(val > CenterDiapason.Y)
            {
                SetValue(SliderAttachedProperties.ValuePartProperty, ValuePart.RightHalf);
                return;
            }

            if (val < CenterDiapason.X)
            {
                SetValue(SliderAttachedProperties.ValuePartProperty, ValuePart.LeftHalf);
                return;
            }
        }
    } 
}
