/*
 * Replaces the white frame of the base screen step with a test pattern: two diagonals, an ellipse
 * and the panel's screen id centred on the 128×64 screen, sent through the inherited ResetStep.
 */
using System.Drawing;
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
	public class Step03_Screen : Step02_ScreenWhite
	{
		public Step03_Screen(string title, IDebugLog log, IntercomDevice device, IMediaSystem media_system, IStepsContainer container, string step_info = null) : base(title, log, device, media_system, container, step_info)
		{
		}

		protected override byte[] GenerateMessage(string text)
		{
			var width = 128;
			var height = 64;
            var scr = new Screen(width, height);
            var gr = scr.Graphics;
			var pen = new Pen(Color.White);
			gr.DrawLine(pen, 0,0, 128, 64);
            gr.DrawLine(pen, 127, 0, 0, 64);
			// The ellipse spans x 10–126 and y 10–62, inside the frame. The text is drawn last, so
			// it sits over the lines.
			gr.DrawEllipse(pen, 10,10, 116, 52);
			scr.WriteTextCentered(text, new Rectangle(0, 0, 128, 64));
			return scr.ReadTR812(new Rectangle(0, 0, width, height));
		}
	}
}
