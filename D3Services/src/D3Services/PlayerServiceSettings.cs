using System.Runtime.Serialization;

using D3Services.Services;

namespace D3Services
{
	[DataContract(Namespace = "http://broadcast.example")]
	public class PlayerServiceSettings : CreatureSettingsBase
	{
		public PlayerServiceSettings(string playerName, int port, string subName, string host):base(port, "D3Services", subName, host)
		{
			PlayerName = playerName;
		}
		
		[DataMember]
		public string PlayerName { get; set; }
	}
}
