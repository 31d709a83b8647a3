/*
 * Registers three attached properties that XAML can set on any DependencyObject: a string sort
 * direction and two object-valued slots for a header and alternative content. Each has the static
 * Get and Set pair that attached-property syntax needs. All three default to null, so an element
 * that never sets one reads back null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Controls
{
    public class CustomProperties : DependencyObject
    {
        /// <summary>
        /// The registered name must match the names of the Get and Set accessors, or XAML cannot
        /// resolve the attached property.
        /// </summary>
        public static readonly DependencyProperty SortDirectionProperty = DependencyProperty.RegisterAttached("SortDirection", typeof(string), typeof(CustomProperties), new PropertyMetadata(null));

        public static void SetSortDirection(DependencyObject element, string value)
        {
            element.SetValue(CustomProperties.SortDirectionProperty, value);
        }
        public static string GetSortDirection(DependencyObject element)
        {
            // The property system checks stored values against the registered string type, so this
            // cast cannot fail on a non-null value.
            return (string)element.GetValue(CustomProperties.SortDirectionProperty);
        }

        /// <summary>
        /// Typed as object, so any content or data object can be attached and later shown by a
        /// template.
        /// </summary>
        public static readonly DependencyProperty AlternativeContentProperty = DependencyProperty.RegisterAttached("AlternativeContent", typeof(object), typeof(CustomProperties), new PropertyMetadata(null));

        public static void SetAlternativeContent(DependencyObject element, object value)
        {
            element.SetValue(CustomProperties.AlternativeContentProperty, value);
        }
        public static object GetAlternativeContent(DependencyObject element)
        {
            return element.GetValue(CustomProperties.AlternativeContentProperty);
        }

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.RegisterAttached("Header", typeof(object), typeof(CustomProperties), new PropertyMetadata(null));

        public static void SetHeader(DependencyObject element, object value)
        {
            element.SetValue(CustomProperties.HeaderProperty, value);
        }
        public static object GetHeader(DependencyObject element)
        {
            return element.GetValue(CustomProperties.HeaderProperty);
        }
    }
}
