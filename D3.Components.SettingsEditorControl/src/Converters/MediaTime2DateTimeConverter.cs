/*
 * Links a MediaTime property to a DateTime editor. Convert maps the media time's Ticks to a
 * DateTime and stores its sampling period in _mFractional. ConvertBack rebuilds a MediaTime from
 * the DateTime ticks in 100 ns units and passes it to ChangeSampleDuration with that stored
 * period, so it depends on an earlier Convert on the same instance.
 */
using System;
using System.Windows.Data;
using TORBEVIA.Media;

namespace TORBEVIA.Components.SettingsEditorControl.Converters
{
	[ValueConversion(typeof(MediaTime), typeof(DateTime?))]
	public class MediaTime2DateTimeConverter : IValueConverter
	{
		#region Internal

		private Fractional _mFractional = Fractional.One100nsUnitDur;

		#endregion

		#region Члены IValueConverter

		public object Convert(object value, Type targetType, object parameter,
								System.Globalization.CultureInfo culture)
		{

			var newValue = value as MediaTime?;

			if (!newValue.HasValue)
				return null;

			var val = newValue.Value;

			if (!val.IsDefined)
				return null;

			if (_mFractional != val.SamplingPeriod)
			{
				_mFractional = val.SamplingPeriod;
			}

			return new DateTime(val.Ticks);
		}


		public object ConvertBack(object value, Type targetType, object parameter,
								  System.Globalization.CultureInfo culture)
		{
			var newValue = value as DateTime?;

			// A null or non-DateTime value yields a one-second MediaTime at the last seen period.
			if (!(value as DateTime?).HasValue)
				return MediaTime.CreateFromSeconds(1, _mFractional);

			var val = new MediaTime(newValue.Value.Ticks, Fractional.One100nsUnitDur);
			if (_mFractional != Fractional.One100nsUnitDur)
			{
				val.ChangeSampleDuration(_mFractional);
			}
			return val;
		}

		#endregion
	}
}
