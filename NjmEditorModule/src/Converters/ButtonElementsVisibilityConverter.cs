/*
 * Shows button-only UI for a bound value when it is an IButton whose PlayingItems is non-null.
 * Null, a non-button or a null PlayingItems gives Collapsed. The conversion is one-way, and
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using NJM.Model;

namespace NjmEditorModule.Converters
{
    public class ButtonElementsVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var button = value as IButton;
            if (button != null && button.PlayingItems != null)
            {
                return Visibility.Visible; //не суть что за тип - применяется только для кнопок
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
