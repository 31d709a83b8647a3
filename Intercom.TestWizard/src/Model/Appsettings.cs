namespace Intercom.TestWizard.Model
{
	using System.Collections.ObjectModel;
	using System.Net.NetworkInformation;
	using System.Net.Sockets;
	using System.Runtime.Serialization;

	using Controls;

	using TORBEVIA.Core;

	/// <summary>
	/// The app settings.
	/// </summary>
	[DataContract]
	public class Appsettings : AppSettingsBase
	{
		/// <summary>
		/// The instance.
		/// </summary>
		private static readonly Appsettings _instance = new Appsettings();

		/// <summary>
		/// Gets the instance.
		/// </summary>
		public static Appsettings Instance {
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// The _listen ip.
		/// </summary>
		[DataMember]
		private string _ipAddress = "127.0.0.1";

		/// <summary>
		/// The _port udp capture.
		/// </summary>
		[DataMember]
		private int _portUdpCapture = 12000;

		/// <summary>
		/// The _network interfaces.
		/// </summary>
		private readonly ObservableCollection<string> _networkInterfaces = new ObservableCollection<string>();

		/// <summary>
		/// Prevents a default instance of the <see cref="Appsettings"/> class from being created.
		/// </summary>
		private Appsettings() {
			// The address list is built once, when the singleton is created. Interfaces added
			// later are not listed until restart.
			this.PrepareNetworkInterfaces();
		}

		/// <summary>
		/// Gets or sets the listen ip.
		/// </summary>
		public string IpAddress {
			get {
				return this._ipAddress;
			}

			set {
				this.SetProperty(ref this._ipAddress, value);
			}
		}

		/// <summary>
		/// Gets or sets the port udp capture.
		/// </summary>
		public int PortUdpCapture {
			get {
				return this._portUdpCapture;
			}

			set {
				this.SetProperty(ref this._portUdpCapture, value);
			}
		}

		/// <summary>
		/// Gets the network interfaces.
		/// </summary>
		public ObservableCollection<string> NetworkInterfaces {
			get {
				return this._networkInterfaces;
			}
		}

		/// <summary>
		/// The prepare network interfaces.
		/// </summary>
		private void PrepareNetworkInterfaces() {
			this._networkInterfaces.Clear();
			// Loopback is always the first entry, even on a machine with no active adapter.
			this._networkInterfaces.Add("127.0.0.1");
			foreach (var ni in NetworkInterface.GetAllNetworkInterfaces()) {
				// Only IPv4 unicast addresses of Wi-Fi and Ethernet adapters are offered. Other
				// adapter types are skipped.
				if (ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet) {
					foreach (var ip in ni.GetIPProperties().UnicastAddresses) {
						if (ip.Address.AddressFamily == AddressFamily.InterNetwork) {
							this._networkInterfaces.Add(ip.Address.ToString());
						}
					}
				}
			}
		}

		/// <summary>
		/// The try restore settings.
		/// </summary>
		public override void TryRestoreSettings() {
			var obj = Container.GetValue<Appsettings>(this.SettingsNodeName);
			if (obj == null) {
				return;
			}

			// Only the address is restored. PortUdpCapture keeps its field value after restore.
			this.IpAddress = obj.IpAddress;
		}
	}
}
