/*
 * Discovers intercom devices from UDP handshake broadcasts on port 15000 and keeps them in an
 * observable list. Selecting a device tears down the previous one, restarts the shared audio chain
 * toward the new device's address and data port, creates its control server and sends the init
 * message. Errors from the server or the audio chain are marshalled to the dispatcher thread,
 * where the device is cleaned up and deselected. Changes to the list also run on that dispatcher.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Prism;
using UDPHelper;
using Intercom.ControlProtocol;
using System.Collections.ObjectModel;
using System.Linq;
using Intercom.ClientEmulator.Model;
using Intercom.TestWizard.Model;

namespace Intercom.TestWizard.ViewModels
{
	public class DevicesViewModel : D3ViewModelBase
	{
		private readonly object _sync = new object();

		private IntercomDevice _selectedDevice;
		private readonly ObservableCollection<IntercomDevice> _connectedDevices = new ObservableCollection<IntercomDevice>();

		public static readonly PortsReserving PortReservation = new PortsReserving(10000, 20000, 4);

		private readonly UdpBroadcastReceiver _handShakeCatcher;

		private readonly Dispatcher _dispatcher;
		public readonly AudioChain AudioChain;

		public IntercomDevice SelectedDevice
		{
			get { return _selectedDevice; }
			set { SetDevice(value); }
		}

		public ObservableCollection<IntercomDevice> ConnectedDevices
		{
			get { return _connectedDevices; }
		}

		public DevicesViewModel(IDebugLog debugLog, SettingsManager settingsManager, IMediaSystem mediaSystem)
			: base(debugLog, settingsManager, mediaSystem, "DevicesViewModel")
		{
			// Captures the dispatcher of the constructing thread. Handshake and error callbacks
			// are marshalled back to it, so the device list is changed only there.
			_dispatcher = Dispatcher.CurrentDispatcher;

			AudioChain = new AudioChain(debugLog, mediaSystem, _dispatcher);

			_handShakeCatcher = new UdpBroadcastReceiver(debugLog,
				new IPEndPoint(IPAddress.Any, 15000));

			_handShakeCatcher.DataReceived += handShakeCatcher_DataReceived;

			_handShakeCatcher.Start();
		}

		private void RestartAudioChain(IntercomDevice device)
		{
			var ipHost = Appsettings.Instance.IpAddress;
			var ipRemote = device.IpAddr;

			// If the host address from settings is not ready, the audio chain is left untouched
			// and no error is reported.
			if (!IntercomDevice.HostIsReady(ipHost)) return;

			var portLocal = Appsettings.Instance.PortUdpCapture;
			var portRemote = device.PortData;
			try
			{
				AudioChain.Restart(
					ipHost, portLocal, null, ipRemote, portRemote);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}


		void SetDevice(IntercomDevice device_new)
		{
			try
			{
				if (device_new != null)
				{
					// The old device's server and the audio chain are torn down before the new
					// handlers are attached, so the audio error handler is not subscribed twice.
					if (_selectedDevice != null) Clean();
					AudioChain.AudioConnectionError += AudioChainOnAudioConnectionError;
					RestartAudioChain(device_new);
					device_new.CreateServer();
					device_new.StartReceiver();
					device_new.SendInitMessage();
					device_new.Server.OnError += ServerOnOnError;
				}
			}
			catch (Exception e)
			{
				LogStream.WriteException(e);
				Clean();
			}

			// The field is assigned even when setup threw. The change notification is what
			// MainViewModel uses to reset the steps wizard.
			_selectedDevice = device_new;
			RaisePropertyChanged("SelectedDevice");
		}

		private void Clean()
		{
			AudioChain.AudioConnectionError -= AudioChainOnAudioConnectionError;
			if (_selectedDevice != null)
			{
				if (_selectedDevice.Server != null)
				{
					_selectedDevice.Server.OnError -= ServerOnOnError;
					_selectedDevice.Server.Dispose();
				}
			}
			// Runs whether or not a device was selected, so Clean works on every path, including
			// Dispose.
			AudioChain.DisposeChain();
		}

		private void ServerOnOnError(object sender, Exception exception)
		{
			Error();
		}

		private void AudioChainOnAudioConnectionError(object sender, EventArgs eventArgs)
		{
			Error();
		}

		private void Error()
		{
			_dispatcher.BeginInvoke(new Action(() =>
				{
					// Both the server and the audio chain can report errors. The first queued call
					// deselects the device, and later calls return here.
					if (SelectedDevice == null) return;
					Clean();
					SetDevice(null);
				}));
		}

		/// <summary>
		/// Получили рукопожатие
		/// </summary>
		private void handShakeCatcher_DataReceived(UdpBroadcastReceiver receiver,
			IPEndPoint sender, byte[] data, int data_length)
		{
			try
			{
				// Datagrams that are not handshakes become null after the cast and are dropped.
				var msg = Msg.Deserialize(data, data_length) as MsgHandshake;

				if (msg == null) return;

				// Блок диагностики
				if (LogStream.StreamActive)
				{
					UdpLogger.TraceIntercomMessage(LogStream,
						string.Format("Intercom message received: {0}", msg));
				}

				_dispatcher.BeginInvoke(new Action(() =>
					{
						//шлем в главный поток
						var tmp_device =
							_connectedDevices
							.FirstOrDefault(d => (d.UID == msg.UnitId && d.WorkspaceId == msg.WorkspaceId));

						if (tmp_device != null)
						{
							//Настройки не поменялись
							if (tmp_device.IpEndpoint.Address.Equals(sender.Address)) return;
						
							//Иначе удаляем из списка и создаём новый
							if (tmp_device == SelectedDevice) SelectedDevice = null;
							tmp_device.Dispose();
							_connectedDevices.Remove(tmp_device);
						}

						//Если не нашли устройство в списке, то добавляем его
						_connectedDevices.Add(new IntercomDevice(DebugLog, msg, sender));
					}));
			}
			catch (Exception e)
			{
				// Deserialization failures are logged under this method's name and the datagram is
				// ignored.
				LogStream.Write(LogLevelEnum.Error, e.ToString(), "handShakeCatcher_DataReceived");
			}
		}

		public override void Dispose()
		{
			// Handshake handling is detached and stopped before the selected device and the audio
			// chain are torn down.
			_handShakeCatcher.DataReceived -= handShakeCatcher_DataReceived;
			_handShakeCatcher.Stop();
			Clean();
			base.Dispose();
		}
	}
}
