/*
 * A type converter that only customizes conversion to string, turning a list of strings into one
 * comma-separated line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace D3API.Common.GridEditors
{
    public class CsvConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            List<string> list = value as List<string>;

            if (destinationType == typeof(string))
            {
                // Any value that is not a List<string>, including null, yields an empty string;
                // ["Mon", "Tue"] yields "Mon, Tue".
                if (list == null)
                {
                    return "";
                }
                else
                {
                    return string.Join(", ", list.ToArray());
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
