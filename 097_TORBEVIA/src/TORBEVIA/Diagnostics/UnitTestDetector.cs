using System;
using System.Linq;

namespace TORBEVIA.Diagnostics
{
    /// <summary>
    /// Tells whether the process runs unit tests (a test framework assembly is loaded).
    /// </summary>
    public static class UnitTestDetector
    {
        private static readonly string[] TestAssemblies = { "xunit.core", "nunit.framework", "Microsoft.VisualStudio.TestPlatform.TestFramework", "Microsoft.VisualStudio.QualityTools.UnitTestFramework" };

        private static readonly Lazy<bool> _isInUnitTest = new Lazy<bool>(() =>
            AppDomain.CurrentDomain.GetAssemblies().Any(a => TestAssemblies.Contains(a.GetName().Name, StringComparer.OrdinalIgnoreCase)));

        public static bool IsInUnitTest
        {
            get { return _isInUnitTest.Value; }
        }
    }
}
