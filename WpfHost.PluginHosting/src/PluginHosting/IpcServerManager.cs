using NetHelpers.Unix;

namespace WpfHost.PluginHosting
{
    /// <summary>
    /// The IPC servers of the D3 program: their addresses are named after the program ("ipc://NAME.DjinServer/...").
    /// </summary>
    public sealed class IpcServerManager
    {
        private static readonly IpcServerManager _instance = new IpcServerManager();

        private IpcServerManager()
        {
            D3ProcessName = WindowChecker.GetProcessInternalName();
        }

        public static IpcServerManager Instance
        {
            get { return _instance; }
        }

        public string D3ProcessName { get; private set; }
    }
}
