/*
 * Builds a full-white test image for every client panel of an emulated box that matches the
 * device's unit type, stores it in each panel and sends it to the device server. The constructor
 * picks the box once. ResetStep routes silence to the audio mixer output, pushes one screen
 * message per panel and then calls OnReset. GenerateMessage is the virtual hook that derived steps
 * override to send a different picture through the same path.
 */
using System;
using System.Drawing;
using System.Linq;
using Controls;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Intercom.Common;
using Intercom.Common.Data;
using Intercom.ClientEmulator.Model;
using Intercom.ControlProtocol;
using Infrastructure.Prism;
using Intercom.TestWizard.ViewModels;


namespace Intercom.TestWizard.Model
{
	/// <summary>
	/// Тест на обновление экрана
	/// </summary>
	public class Step02_ScreenWhite : StepBase, ICurrentStep, IDisposable
	{
		public Box CurrentBox { get; private set; }

		public Step02_ScreenWhite(string title, IDebugLog log, IntercomDevice device, IMediaSystem media_system, IStepsContainer container, string step_info = null) : base(title, log, step_info, device, media_system, container)
		{
			// UnitType must parse as an IntercomDeviceType name or construction throws. A parsed
			// type other than TR812, TR808 or TR801 leaves CurrentBox null, and ResetStep then
			// sends no screens.
			IntercomDeviceType deviceType;
			if (!Enum.TryParse(device.UnitType, out deviceType))
				throw new Exception("Can not parse UnitType");

			if (deviceType == IntercomDeviceType.TR812)
			{
				CurrentBox = new Box812(null, log, media_system);
				return;
			}
			if (deviceType == IntercomDeviceType.TR808)
			{
				CurrentBox = new Box808(null, log, media_system);
				return;
			}
			if (deviceType == IntercomDeviceType.TR801)
			{
				CurrentBox = new Box801(null, log, media_system);
			}
		}

		public override bool CheckState(System.Text.StringBuilder sb = null)
		{
			return true;
		}

		protected virtual byte[] GenerateMessage(string text)
		{
			var width = 128;
			var height = 64;
            var scr = new Screen(width, height);
            var gr = scr.Graphics;
            // The text argument is ignored here and the whole 128×64 area is filled, so every
            // panel gets the same white frame.
            gr.FillRectangle(Brushes.White, 0, 0, width, height);
			return scr.ReadTR812(new Rectangle(0, 0, width, height));
		}

		public void ResetStep(params object[] prms)
		{
			var chain = ParentWizard.DevicesVm.AudioChain;
			// Rewiring is skipped while the mixer lacks sinks or sources. Otherwise only the
			// silence sink feeds the mixer output.
			if (chain.Multimixer.Sinks.Any() && chain.Multimixer.Sources.Any())
				ParentWizard.DevicesVm.AudioChain.Multimixer.SetConnects(new[] { new MediaMixerConnect(chain.SinkSilence, chain.MixerOut) });
			
			MsgScreen msg;
			if (CurrentBox != null)
			foreach (var panel in CurrentBox.ClientPanels.Values)
			{
				// Each message covers the full 128×64 screen at offset 0,0 and passes the panel's
				// ScreenId as the text for GenerateMessage.
				msg = new MsgScreen(panel.ScreenId, 0, 0, 128, 64, GenerateMessage(panel.ScreenId));
				panel.UpdateScreenData(msg);
				Device.Server.Send(msg);
			}
			OnReset();
		}
	}
}
