/*
 * Routes audio captured from UDP to the mixer output whenever the step is reset, and logs any
 * failure from the mixer instead of passing it on.
 */
using System;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Intercom.ClientEmulator.Model;
using Intercom.ControlProtocol;
using Intercom.TestWizard.ViewModels;

namespace Intercom.TestWizard.Model
{
	public class Step04_Audio : StepBase, ICurrentStep, IDisposable
	{
		private readonly AudioChain AudioChain;

		public Step04_Audio(string title, IDebugLog log, IntercomDevice device, IMediaSystem media_system, IStepsContainer container, string step_info = null) : base(title, log, step_info, device, media_system, container)
		{
			// The chain is read from the wizard's devices view model once, when the step is built.
			AudioChain = ParentWizard.DevicesVm.AudioChain;
		}

		public override bool CheckState(System.Text.StringBuilder sb = null)
		{
			return true;
		}

		public void ResetStep(params object[] prms)
		{
			try
			{
				ParentWizard.DevicesVm.AudioChain.Multimixer.SetConnects(
					new[] { new MediaMixerConnect(AudioChain.SinkFromUdpCapture, AudioChain.MixerOut, 0.0f) });
			}
			catch (Exception e)
			{
				// Errors are only logged, so ResetStep returns normally even if rewiring fails.
				LogStream.WriteException(e);
			}
		}
	}
}
