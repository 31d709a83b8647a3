/*
 * Turns a checked flag into a font weight or font style, chosen by the parameter "Bold" or
 * "Italic".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BriraVik.Converters
{
    internal class FontParamFromBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var param = parameter as string;
            var isCheckedValue = value as bool?;
            // Null is returned for a missing or unknown parameter and for a value that is not a
            // bool.
            if (!string.IsNullOrEmpty(param) && isCheckedValue != null)
            {
                switch (param)
                {
                    case "Bold":
                        return isCheckedValue.Value ? FontWeights.Bold : FontWeights.Normal;
                    case "Italic":
                        return isCheckedValue.Value ? FontStyles.Italic : FontStyles.Normal;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
