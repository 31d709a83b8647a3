/*
 * Converts enum values to and from strings for the component model, using the display-name
 * attribute on each member where one exists and the member name otherwise.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using NetHelpers;

namespace Peakmeter.Converters
{
    /// <summary>
    /// Конвертерер перечислений с отображаемыми именами
    /// </summary>
    public class EnumTypeConverter : EnumConverter
    {
        private Type _enumType;
        public EnumTypeConverter(Type type)
            : base(type)
        {
            _enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
                                         Type destType)
        {
            // destType is not checked, and a value that is not a defined member makes Enum.GetName
            // return null, so the GetField lookup throws.
            var enField = _enumType.GetField(Enum.GetName(_enumType, value));
            var da = (EnumDisplayNameAttribute)Attribute.GetCustomAttribute(enField, typeof(EnumDisplayNameAttribute));
            return da != null ? da.DisplayName : value.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Display names are compared exactly and take precedence over member names; the first
            // matching member wins.
            foreach (var field in _enumType.GetFields())
            {
               var da = (EnumDisplayNameAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDisplayNameAttribute));
                if (da != null)
                {
                    if ((string)value == da.DisplayName)
                    {
                        return Enum.Parse(_enumType, field.Name);
                    }
                }
            }

            // Fallback parses the string as a member name; Enum.Parse throws when nothing matches.
            return Enum.Parse(_enumType, (string)value);
        }
    }

}
