/*
 * Converts text typed for an Int32 property into an int, clamped to the bounds in that property's
 * MinimumValueAttribute and MaximumValueAttribute. Non-string input and unparsable text go to the
 * base Int32Converter.
 */
namespace ControlSettings.TypeConverters {
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows;
	using ControlSettings.Attributes;

	/// <summary>
	/// Тип для конвертирования несоответствующих значений для Int32 параметров и которые необходимо проверять на минимум и максимум.
	/// </summary>
	class MinMaxInt32TypeConverter : Int32Converter {
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (value.GetType() != typeof(string))
				return base.ConvertFrom(context, culture, value);

			var minAttribute = context.PropertyDescriptor.Attributes[typeof(MinimumValueAttribute)] as MinimumValueAttribute;
			var maxAttribute = context.PropertyDescriptor.Attributes[typeof(MaximumValueAttribute)] as MaximumValueAttribute;

			// Text with a fraction such as "3.5" fails this integer parse and falls through to the
			// base converter.
			if (!int.TryParse((string)value, NumberStyles.Any, culture, out int val))
				return base.ConvertFrom(context, culture, value);

			// The cast drops any fractional part of a bound. With no attribute, the bound defaults
			// to the full int range.
			var min = minAttribute != null ? (int)minAttribute.Value : int.MinValue;
			var max = maxAttribute != null ? (int)maxAttribute.Value : int.MaxValue;
			// For example, with bounds 1 and 100, "250" gives 100 and "0" gives 1.
			if (minAttribute != null && val < min)
				val = min;

			if (maxAttribute != null && val > max)
				val = max;

			return val;
		}
	}
}
