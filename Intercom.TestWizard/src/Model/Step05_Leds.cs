/*
 * Cycles three LEDs of an emulated box through a fixed list of colour values once per second,
 * mirroring each change into the box and sending it to the device server. ResetStep routes silence
 * to the audio output, sets all three LEDs to 0 and restarts the timer. Dispose stops the timer
 * and detaches its handler. The Elapsed handler is attached only for TR812 and TR808 units.
 */
using System;
using System.Linq;
using System.Timers;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Intercom.Common.Data;
using Intercom.ClientEmulator.Model;
using Intercom.ControlProtocol;
using Intercom.TestWizard.ViewModels;

namespace Intercom.TestWizard.Model
{
	/// <summary>
	/// Тест свечения диодов
	/// </summary>
	public class Step05_Leds : StepBase, ICurrentStep, IDisposable
	{
		public Box812 CurrentBox { get; private set; }

		public Step05_Leds(string title, IDebugLog log, IntercomDevice device, IMediaSystem media_system, IStepsContainer container, string step_info = null) : base(title, log, step_info, device, media_system, container)
		{
			IntercomDeviceType deviceType;
			if (!Enum.TryParse(device.UnitType, out deviceType))
				throw new Exception("Can not parse UnitType");

			if (deviceType == IntercomDeviceType.TR812)
			{
				CurrentBox = new Box812(null, log, media_system);
				// The timer field initializer has already run before this constructor body, so
				// subscribing here is valid.
				_timer.Elapsed += TimerOnElapsed;
				return;
			}
			if (deviceType == IntercomDeviceType.TR808)
			{
				CurrentBox = new Box808(null, log, media_system);
				_timer.Elapsed += TimerOnElapsed;
			}
		}

		readonly Timer _timer = new Timer(1000);

		static readonly string[] _leds = new[] { "led_1", "led_2", "led_3" };
		/// <summary>
		/// The values are 255, 65280, 16711680 and 65535, used in this order.
		/// </summary>
		static readonly int[] _colors = new[] { 255, 256 * 255, 256 * 256 * 255, 256 * 256 - 1 };
		int _ledIndex = 0;
		int _currentColorIndex = 0;

		void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
		{
			var ledMsg = new MsgLed(_leds[_ledIndex], _colors[_currentColorIndex]);
			CurrentBox.SetLed(ledMsg);
			Device.Server.Send(ledMsg);

			// The LED index advances on every tick and the colour index only after led_3, so each
			// value shows on led_1, led_2 and led_3 in turn. A full cycle takes 12 ticks, about 12
			// seconds.
			_ledIndex = (_ledIndex + 1) % _leds.Length;
			if (_ledIndex == 0)
			{
				_currentColorIndex = (_currentColorIndex + 1) % _colors.Length;
			}
		}

		void SendEmptyLeds()
		{
			if (CurrentBox == null) return;
			MsgLed msg;
			msg = new MsgLed("led_1", 0);
			CurrentBox.SetLed(msg);
			Device.Server.Send(msg);
			msg = new MsgLed("led_2", 0);
			CurrentBox.SetLed(msg);
			Device.Server.Send(msg);
			msg = new MsgLed("led_3", 0);
			CurrentBox.SetLed(msg);
			Device.Server.Send(msg);
		}

		public override bool CheckState(System.Text.StringBuilder sb = null)
		{
			return true;
		}

		public void ResetStep(params object[] prms)
		{
			var chain = ParentWizard.DevicesVm.AudioChain;
			if (chain.Multimixer.Sinks.Any() && chain.Multimixer.Sources.Any())
				ParentWizard.DevicesVm.AudioChain.Multimixer.SetConnects(new[] { new MediaMixerConnect(chain.SinkSilence, chain.MixerOut) });

			// The timer is stopped while the LEDs are zeroed. The indices are not reset, so the
			// colour cycle resumes where it left off.
			_timer.Stop();
			SendEmptyLeds();
			_timer.Start();
		}


		public override void Dispose()
		{
			_timer.Stop();
			_timer.Elapsed -= TimerOnElapsed;
		}
	}
}
