using System.Diagnostics;
using System.Reflection;

namespace NetHelpers.Unix
{
    public static class WindowChecker
    {
        /// <summary>
        /// The program's own name: that of its entry assembly, which under Mono is not the process name ("mono");
        /// the process name where there is no entry assembly.
        /// </summary>
        public static string GetProcessInternalName()
        {
            var entry = Assembly.GetEntryAssembly();
            return entry != null ? entry.GetName().Name : Process.GetCurrentProcess().ProcessName;
        }
    }
}
