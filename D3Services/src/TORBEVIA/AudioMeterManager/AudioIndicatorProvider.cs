/*
 * Turns raw audio meter readings into per-channel decibel indicator values. The provider is
 * subscribed to the meter only while IndicatorValueEvent has at least one handler. Each reading is
 * converted channel by channel through a shared LinearInterpolation and raised as an
 * AudioIndicatorValue.
 */
using System;

using TORBEVIA.Helpers;

namespace TORBEVIA.AudioMeterManager
{
	using Media;

    internal class AudioIndicatorProvider : IAudioIndicatorProvider
    {
		#region Data

		private readonly IAudioMeterProvider _meterProvider;
		private readonly LinearInterpolation _todBfsTransform;

		#endregion

		#region Events

		private event EventHandler<AudioIndicatorEventArgs> _indicatorValueEvent;

		/// <summary>
		/// Sample values for each channel in dB
		/// </summary>
		public event EventHandler<AudioIndicatorEventArgs> IndicatorValueEvent
		{
			add
			{
				// The first handler hooks the meter and the last removal unhooks it, so the meter
				// is not listened to when nobody consumes the values.
				if (_indicatorValueEvent == null)
				{
					_meterProvider.MeterValueEvent += MeterValueHandler;
				}
				_indicatorValueEvent += value;
			}
			remove
			{
				_indicatorValueEvent -= value;
				if (_indicatorValueEvent == null)
				{
					_meterProvider.MeterValueEvent -= MeterValueHandler;
				}
			}
		}
		#endregion

		#region Construction

		public AudioIndicatorProvider(IAudioMeterProvider meterProvider)
		{
			if ((_meterProvider = meterProvider) == null)
			{
				throw new ArgumentNullException();
			}
			_todBfsTransform = LinearInterpolation.Current;
		}
		#endregion

		#region Private
		private void MeterValueHandler(object sender, AudioMeterEventArgs ea)
        {
			if (ea == null)
			{
				throw new ArgumentNullException();
			}
			var channels = ea.MeterValue.Channels;
			if (channels == null)
			{
				throw new ArgumentNullException();
			}

			var cnt = channels.Length;

			var values = new float[cnt];
			for (var i = 0; i < cnt; i++)
			{
				// Each channel sample is mapped to its dB value through the interpolation's GetY;
				// the output array has the same length and order as the input channels.
				values[i] = _todBfsTransform.GetY(channels[i]);
			}

			var value = new AudioIndicatorValue(values);

			if (_indicatorValueEvent != null)
			{
				_indicatorValueEvent(this, new AudioIndicatorEventArgs(value));
			}
			else
			{
				// Reached only if a meter value arrives while no handler is attached.
				TORBEVIA.Diagnostics.Debug.Assert(false);
			}
        }
        #endregion
    }
}
