using System;
using System.IO;
using Configurator;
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
                "157_ServicesModelProcess", "bin", bin.Parent.Name, bin.Name));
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
}
