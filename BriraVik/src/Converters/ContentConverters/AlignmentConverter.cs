/*
 * Parses the text form of the bound value into a horizontal or vertical alignment, with the axis
 * chosen by the converter parameter.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BriraVik.Converters.ContentConverters {
    public class AlignmentConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            var param = parameter as string;
            // UnsetValue, rather than null, makes the binding use the target property's fallback
            // or default value. It is also returned for an unknown parameter or for text that
            // fails to parse.
            if(string.IsNullOrEmpty(param))
                return DependencyProperty.UnsetValue;

            if(value == null)
                return DependencyProperty.UnsetValue;

            if(param =="HorizontalAlignment") {
                HorizontalAlignment result;
                // Enum.TryParse also accepts numeric text, so "1" parses as Center.
                if(Enum.TryParse(value.ToString(), out result))
                    return result;
            }
            else if(param == "VerticalAlignment") {
                VerticalAlignment result;
                if(Enum.TryParse(value.ToString(), out result))
                    return result;
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
	}
}
