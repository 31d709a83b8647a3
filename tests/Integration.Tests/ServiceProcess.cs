using System;
using System.IO;
using Configurator;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Integration.Tests
{
    /// <summary>
    /// A service process folder laid out as 157's program folder (its output, the service modules in its Modules folder),
    /// laid anew once per test run; settings start empty for each new composer.
    /// </summary>
    public static class ServiceProcess
    {
        private static readonly Lazy<string> _root = new Lazy<string>(LayOut);

        private static string LayOut()
        {
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var program = Path.GetFullPath(Path.Combine(bin.FullName, "..", "..", "..", "..", "..",
                "ServicesModelProcess", "bin", bin.Parent.Name, bin.Name));
            var root = Path.Combine(bin.FullName, "ServiceProcess");
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            Directory.CreateDirectory(Path.Combine(root, "Modules"));
            foreach (var file in Directory.GetFiles(program))
                File.Copy(file, Path.Combine(root, Path.GetFileName(file)));
            foreach (var file in Directory.GetFiles(Path.Combine(program, "Modules")))
                File.Copy(file, Path.Combine(root, "Modules", Path.GetFileName(file)));
            return root;
        }

        public static RootLevelServiceComposer NewComposer()
        {
            var settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
            if (Directory.Exists(settings))
                Directory.Delete(settings, true);
            return new RootLevelServiceComposer(_root.Value);
        }
    }

    /// <summary>
    /// The exports of the service process's container that the integration and LORVIRO services take; the D2 root (the
    /// schedule manager's folders) is a new folder of the test run, set once the settings have run.
    /// </summary>
    public sealed class AppComposerExports : IDisposable
    {
        private readonly Configurator.RootLevelServiceComposer _composer = ServiceProcess.NewComposer();

        public AppComposerExports()
        {
            _composer.Run();
            var d2_root = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "D2Root", Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(d2_root);
            Settings.HardcodedSettingsInstance.D2Root = d2_root;
            Settings.D2RootNode.DeleteValue("D2Settings");
        }

        public T Get<T>()
        {
            return _composer.Composer.Container.GetExportedValue<T>();
        }

        public IDebugLog DebugLog { get { return Get<IDebugLog>(); } }
        public SettingsManager Settings { get { return Get<SettingsManager>(); } }
        public IScheduleTypesFactory TypesFactory { get { return Get<IScheduleTypesFactory>(); } }
        public IMediaSystem MediaSystem { get { return Get<IMediaSystem>(); } }
        public LicenceManager Licence { get { return Get<LicenceManager>(); } }

        public void Dispose()
        {
            _composer.Dispose();
        }
    }
}
