/*
 * Top-level plugin view model exported under the IntercomTestWizard contract. It loads the plugin
 * settings and builds the devices, packet-drop and steps-wizard view models around one shared
 * audio chain. It resets the wizard whenever the selected device changes. Its commands open the
 * device list in a modal window and resend the init message to the selected device.
 */
using System.Windows;
using System.Windows.Input;
using System.ComponentModel.Composition;
using Contracts;
using Controls.Helpers;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Plugin;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Commands;
using Intercom.TestWizard.Views;
using Intercom.TestWizard.Model;

namespace Intercom.TestWizard.ViewModels
{
	[PluginExport(ContractName)]
	[Export]
	public class MainViewModel : D3ViewModelBase
	{
		public const string ContractName = "IntercomTestWizard";

		public StepsWizardViewModel StepsWizardVm { get; private set; }
		public DevicesViewModel DevicesVm { get; private set; }
		public DropPacketsViewModel DropPacketsVm { get; private set; }

		public ICommand ShowDevicesCommand { get; private set; }
		public ICommand MsgInitCommand { get; private set; }

		private readonly object _sync = new object();

		[ImportingConstructor]
		public MainViewModel(IDebugLog debugLog, SettingsManager settingsManager, IMediaSystem mediaSystem)
			: base(debugLog, settingsManager, mediaSystem, ContractName)
		{
			// Settings are restored before the child view models are built, because selecting a
			// device reads the host address and capture port from Appsettings.
			Appsettings.Instance.InitContainer(settingsManager.GetContainer(ContractName, string.Empty), ContractName);
			Appsettings.Instance.TryRestoreSettings();

			DevicesVm = new DevicesViewModel(debugLog, settingsManager, mediaSystem);
			// Both view models receive the audio chain owned by DevicesVm, so mixer routing and
			// packet corruption act on the same chain.
			DropPacketsVm = new DropPacketsViewModel(debugLog, settingsManager, mediaSystem, DevicesVm.AudioChain);
			StepsWizardVm = new StepsWizardViewModel(debugLog, settingsManager, mediaSystem, DevicesVm);
			DevicesVm.PropertyChanged += DevicesVmOnPropertyChanged;
			ShowDevicesCommand = new DelegateCommand(() =>
			{
				var objs = new IntercomDevicesView { DataContext = DevicesVm };
				new Window
				{
					WindowStartupLocation = WindowStartupLocation.CenterOwner,
					Width = 600,
					Height = 700,
					Content = objs,
				}.ShowModal(Application.Current.MainWindow);
			});
			MsgInitCommand = new DelegateCommand(() =>
			{
				// Does nothing when no device is selected.
				if (DevicesVm.SelectedDevice == null) return;
				DevicesVm.SelectedDevice.SendInitMessage();
			});
		}

		private void DevicesVmOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedDevice")
			{
				lock (_sync)
				{
					// Resets run under _sync. When the selection is cleared, a null device is
					// passed on.
					StepsWizardVm.Reset(DevicesVm.SelectedDevice);
				}
			}
		}
		#region IDisposable Members

		public override void Dispose()
		{
			// Disposing DevicesVm stops handshake listening and tears down the selected device and
			// the audio chain.
			DevicesVm.Dispose();
			base.Dispose();
		}

		#endregion
	}
}
