/*
 * Wraps one device's handshake reply and endpoint, exposing the handshake fields as properties,
 * and drives the device's control channel through a Server. CreateServer must run before
 * StartReceiver or SendInitMessage, which use Server without a null check. Both of those methods
 * first validate the configured local IP address and return after HostIsReady has shown a message
 * if it is rejected. Control traffic uses the handshake port plus 2.
 */
namespace Intercom.TestWizard.Model
{
	using System;
	using System.Net;
	using System.Threading;
	using System.Windows;

	using Infrastructure.Prism;

	using Intercom.Common.Data;
	using Intercom.ControlProtocol;
	using Intercom.TestWizard.ViewModels;

	using UDPHelper;

	public class IntercomDevice : NotificationObjectEx, IDisposable
	{
		public IntercomDevice(TORBEVIA.Core.IDebugLog debugLog, MsgHandshake handshake, IPEndPoint endpoint) {
			this._handshake = handshake;
			this.IpEndpoint = endpoint;
			this.DebugLog = debugLog;
		}

		public MsgHandshake Handshake {
			get {
				return this._handshake;
			}
		}

		public IPEndPoint IpEndpoint { get; private set; }
		
		private readonly MsgHandshake _handshake;

		public string UID {
			get {
				return this._handshake.UnitId;
			}
		}

		public string UnitType {
			get {
				return this._handshake.UnitType;
			}
		}

		public string WorkspaceId {
			get {
				return this._handshake.WorkspaceId;
			}
		}

		public int Firmware {
			get {
				return this._handshake.Firmware;
			}
		}

		public int Software {
			get {
				return this._handshake.Software;
			}
		}

		public int Hardware {
			get {
				return this._handshake.Hardware;
			}
		}

		public TORBEVIA.Core.IDebugLog DebugLog;
		public Server Server;
		/// <summary>
		/// Shared by all devices and incremented for each init message, so successive
		/// SendInitMessage calls on any device send 0, 1, 2 and so on.
		/// </summary>
		private static int SSRC;

		public override string ToString() {
			return string.Format("[{0}] - {1}", this.Handshake.UnitType, this.Handshake.UnitId);
		}

		public void CreateServer() {

			var ip_announce = this.IpEndpoint.Address.ToString();
			// The device's control port is its data port plus 2, the same value PortControl
			// returns; for example, a handshake port of 5000 gives 5002.
			var ctrl_port_announce = this.Handshake.Port + 2;
			int timeout = 50;
			int repeat = 5;
			this.Server = new Server(this.DebugLog, this.UID);
			this.Server.InitSender(IPEndPointExt.Create(ip_announce, ctrl_port_announce), IPEndPointExt.Any);
			this.Server.InitTransport(timeout, repeat);
		}

		// запускает ресив для контрольных сообщений (слушает входящие на определённый порт.
		public void StartReceiver() {
			if (!HostIsReady(Appsettings.Instance.IpAddress)) {
				return;
			}

			// A result of -1 means the reservation range has no free port left.
			var portControl = DevicesViewModel.PortReservation.GetAvailablePort();
			if (portControl == -1) {
				throw new Exception("Все порты из диапазона заняты!");
			}

			// The receiver binds to the configured local address at the capture port plus 2, which
			// is 12000 + 2 = 12002 with the defaults.
			this.Server.StartReceiver(IPEndPointExt.Create(Appsettings.Instance.IpAddress, Appsettings.Instance.PortUdpCapture + 2));
		}

		public static bool HostIsReady(string ip_addr) {
			if (string.IsNullOrEmpty(ip_addr)) {
				MessageBox.Show(string.Format("Ip address is null or empty"));
				return false;
			}

			IPAddress ip;
			if (!IPAddress.TryParse(ip_addr, out ip)) {
				MessageBox.Show(string.Format("Can not parse ip address: {0}", Appsettings.Instance.IpAddress));
				return false;
			}

			return true;
		}

		// отправляет на устройство сообщение об инициализации.
		public void SendInitMessage()
		{
			if (!HostIsReady(Appsettings.Instance.IpAddress))
			{
				return;
			}

			var capture_endpoint = string.Format("{0}:{1}", Appsettings.Instance.IpAddress, Appsettings.Instance.PortUdpCapture);

			var format = 2; // 1 - speex, 2 - pcm
			var speexQuality = 10; // если используется pcm, параметр игнорируется.
			string password = null;

			var msg = new MsgInit(
				SSRC++,
				capture_endpoint,
				null,
				null,
				null,
				this.Server.MsgTimeout,
				this.Server.MsgRetries,
				format,
				speexQuality,
				password);

			this.Server.Send(msg);
		}
        /// <summary>
        /// Server is null unless CreateServer has run, hence the check.
        /// </summary>
        public void Dispose() {
		    if (this.Server != null) {
		        this.Server.Dispose();
		    }

		}

		#region JsonSettings
		/// <summary>
		/// The unit type is checked for 801, 808 and 812 in that order, so the first substring
		/// found wins, and a unit type containing none of them is Undefined; for example, "A812"
		/// gives TR812.
		/// </summary>
		public IntercomDeviceType DeviceType {
			get {
		        if (this.Handshake.UnitType.Contains("801"))
		        {
		            return IntercomDeviceType.TR801;
		        }
			    if (this.Handshake.UnitType.Contains("808"))
			    {
                    return IntercomDeviceType.TR808;
			    }
			    if (this.Handshake.UnitType.Contains("812"))
			    {
                    return IntercomDeviceType.TR812;
                }
			    return IntercomDeviceType.Undefined;
			}
		}

        public string DeviceId
        {
            get { return this.UID; }
        }

        public string WorkSpace
        {
            get { return this.Handshake.WorkspaceId; }
        }

        public string IpAddr
        {
            get { return this.IpEndpoint.Address.ToString(); }
        }

        public int PortControl
        {
            get { return this.PortData + 2; }
        }

	    public int PortData
	    {
	        get { return this.Handshake.Port; }
	    }

        public bool WriteFiles { get; set; }
		#endregion
	}
}
