/*
 * One-way converter that negates a bool binding value; converting back throws.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace Intercom.ClientEmulator.Converters
{
    class InverseBoolConverter : IValueConverter
    {

        #region Methods

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The cast requires a bool, so a null or non-bool source value throws here.
            return !(bool)value;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
