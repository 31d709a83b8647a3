/*
 * Maps a bound value to WPF Visibility: only a boxed true gives Visible, while false, null or any
 * non-bool collapses the element, and converting back throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace TORBEVIA.Components.SettingsEditorControl.Converters
{
	public class BoolToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed; 
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
