using System;
using System.Linq;

namespace TORBEVIA.Diagnostics
{
    /// <summary>
    /// Tells whether the process runs unit tests: an assembly that only a test host loads is loaded
    /// (the test platform's host, or xunit's runner in the test domain). A test framework's attribute
    /// assembly is no sign: a program may reference one (004's self-test runner does).
    /// </summary>
    public static class UnitTestDetector
    {
        private static readonly string[] TestAssemblies = { "Microsoft.VisualStudio.TestPlatform.ObjectModel", "xunit.execution.desktop" };

        private static readonly Lazy<bool> _isInUnitTest = new Lazy<bool>(() =>
            AppDomain.CurrentDomain.GetAssemblies().Any(a => TestAssemblies.Contains(a.GetName().Name, StringComparer.OrdinalIgnoreCase)));

        public static bool IsInUnitTest
        {
            get { return _isInUnitTest.Value; }
        }
    }
}
