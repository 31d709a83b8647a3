/*
 * Shows the inline header only when the header view setting is Inline. Null or any other setting
 * collapses it, and a collapsed element takes no layout space.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Effects;

using NJM.Model;
using BriraVik.AnimationWork;

namespace BriraVik.Converters
{
    public class InlineHeaderVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, System.Globalization.CultureInfo culture)
        {
            var state = ((JinglesHeaderView?)value);
            return state == JinglesHeaderView.Inline ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type target_type, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
