/*
 * Defines the serialized shape of a stored camera preset, how one preset copies into another, and
 * how presets round-trip through XML. IDevicePreset holds the identity fields every preset shares.
 * ViscaPreset adds lens, motion and exposure values and writes XML with a DataContractSerializer
 * built for the runtime type. UpdateBy is chained: each override calls the base copy first and
 * then copies its own fields. FromXml uses it to move a deserialized instance into the current
 * object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;
using Solrovan.Plugins;

namespace Solrovan.ManCamSystem.Objects.Driver
{
	/// <summary>
	/// Base for all stored presets. Data members are serialized through DataContract under this
	/// namespace. The presets the camera service passes are known types here as on the service
	/// contract: Mono's WCF does not apply a contract's ServiceKnownType to its operations.
	/// </summary>
	[DataContract(Namespace = "solrovan.ru/camera_device_preset")]
	[KnownType(typeof(ViscaPreset))]
	[KnownType(typeof(Panasonic.PanasonicPreset))]
	[KnownType(typeof(ViscaJvc.ViscaJvcPreset))]
	[KnownType(typeof(PrecissionControllerPreset))]
	public abstract class IDevicePreset
	{
		[DataMember]
		public virtual String Id { get; set; }

		[DataMember]
		public virtual String InternalId { get; set; }

		[DataMember]
		public virtual String Name { get; set; }

		[DataMember]
		public virtual String CameraId { get; set; }

		[DataMember]
		public virtual Int32 ScheduleId { get; set; }

		[DataMember]
		public virtual List<GroupPresetItem> Groups { get; set; }

		/// <summary>
		/// Base presets have no XML form: this returns an empty string and FromXml ignores its
		/// input.
		/// </summary>
		public virtual String ToXml()
		{
			return String.Empty;
		}

		public virtual void FromXml(String xml)
		{
			
		}

		/// <summary>
		/// preset must not be null. Groups is assigned by reference, so both presets then share one
		/// list.
		/// </summary>
		public virtual void UpdateBy(IDevicePreset preset)
		{
			this.Id = preset.Id;
			this.InternalId = preset.InternalId;
			this.Name = preset.Name;
			this.CameraId = preset.CameraId;
			this.ScheduleId = preset.ScheduleId;
			this.Groups = preset.Groups;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	[DataContract]
	public class ViscaPreset : IDevicePreset
	{
		public ViscaPreset()
		{
			// Every new instance, PanasonicPreset included, gets a fresh Guid as its Id.
			this.Id = Guid.NewGuid().ToString();
		}

		[DataMember]
		public int TiltPosition { get; set; }

		[DataMember]
		public int TiltSpeed { get; set; }

		[DataMember]
		public int PanPosition { get; set; }

		[DataMember]
		public int PanSpeed { get; set; }

		[DataMember]
		public int ZoomPosition { get; set; }

		[DataMember]
		public int ZoomSpeed { get; set; }

		[DataMember]
		public bool FocusAuto { get; set; }

		[DataMember]
		public int FocusPosition { get; set; }

		[DataMember]
		public int FocusSpeed { get; set; }

		[DataMember]
		public bool IrisAuto { get; set; }

		[DataMember]
		public int IrisPosition { get; set; }

		[DataMember]
		public bool AutoMode { get; set; }

		[DataMember]
		public int ShutterValue { get; set; }

		[DataMember]
		public int GainValue { get; set; }

		[DataMember]
		public CameraWhiteBalanceType WhiteBalanceType { get; set; }

		[DataMember]
		public int ColorTempValue { get; set; }
		

		/// <summary>
		/// base_preset must be a ViscaPreset or a subclass; otherwise the cast yields null and the
		/// first field copy throws NullReferenceException.
		/// </summary>
		public override void UpdateBy(IDevicePreset base_preset)
		{
			base.UpdateBy(base_preset);

			var preset = base_preset as ViscaPreset;

			this.TiltPosition = preset.TiltPosition;
			this.TiltSpeed = preset.TiltSpeed;
			this.PanPosition = preset.PanPosition;
			this.PanSpeed = preset.PanSpeed;
			this.ZoomPosition = preset.ZoomPosition;
			this.ZoomSpeed = preset.ZoomSpeed;
			this.FocusAuto = preset.FocusAuto;
			this.FocusPosition = preset.FocusPosition;
			this.FocusSpeed = preset.FocusSpeed;
			this.IrisPosition = preset.IrisPosition;
			this.IrisAuto = preset.IrisAuto;
			this.AutoMode = preset.AutoMode;
			this.ShutterValue = preset.ShutterValue;
			this.GainValue = preset.GainValue;
			this.WhiteBalanceType = preset.WhiteBalanceType;
			this.ColorTempValue = preset.ColorTempValue;
		}

		public override String ToXml()
		{
			// The serializer is built for the runtime type, so a PanasonicPreset is written with
			// its extra members.
			DataContractSerializer ser = new DataContractSerializer(this.GetType());

			using (var sww = new StringWriter())
			{
				using (XmlWriter writer = new XmlTextWriter(sww) { Formatting = Formatting.Indented })
				{
					ser.WriteObject(writer, this);
					return sww.GetStringBuilder().ToString();
				}
			}
		}

		public override void FromXml(String xml)
		{
			DataContractSerializer ser = new DataContractSerializer(this.GetType());

			using (var sww = new StringReader(xml))
			{
				using (XmlReader reader = new XmlTextReader(sww))
				{
					// ReadObject returns a new instance, and the virtual UpdateBy then copies all
					// of its fields into this one, so the stored Id replaces the Guid the
					// constructor generated.
					ViscaPreset obj = (ViscaPreset)ser.ReadObject(reader);
					this.UpdateBy(obj);
				}
			}
		}
	}
}
