/*
 * Converts text typed for a double property into a number, clamped to the bounds in that
 * property's MinimumValueAttribute and MaximumValueAttribute. Non-string input and unparsable text
 * go to the base DoubleConverter unchanged.
 */
namespace ControlSettings.TypeConverters {
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows;
	using ControlSettings.Attributes;

	/// <summary>
	/// Тип для конвертирования несоответствующих значений для double параметров и которые необходимо проверять на минимум и максимум.
	/// </summary>
	class MinMaxDoubleTypeConverter : DoubleConverter {
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (value.GetType() != typeof(string))
				return base.ConvertFrom(context, culture, value);

			var minAttribute = context.PropertyDescriptor.Attributes[typeof(MinimumValueAttribute)] as MinimumValueAttribute;
			var maxAttribute = context.PropertyDescriptor.Attributes[typeof(MaximumValueAttribute)] as MaximumValueAttribute;

			// Text that fails this lenient culture-aware parse goes to the base converter, which
			// then applies its own parsing and errors.
			if (!double.TryParse((string)value, NumberStyles.Any, culture, out double val))
				return base.ConvertFrom(context, culture, value);

			// For example, with bounds 0 and 10, "12.5" gives 10 and "-3" gives 0. A missing
			// attribute leaves that side open.
			if (minAttribute != null && val < minAttribute.Value)
				val = minAttribute.Value;

			if (maxAttribute != null && val > maxAttribute.Value)
				val = maxAttribute.Value;

			return val;
		}
	}
}
