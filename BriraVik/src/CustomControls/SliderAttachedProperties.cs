/*
 * Declares the ValuePart attached property that FaderSlider writes on itself, with static
 * accessors for reading and writing it on any FrameworkElement.
 */
using System.Windows;

namespace BriraVik.CustomControls
{
    public static class SliderAttachedProperties
    {
        /// <summary>
        /// Defaults to ValuePart.Minimum, so an element whose value was never set reports Minimum;
        /// the change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty ValuePartProperty =
                DependencyProperty.RegisterAttached("ValuePart",
                                                    typeof(ValuePart),
                                                    typeof(SliderAttachedProperties),
                                                    new UIPropertyMetadata(ValuePart.Minimum,
                                                                           PropertyChangedCallback));

        public static ValuePart GetValuePart(FrameworkElement element)
        {
            return (ValuePart)element.GetValue(ValuePartProperty);
        }

        public static void SetValuePart(FrameworkElement element, ValuePart value)
        {
            element.SetValue(ValuePartProperty, value);
        }

        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }
    }
}
