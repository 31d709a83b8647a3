using System;
using System.ComponentModel;

namespace Solrovan.Helpers
{
    public static class EnumDescription
    {
        /// <summary>
        /// The text of the value's Description attribute (a LocalizedDescription reads it from its
        /// resources); the value's name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();
            var attrs = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            var text = attrs.Length > 0 ? ((DescriptionAttribute)attrs[0]).Description : null;
            return string.IsNullOrEmpty(text) ? value.ToString() : text;
        }
    }
}
