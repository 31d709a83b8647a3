/*
 * Entry point of the plugin host process. It appends the assembly's product version to the console
 * title and requires exactly two arguments: a name and a culture name. It then builds and runs the
 * composition bootstrapper with that UI culture, and passes the name to the plugin loader. Any
 * exception goes to Debug.Fail, and the shared bootstrapper is disposed on exit.
 */
namespace PluginModelProcess
{
  using System;
  using System.Diagnostics;
  using System.Globalization;
  using System.Reflection;

  using ConfiguratorWindow;

  using TORBEVIA.Diagnostics;

  using WpfHost.PluginHosting;

  using Debug = TORBEVIA.Diagnostics.Debug;

  internal class Program
  {
    /// <summary>
    /// Static so that StarterModel can fill its imports from this bootstrapper's container and
    /// dispose it.
    /// </summary>
    public static Bootstrapper PluginAppComposer;

    [STAThread]
    [LoaderOptimization(LoaderOptimization.MultiDomainHost)]
    private static void Main(string[] args)
    {
      try
      {
        var assemblyLocation = Assembly.GetExecutingAssembly().Location;
        var productVersion = FileVersionInfo.GetVersionInfo(assemblyLocation).ProductVersion;
        System.Console.Title = System.Console.Title + " ver: " + productVersion;
        if (args.Length != 2)
        {
          Debug.Fail("Usage: PluginModelProcess.exe name culture_name");
          return;
        }

        PluginAppComposer = new Bootstrapper("D3");
        var culture_info = new CultureInfo(args[1]);
        PluginAppComposer.CurrentUICulture = culture_info;
        PluginAppComposer.RunBootstrapper(false, true);

        var hoster = new PluginLoaderBootstrapper();
        hoster.Run(args[0]);
      }
      catch (Exception exception)
      {
        Debug.Fail(exception);
      }
      finally
      {
        if (PluginAppComposer != null)
          PluginAppComposer.Dispose();
      }
    }
  }
}
