/*
 * One-way binding converter that turns any bound value into a decimal; ConvertBack is not
 * supported.
 */
using System;
using System.Windows.Data;

namespace TORBEVIA.Components.SettingsEditorControl.Converters
{
	public class DecimalConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Null yields 0, and a string that is not a number throws FormatException.
			decimal d = System.Convert.ToDecimal(value);
			return d;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
