namespace Intercom.TestWizard.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;

	using UDPHelper;

	/// <summary> Конвертер режима искажения пакетов в состояние переключателя. </summary>
	internal class CorruptorModeToChecked : IValueConverter
	{
		public const string RadioDelay = "Delay";

		public const string RadioDrop = "Drop";

		public const string RadioDuplicate = "Duplicate";

		public const string RadioOff = "Off";

		/// <summary>
		/// The convert.
		/// </summary>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="targetType">
		/// The target type.
		/// </param>
		/// <param name="parameter">
		/// The parameter.
		/// </param>
		/// <param name="culture">
		/// The culture.
		/// </param>
		/// <returns> The System.Object. </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The parameter names the radio button and must be one of the Radio constants. Any
			// other text gives false, or Off in ConvertBack.
			var param = parameter as string;
			if (string.IsNullOrEmpty(param))
			{
				return false;
			}

			switch (param)
			{
				case RadioDelay:
					// The bound value must be a CorruptionType; any other type makes the cast
					// throw.
					return (CorruptionType)value == CorruptionType.Delay;
				case RadioDrop:
					return (CorruptionType)value == CorruptionType.Drop;
				case RadioDuplicate:
					return (CorruptionType)value == CorruptionType.Duplicate;
				case RadioOff:
					return (CorruptionType)value == CorruptionType.Off;
			}

			return false;
		}

		/// <summary>
		/// The convert back.
		/// </summary>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="targetType">
		/// The target type.
		/// </param>
		/// <param name="parameter">
		/// The parameter.
		/// </param>
		/// <param name="culture">
		/// The culture.
		/// </param>
		/// <returns>
		/// The System.Object.
		/// </returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			var param = parameter as string;
			if (string.IsNullOrEmpty(param)) {
				return false;
			}

			switch (param)
			{
				case RadioDelay:
					// An unchecked button maps to Off, so a false value is never turned into its
					// own mode.
					return (bool)value == false ? CorruptionType.Off : CorruptionType.Delay;
				case RadioDrop:
					return (bool)value == false ? CorruptionType.Off : CorruptionType.Drop;
				case RadioDuplicate:
					return (bool)value == false ? CorruptionType.Off : CorruptionType.Duplicate;
				case RadioOff:
					// The Off button always yields Off, whether it is checked or not.
					return CorruptionType.Off;
			}

			return CorruptionType.Off;
		}
	}
}
