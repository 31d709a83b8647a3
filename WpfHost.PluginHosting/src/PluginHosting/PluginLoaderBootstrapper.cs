using System;
using System.Windows;
using WpfHost.Interfaces;

namespace WpfHost.PluginHosting
{
    /// <summary>
    /// Runs a plug-in process: its hosted object is created with the startup parameters (the view name) and the
    /// control it creates is shown in the process's window until the window closes.
    /// </summary>
    public class PluginLoaderBootstrapper
    {
        public void Run(string parameters)
        {
            using (var hosted = LoaderBootstrapper.CreateHostedObject(parameters))
            {
                var plugin = hosted.GetService<IPlugin>();
                if (plugin == null)
                    throw new InvalidOperationException(hosted.GetType() + " is no IPlugin");

                var window = new Window { Title = parameters, Content = plugin.CreateControl() };
                window.Closing += (sender, e) => e.Cancel = !plugin.CanDestroyWindow();
                var application = Application.Current ?? new Application();
                application.Run(window);
            }
        }
    }
}
