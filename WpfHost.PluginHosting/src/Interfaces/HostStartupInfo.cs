using System;

namespace WpfHost.Interfaces
{
    /// <summary>
    /// What the process was started with: Parameters is the argument of the loader's Run (a view name, or the
    /// services to create).
    /// </summary>
    [Serializable]
    public class HostStartupInfo
    {
        public string Parameters { get; set; }
    }
}
