/*
 * Controls test corruption of the audio UDP stream through the shared audio chain's corruptor, and
 * switches the mixer output between a sine tone and silence. The period and corruption type
 * settings write straight through to the corruptor.
 */
using System.Linq;
using System.Windows;
using TORBEVIA.Core;
using TORBEVIA.Media;
using UDPHelper;
using Intercom.TestWizard.Model;

namespace Intercom.TestWizard.ViewModels
{
	public class DropPacketsViewModel : D3ViewModelBase
	{
		private readonly AudioChain _audioChain;

		private int _secondsCount = 5;
		private bool _isStarted;

		public int SecondsCount
		{
			get { return _secondsCount; }
			set
			{
				// Values below 1 are ignored. An accepted value sets the period to value × 50, so
				// 5 gives 250.
				if (value < 1) return;
				if (SetProperty(ref _secondsCount, value))
					_audioChain.UdpCorruptor.RegularCorruptionPeriod = value * 50;
			}
		}

		public bool IsStarted
		{
			get { return _isStarted; }
			set { IsStartedChanged(value); }
		}

		public CorruptionType CorruptionType
		{
			get
			{
				return _audioChain.UdpCorruptor.RegularCorruptionType;
			}
			set
			{
				// The corruptor's RegularCorruptionType is passed by ref, so SetProperty writes
				// the value directly into the corruptor.
				SetProperty(ref _audioChain.UdpCorruptor.RegularCorruptionType, value);
			}
		}

		public DropPacketsViewModel(IDebugLog debugLog, SettingsManager settingsManager, IMediaSystem mediaSystem, AudioChain audio_chain)
			: base(debugLog, settingsManager, mediaSystem, "DevicesViewModel")
		{
			_audioChain = audio_chain;
			// The initial period is set from the default as 5 × 20 = 100, before any SecondsCount
			// change.
			_audioChain.UdpCorruptor.RegularCorruptionPeriod = _secondsCount * 20;
		}

		private void IsStartedChanged(bool valNew)
		{
			var chain = _audioChain;
			// Without both sinks and sources the routing stays as it is, a message asks the user
			// to pick a device first, and IsStarted keeps its old value.
			if (chain.Multimixer.Sinks.Any() && chain.Multimixer.Sources.Any())
			{
				var connects = new[] { new MediaMixerConnect(chain.SinkSilence, chain.MixerOut) };
				// Сигнал на выход :-) Пищит!
				if (valNew) connects = new[] { new MediaMixerConnect(chain.SinkSinus, chain.MixerOut, -6) };
				_audioChain.Multimixer.SetConnects(connects);
				_isStarted = valNew;
				RaisePropertyChanged("IsStarted");
			}
			else MessageBox.Show("Сначала нужно выбрать устройство из списка", "StartSinus", MessageBoxButton.OK,
						MessageBoxImage.Asterisk);
		}
	}
}
