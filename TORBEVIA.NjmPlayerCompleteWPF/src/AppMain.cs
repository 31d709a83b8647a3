// Burn's managed host finds the bootstrapper application class of the assembly through this attribute.
[assembly: Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication(typeof(TORBEVIA.NjmPlayerCompleteWPF.AppMain))]

namespace TORBEVIA.NjmPlayerCompleteWPF
{
    using System.Windows;
    using System.Windows.Threading;
    using TORBEVIA.NjmPlayerCompleteWPF.ViewModel;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Главный класс приложения
    /// </summary>
    public class AppMain : BootstrapperApplication
    {
        /// <summary>
        /// Диспетчер, необходимый для выполнения сложных задач, выполняющихся в другом потоке
        /// </summary>
        public static Dispatcher BootstrapperDispatcher { get; private set; }

        /// <summary>
        /// The dispatcher is captured on this thread so steps can shut it down. Dispatcher.Run
        /// blocks until shutdown, and only then is Engine.Quit(0) reached.
        /// </summary>
        protected override void Run()
        {
            this.Engine.Log(LogLevel.Verbose, "Launching TORBEVIA.NjmPlayer WPF install application");

            BootstrapperDispatcher = Dispatcher.CurrentDispatcher;

            var model = new MainViewModel(this);

            var mainWindow = new MainWindow { DataContext = model };
            // Closing the window stops the message loop, which lets Run continue on to Quit.
            mainWindow.Closed += (sender, e) => BootstrapperDispatcher.InvokeShutdown();
            mainWindow.Show();

            Dispatcher.Run();
            this.Engine.Quit(0);
        }
    }
}
