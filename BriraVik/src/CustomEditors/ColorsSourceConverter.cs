/*
 * Converts a sequence of reflected properties into name/brush pairs for a picker's item list, with
 * a transparent "Default" entry placed first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using BriraVik.NewDesign.Buttons.Utils;

namespace BriraVik.CustomEditors
{
    public class ColorsSourceConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            var attribute_types = value as IEnumerable<System.Reflection.PropertyInfo>;
            if (attribute_types == null)
                return null;

            // Each property is read as static (GetValue(null)) and unboxed as Color, so every
            // property must be a static Color, or the cast throws. For example, properties Red and
            // Blue produce [Default→Transparent, Red→brush, Blue→brush].
            var items_source = attribute_types.Select(c => new KeyValuePair<string,Brush>(c.Name, BrushFactory.Instance.Get( (Color)c.GetValue(null)))).ToList();
            items_source.Insert(0, new KeyValuePair<string, Brush>("Default", Brushes.Transparent));
            return items_source;
        }

        /// <summary>
        /// The conversion is one-way, and any value converted back comes out as null.
        /// </summary>
        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
