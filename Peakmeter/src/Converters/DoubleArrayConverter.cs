using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Peakmeter.Converters
{
    /// <summary>
    /// Конвертер массива меток шкалы: double[] и строка вида "0, -6, -12". Числа пишутся и
    /// читаются в инвариантной культуре, так что запятая остаётся разделителем списка.
    /// </summary>
    public class DoubleArrayConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);

            return text.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                       .Select(s => double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture))
                       .ToArray();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var labels = value as double[];
            if (destinationType == typeof(string) && labels != null)
                return string.Join(", ", labels.Select(d => d.ToString(CultureInfo.InvariantCulture)));

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
