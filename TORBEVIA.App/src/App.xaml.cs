using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using TORBEVIA.Diagnostics;
using Configurator;
using ConfiguratorWindow;

namespace TORBEVIA.App
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Private Members
        private ConfiguratorWindow.Bootstrapper bootstrapper;
        private UnhandledDispatcher InstanceDispatcher;
        #endregion
        
        #region Startup & Exit
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            this.InstanceDispatcher = UnhandledDispatcher.Initialize();

            // Routes exceptions from faulted tasks nobody observed to the dispatcher, which OnExit
            // disposes.
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException
                += this.InstanceDispatcher.UnobservedTaskException;

            // Para evitar comportamiento extraño en uso de la aplicación en máquina virtual.
            // En máquina virtual la ventana principal de la aplicación no viene en
            // primer plano y al ejecutar la misma se va bloqueando el equipo.
            RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;

            // Creates the main window; MainWindow is read below, so the title step must follow
            // RunBootstrapper.
            this.bootstrapper = new ConfiguratorWindow.Bootstrapper("TORBEVIA", null);
            this.bootstrapper.RunBootstrapper(true, true);

            // ProductVersion comes from the executing assembly's file version resource.
            var vi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            var revision = vi.ProductVersion;
            MainWindow.Title = MainWindow.Title + " ver: " + revision;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Both checks cover an exit before OnStartup finished setting the fields.
            if (this.InstanceDispatcher != null)
            {
                this.InstanceDispatcher.Dispose();
            }

            if (this.bootstrapper != null)
            {
                ((AppComposer)this.bootstrapper).Dispose();
            }

            base.OnExit(e);
        }

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            base.OnSessionEnding(e);
        }
        #endregion
    }
}
