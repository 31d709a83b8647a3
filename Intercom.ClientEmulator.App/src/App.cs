/*
 * Starts the WPF application through a MEF-based bootstrapper that adds the emulator module's
 * assembly catalog, opens the emulator view, and passes the process's command-line arguments to
 * that view's view model. The bootstrapper is created on startup and disposed on exit.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using ConfiguratorWindow;
using Contracts;

namespace Intercom.ClientEmulator.App
{
    public partial class App
    {
        private IntercomClientEmulatorBootstrapper _bootstrapper;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            _bootstrapper = new IntercomClientEmulatorBootstrapper();
            _bootstrapper.RunBootstrapper(isCreateShell: true, isLoadAvalonLayout: false);

            // Reads the product version of the running executable and appends it to the main
            // window's title.
            var version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            MainWindow.Title = $@"{MainWindow.Title} ver: {version}";
        }

        protected override void OnExit(ExitEventArgs e)
        {
            _bootstrapper.Dispose();
            base.OnExit(e);
        }
    }

    internal class IntercomClientEmulatorBootstrapper : Bootstrapper
    {
        private const string IntercomClientEmulatorProp = "IntercomClientEmulator";
        private const string CmdProp = "cmd";

        public IntercomClientEmulatorBootstrapper()
            : base("Intercom.ClientEmulator", null)
        {
            var configuratorEmulatorCatalog = new System.ComponentModel.Composition.Hosting.AssemblyCatalog(
                System.IO.Path.Combine(ModulesPath, "Intercom.ClientEmulator.dll"));
            AddAssemblyCatalog(configuratorEmulatorCatalog);
        }

        public override void RunBootstrapper(bool isCreateShell = true, bool isLoadAvalonLayout = false)
        {
            // The isLoadAvalonLayout argument is ignored here; the base always gets false.
            base.RunBootstrapper(isCreateShell, false);

            var dockLayoutViewModel = Container.GetExportedValue<IDockLayoutViewModel>();

            var intercomClientEmulatorView = dockLayoutViewModel.LoadView(IntercomClientEmulatorProp);
            if (intercomClientEmulatorView == null)
            {
                return;
            }

            var cmdArgs = Environment.GetCommandLineArgs();
            // GetCommandLineArgs normally includes the executable path as its first element, so in
            // practice this stops only on an empty array.
            if (cmdArgs.Length <= 0)
            {
                return;
            }

            // The cast throws if the view model does not implement IPlugin.
            var intercomClientEmulator = (IPlugin)intercomClientEmulatorView.ViewModel;
            intercomClientEmulator.ExecuteCommand(CmdProp, cmdArgs);
        }
    }
}
