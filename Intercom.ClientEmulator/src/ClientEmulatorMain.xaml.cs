/*
 * Hosts the emulator's main view as a non-shared exported IView whose data context is the injected
 * MainViewModel. One command handler dispatches four commands: Save saves everything through the
 * view model, Close shuts the application down, Properties opens the settings dialog, and the
 * custom PlayingChanged command starts or stops the device behind the clicked grid. The settings
 * dialog edits a clone of the shared settings. The clone is merged back and the clients are
 * refreshed only when the dialog reports OK, so cancelling leaves the live settings unchanged.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Contracts;
using Intercom.ClientEmulator.Model;
using Intercom.ClientEmulator.Views;

namespace Intercom.ClientEmulator
{
    [Export(typeof(IView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportMetadata("Name", "IntercomClientEmulator")]
    public partial class ClientEmulatorMain : UserControl, IView
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ClientEmulatorMain"/>.
        /// </summary>
        [ImportingConstructor]
        public ClientEmulatorMain(MainViewModel vm)
        {
            InitializeComponent();
            // The ViewModel property and the command handlers read this DataContext back as a
            // MainViewModel.
            DataContext = vm;
        }

        public object ViewModel
        {
            get
            {
                return DataContext;
            }
        }

        public IDisposable LifeTimeContext { get; set; }

        /// <summary>
        /// Returns whether window can be closed or not.
        /// </summary>
        /// <returns>Bool value.</returns>
        public bool CanDestroyWindow()
        {
            return true;
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every command routed to these bindings is always enabled.
            e.CanExecute = true;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Save)
            {
                ((MainViewModel)DataContext).SaveAll();
            }
            if (e.Command == ApplicationCommands.Close)
            {
                Application.Current.Shutdown();
            }
            if (e.Command == ApplicationCommands.Properties)
            {
                OpenSettingsWindow();
            }

            if (e.Command == EmulatorCommands.PlayingChanged)
            {
                // PlayingChanged is acted on only when it comes from a Grid whose DataContext is a
                // Device; any other source is ignored.
                if (e.OriginalSource is Grid)
                {
                    Device device = (e.OriginalSource as Grid).DataContext as Device;
                    if (device == null) return;

                    // NowPlaying decides the direction: a device that is playing is stopped, and
                    // an idle one is started.
                    if (device.Box.Info.NowPlaying)
                    {
                        device.Box.StopDevice();
                    }
                    else
                    {
                        device.Box.StartDevice();
                    }
                }
            }

        }

        private void OpenSettingsWindow()
        {
            // Edits go to a clone, so the dialog can change values freely without touching
            // CommonAppSettings.Instance until OK is chosen.
            CommonAppSettings cloned_settings = CommonAppSettings.Instance.Clone();
            SettingsWindow wnd = new SettingsWindow();
            wnd.Owner = Application.Current.MainWindow;
            wnd.DataContext = cloned_settings;
            wnd.ShowDialog();
            // The dialog is expected to set the MessageBoxResult attached property before it
            // closes; if it is left unset it reads None and nothing is applied.
            MessageBoxResult result = AttachedProperties.GetMessageBoxResult(wnd);
            if (result == MessageBoxResult.OK)
            {
                MainViewModel vm = (MainViewModel) DataContext;
                CommonAppSettings.Instance.Merge(cloned_settings);
                vm.UpdateClients();
                // Sorry, but it's simple way to force texbox-binding to update.
                var dependObj = FocusManager.GetFocusedElement(this);
                if (dependObj!= null && dependObj is TextBox)
                {
                    var bindingExpression = (dependObj as TextBox).GetBindingExpression(TextBox.TextProperty);
                    bindingExpression.UpdateTarget();
                }
            }
        }
    }

    public static class EmulatorCommands
    {
        /// <summary>
        /// Routed command for toggling a device between playing and stopped, handled in
        /// CommandBinding_Executed.
        /// </summary>
        public static readonly RoutedUICommand PlayingChanged = new RoutedUICommand("PlayingChanged", "PlayingChanged", typeof(EmulatorCommands));
    }
}
