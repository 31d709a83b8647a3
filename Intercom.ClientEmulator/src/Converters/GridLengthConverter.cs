/*
 * Converts between a double and a pixel GridLength in both directions, falling back to 120 when
 * the input has the wrong type.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Intercom.ClientEmulator.Converters
{
    public class GridLengthConverter : IValueConverter
    {
        #region Methods

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                return new GridLength((double)value);
            }

            // Any input that is not a double, including null, gives a 120-pixel length.
            return new GridLength(120);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value is GridLength)
            {
               // Only the numeric part is returned, so a star length of 2* comes back as 2.
               return ((GridLength)value).Value;
            }

            return 120;
        }
        #endregion
    }
}
