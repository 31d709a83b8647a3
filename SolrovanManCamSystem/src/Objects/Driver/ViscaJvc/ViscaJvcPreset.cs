/*
 * Adds the camera-side preset slot number to ViscaPreset. It is a DataMember, so it is serialized
 * with the preset, and UpdateBy copies it after the base fields.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
    #region NameSpaces

    using System.Runtime.Serialization;

    #endregion NameSpaces

    [DataContract]
    public class ViscaJvcPreset : ViscaPreset
    {
        [DataMember] public int CameraPresetId { get; set; }

        public override void UpdateBy(IDevicePreset base_preset)
        {
            base.UpdateBy(base_preset);
            var viscaJvcPreset = (ViscaJvcPreset)base_preset;
            CameraPresetId = viscaJvcPreset.CameraPresetId;
        }
    }
}
