/*
 * Exposes progress as a read-only angle, WedgeAngle, that a control template can draw as a pie
 * wedge. The angle is recomputed whenever Value, Minimum or Maximum changes, so it follows the
 * current range.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
 
using Infrastructure;

namespace Controls
{
    public class CircularProgressBar : RangeBase
    {
        /// <summary>
        /// Registered read-only, so only this class and its subclasses can set the angle through
        /// the key; bindings and styles can only read it.
        /// </summary>
        public static readonly DependencyPropertyKey WedgeAnglePropertyKey = DependencyProperty.RegisterReadOnly("WedgeAngle", typeof (double), typeof (CircularProgressBar), new FrameworkPropertyMetadata((0.0d)));
        public static readonly DependencyProperty WedgeAngleProperty = WedgeAnglePropertyKey.DependencyProperty;
        static CircularProgressBar() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CircularProgressBar), new FrameworkPropertyMetadata(typeof(CircularProgressBar)));
        }

        public CircularProgressBar()
        {
            ValueChanged += CircularProgressBar_ValueChanged;    
        }       

        void CircularProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Maps Value's share of the range onto a full circle: Minimum 0, Maximum 200 and Value
            // 50 give 360 * 50 / 200 = 90 degrees.
            WedgeAngle = 360.0d * (Value - Minimum) / (Maximum - Minimum);
        }

        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            base.OnMinimumChanged(oldMinimum, newMinimum);
            // The handler ignores its event arguments, so null is passed just to rerun the angle
            // calculation after the range changes.
            CircularProgressBar_ValueChanged(this, null);
        }

        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            base.OnMaximumChanged(oldMaximum, newMaximum);
            CircularProgressBar_ValueChanged(this, null);
        }

        public double WedgeAngle
        {
            get { return (double)GetValue(WedgeAngleProperty); }
            protected set { SetValue(WedgeAnglePropertyKey, value); }
        }	
    }
}
