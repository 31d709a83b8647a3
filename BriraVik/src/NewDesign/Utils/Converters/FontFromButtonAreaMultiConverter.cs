/*
 * Derives a WPF font size from three bound values, read in order as aspect, width and size, and
 * scaled by a fixed factor.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class FontFromButtonAreaMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Множитель для конвертации шрифта из настроек в Wpf-шрифт.
        /// </summary>
        const double WPF_FONT_SCALE = 0.7;

        #region Public Methods and Operators

        public object Convert(object[] values, Type target_type, object parameter, CultureInfo culture)
        {
            // Exactly three values are expected. If any binding is still unset, a fallback size of
            // 10.0 is returned.
            if ((values.Length != 3) ||
                (values[0] == DependencyProperty.UnsetValue) ||
                (values[1] == DependencyProperty.UnsetValue) ||
                (values[2] == DependencyProperty.UnsetValue))
            {
                return 10.0;
            }

            var aspect = System.Convert.ToDouble(values[0]);
            var width = System.Convert.ToDouble(values[1]);
            var size = System.Convert.ToDouble(values[2]);
            // A width near zero is treated as 1, so the division cannot blow up.
            if (Math.Abs(width) < 0.9)
            {
                width = 1.0;
            }

            // Example: aspect 100, width 50 and size 10 give 100 / 50 * 10 * 0.7 = 14.
            var font_size = aspect / width * size * WPF_FONT_SCALE;
            // Sizes below 1 give UnsetValue, so the binding falls back instead of applying an
            // unusable font size.
            return font_size < 1.0 ? DependencyProperty.UnsetValue : (object)font_size;
        }

        public object[] ConvertBack(object value, Type[] target_types, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
