/*
 * Data contract holding one service's connection settings; the constructors fill ServiceSettings,
 * and the parameterless one leaves it null.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

using Configurator;

namespace D3Services.Services
{
	[DataContract(Namespace = "http://solrovan.ru")]
	public class CreatureSettingsBase : ICreatureSettings
	{
		public CreatureSettingsBase()
		{
		}

		public CreatureSettingsBase(int port, string host) : this(port, "D3Services", host)
		{
		}

		public CreatureSettingsBase(int port, string name, string host) : this(port, name, null, host)
		{
		}

		/// <summary>
		/// A null or empty host becomes "localhost"; the shorter constructors default the name to
		/// "D3Services" and the subname to null.
		/// </summary>
		public CreatureSettingsBase(int port, string name, string subName, string host)
		{
			ServiceSettings = new ServiceConnectionsSettings {Port = port, Name = name, Subname = subName, Host = string.IsNullOrEmpty(host) ? "localhost" : host};
		}

		[DataMember]
		public ServiceConnectionsSettings ServiceSettings { get; set; }
	}
}
