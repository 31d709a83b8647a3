/*
 * Formats a span given in seconds for display on a button: Convert subtracts the second bound
 * float from the first and passes the result to ToStringForButton.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using System.Windows.Media.Effects;

using NJM.Model;

namespace BriraVik.Converters
{
    internal class PlayingProgressMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // A wrong value count or an unset first value returns TimeSpan.Zero itself rather than
            // its text.
            if (values.Length != 2 || values[0] == DependencyProperty.UnsetValue)
                return TimeSpan.Zero;

            TimeSpan res = TimeSpan.Zero;
            if (values[1] != DependencyProperty.UnsetValue)
            {
                // Both values must be boxed floats; these casts do not convert a boxed double or
                // int.
                res = TimeSpan.FromSeconds((float)values[0] - (float)values[1]);
            }
            else
            {
                res = TimeSpan.FromSeconds((float)values[0]);
            }
            return ToStringForButton(res);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Like ToStringForButton, but it shows spans under a minute as bare seconds, so 45 s gives
        /// "45".
        /// </summary>
        public static string ToStringNjm(TimeSpan valReturn)
        {
            if (valReturn == TimeSpan.Zero)
                return "00";

            // Hours is the 0-23 component, so days are not shown: 25 h prints "01:00:00".
            if (valReturn.Hours > 0)
                return valReturn.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);

            if (valReturn.Minutes > 0)
                return valReturn.ToString(@"mm\:ss", CultureInfo.InvariantCulture);
            if (valReturn.Minutes <= 0)
                return valReturn.ToString(@"ss", CultureInfo.InvariantCulture);

            return "00";
        }
        public static string ToStringForButton(TimeSpan valReturn)
        {
            if (valReturn == TimeSpan.Zero)
                return "00";

            if (valReturn.Hours > 0)
                return valReturn.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);

            if (valReturn.Minutes > 0)
                return valReturn.ToString(@"mm\:ss", CultureInfo.InvariantCulture);

            // A span under a minute still shows minutes: 45 s gives "00:45".
            return valReturn.ToString(@"mm\:ss", CultureInfo.InvariantCulture);
        }
    }
}
