using System;
using System.IO;
using Configurator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Services.Tests
{
    /// <summary>
    /// A service process folder laid out as 157's program folder (its output, the service modules in its Modules folder),
    /// with the test module added to its Modules folder. It is laid anew once per test run; settings start empty for each new composer.
    /// </summary>
    public static class ServiceProcess
    {
        private static readonly Lazy<string> _root = new Lazy<string>(LayOut);

        public static string ProgramFolder
        {
            get
            {
                var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                var configuration = bin.Parent.Name;
                return Path.GetFullPath(Path.Combine(bin.FullName, "..", "..", "..", "..", "..",
                    "ServicesModelProcess", "bin", configuration, bin.Name));
            }
        }

        public static string Root
        {
            get { return _root.Value; }
        }

        private static string LayOut()
        {
            var root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServiceProcess");
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            Directory.CreateDirectory(Path.Combine(root, "Modules"));
            foreach (var file in Directory.GetFiles(ProgramFolder))
                File.Copy(file, Path.Combine(root, Path.GetFileName(file)));
            foreach (var file in Directory.GetFiles(Path.Combine(ProgramFolder, "Modules")))
                File.Copy(file, Path.Combine(root, "Modules", Path.GetFileName(file)));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services.TestModule.dll"),
                Path.Combine(root, "Modules", "Services.TestModule.dll"));
            return root;
        }

        public static RootLevelServiceComposer NewComposer()
        {
            var settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
            if (Directory.Exists(settings))
                Directory.Delete(settings, true);
            return new RootLevelServiceComposer(Root);
        }
    }
}
