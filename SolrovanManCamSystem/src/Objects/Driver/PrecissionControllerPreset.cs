/*
 * A serializable preset record holding four strings: a generated Id, the device-side InternalId, a
 * display Name and the owning CameraId. Both constructors assign a new Guid to Id, and the Id
 * setter ignores null or empty values, so Id is never empty.
 */
using System;
using System.Runtime.Serialization;

using Solrovan.Plugins;
namespace Solrovan.ManCamSystem.Objects.Driver
{
	[DataContract(Namespace = "solrovan.ru/camera_device_preset_PCC")]
	public class PrecissionControllerPreset : IDevicePreset
	{
		public PrecissionControllerPreset()
		{
			this.id = Guid.NewGuid().ToString();
		}
		
		/// <summary>
		/// presetId becomes InternalId, which the driver parses with Convert.ToInt32 as the
		/// controller's preset number.
		/// </summary>
		public PrecissionControllerPreset(string presetId, string presetName)
		{
			this.id = Guid.NewGuid().ToString();
			this.internalId = presetId;
			this.name = presetName;
		}
		
		[DataMember]
		public override string Id
		{
			get
			{
				return this.id;
			}
			set
			{
				if(!string.IsNullOrEmpty(value))
					this.id = value;
			}
		}

		[DataMember]
		public override string InternalId
		{
			get
			{
				return this.internalId;
			}

			set
			{
				this.internalId = value;
			}
		}

		[DataMember]
		public override string Name
		{
			get 
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		[DataMember]
		public override string CameraId
		{
			get { return this.camId; }
			set { this.camId = value; }
		}
		
		//Fields
		private string id = string.Empty;
		private string internalId = string.Empty;
		private string name = string.Empty;
		private string camId = string.Empty;
	}
}
