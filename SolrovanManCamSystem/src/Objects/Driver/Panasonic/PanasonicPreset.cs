/*
 * Panasonic preset: the ViscaPreset fields plus the scene-mode, shutter, gain and white-balance
 * values that PanasonicCameraDriver captures and replays.
 */
using System.Runtime.Serialization;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
	[DataContract]
	public class PanasonicPreset : ViscaPreset
	{
		public PanasonicPreset()
		{ }

		[DataMember]
		public bool FullStateModeAuto { get; set; }

		[DataMember]
		public int ShutterPosition { get; set; }

		[DataMember]
		public int GainPosition { get; set; }

		[DataMember]
		public bool WhiteBalanceAuto { get; set; }

		[DataMember]
		public int WhiteBalanceValue { get; set; }

		/// <summary>
		/// base_preset must be a PanasonicPreset. The base call copies the shared and ViscaPreset
		/// fields first, and then these five are copied.
		/// </summary>
		public override void UpdateBy(IDevicePreset base_preset)
		{
			base.UpdateBy(base_preset);

			var preset = base_preset as PanasonicPreset;
			this.FullStateModeAuto = preset.FullStateModeAuto;
			this.ShutterPosition = preset.ShutterPosition;
			this.GainPosition = preset.GainPosition;
			this.WhiteBalanceAuto = preset.WhiteBalanceAuto;
			this.WhiteBalanceValue = preset.WhiteBalanceValue;
		}
	}
}
