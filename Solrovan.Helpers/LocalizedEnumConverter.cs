using System;
using System.Globalization;
using System.Windows.Data;

namespace Solrovan.Helpers
{
    /// <summary>
    /// Shows an enum value by its localized description (EnumDescription.GetDescription), any other
    /// value by its text.
    /// </summary>
    public class LocalizedEnumConverter : IValueConverter
    {
        public static readonly LocalizedEnumConverter Instance = new LocalizedEnumConverter();

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            var enum_value = value as Enum;
            if (enum_value != null)
                return enum_value.GetDescription();
            return value == null ? null : value.ToString();
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
