/*
 * Attached properties that write a colour chosen in an editor back into the setting held by the
 * element's DataContext. When either attached value changes, its callback reads the DataContext as
 * an IEditorPropertyContainer. It writes the new colour in the form the current Property value
 * already has: a Color stays a Color, and a uint goes through UintToColorConverter.FromColor. If
 * the DataContext is not a container, or the new value is null, nothing is written.
 */
using System.Windows;
using System.Windows.Media;
using Contracts.Settings;
using Controls.Converters;

namespace BriraVik.CustomEditors
{
    public static class ColorEditorAttachedProperties
    {
        /// <summary>
        /// Свойство для выставления выбранной в редакторе фонтов кисти
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.RegisterAttached("SelectedBrush", typeof(Brush), typeof(ColorEditorAttachedProperties),
                                                  new PropertyMetadata(null, PropertyChangedCallback));

        /// <summary>
        /// The runtime type of the existing Property value picks the conversion, and a Property
        /// that is null or of any other type is left alone. The new brush must be a
        /// SolidColorBrush, because any other Brush fails the cast and throws.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var formatter = ((FrameworkElement)d).DataContext as IEditorPropertyContainer;
            if (formatter == null || e.NewValue == null)
                return;

            if (formatter.Property is Color)
            {
                formatter.Property = ((SolidColorBrush)e.NewValue).Color;
                return;
            }
            if (formatter.Property is uint)
            {
                formatter.Property = UintToColorConverter.FromColor(((SolidColorBrush)e.NewValue).Color);
            }
        }

        public static Brush GetSelectedBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(SelectedBrushProperty);
        }

        public static void SetSelectedBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(SelectedBrushProperty, value);
        }

        #region SelectedNjmColor

        /// <summary>
        /// A change callback does not fire for the default YellowGreen, so only colours that are
        /// set explicitly reach the container.
        /// </summary>
        public static readonly DependencyProperty SelectedNjmColorProperty =
            DependencyProperty.RegisterAttached("SelectedNjmColor", typeof(Color), typeof(ColorEditorAttachedProperties),
                                                  new PropertyMetadata(Colors.YellowGreen, SelectedNjmColorChangedCallback));

        /// <summary>
        /// Only a uint-typed Property is updated here; a Color-typed Property keeps its value.
        /// </summary>
        private static void SelectedNjmColorChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var formatter = ((FrameworkElement)d).DataContext as IEditorPropertyContainer;
            if (formatter == null || e.NewValue == null)
                return;

            if (formatter.Property is uint)
            {
                formatter.Property = UintToColorConverter.FromColor((Color)e.NewValue);
            }
        }

        public static Color GetSelectedNjmColor(FrameworkElement element)
        {
            return (Color)element.GetValue(SelectedNjmColorProperty);
        }

        public static void SetSelectedNjmColor(FrameworkElement element, Brush value)
        {
            element.SetValue(SelectedBrushProperty, value);
        }

        #endregion
    }
}
