/*
 * Exports a single shared SettingsManager through MEF and adds typed settings accessors on top of
 * the base class's root nodes. InstallationSettings is read once under a lock, removed from
 * D3RootNode and carried into the ServicesSettings entry before a lazy save. ServicesSettings and
 * HardcodedSettings come from GetOrCreateValue with factory fallbacks. D2SettingsInstance builds
 * D2Settings on first use from a root path found in the hardcoded settings or in the stored D2Root
 * value, and later changes to its DefaultRmtList trigger a lazy save.
 */
namespace TORBEVIA.Core
{
    using System.Linq;

    [System.ComponentModel.Composition.Export(typeof(SettingsManager))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class SettingsManager : SettingsManagerBase
    {
        private readonly object _installationSettingsInstanceMutex = new object();
        /// <summary>
        /// Holds the migrated installation settings for this instance's lifetime once a read
        /// succeeds.
        /// </summary>
        private InstallationSettings _installationSettingsInstance;

        [System.ComponentModel.Composition.ImportingConstructor]
        public SettingsManager(IDebugLog debug_log, [System.ComponentModel.Composition.ImportMany]System.Collections.Generic.IEnumerable<ISettingsProvider> providers_set)
            : base(debug_log, providers_set)
        {
        }

        public InstallationSettings GetAndAcceptInstallationSettings()
        {
            // This check runs without the lock; once the field is non-null, no later call touches
            // the lock or the node.
            if (_installationSettingsInstance != null)
                return _installationSettingsInstance;

            lock (_installationSettingsInstanceMutex)
            {
                // A second check inside the lock stops two racing callers from both reading and
                // deleting the stored value.
                if (_installationSettingsInstance != null)
                    return _installationSettingsInstance;

                _installationSettingsInstance = D3RootNode.GetValue<InstallationSettings>("InstallationSettings");
                // When nothing is stored, the field stays null and nothing is cached, so the next
                // call reads the node again.
                if (_installationSettingsInstance == null)
                    return _installationSettingsInstance;

                // The stored value is deleted only after a successful read, which makes this a
                // one-time migration whose result is kept in the cached field.
                D3RootNode.DeleteValue("InstallationSettings");
                // The factory here is seeded with the migrated Infos, while the Services property
                // uses the same key and title but seeds it with InstallationSettings.DefaultInfos.
                GetOrCreateValue("ServicesSettings", "Настройки подключения к сервисам", () => ServicesSettings.Create(_installationSettingsInstance.Infos));
                SaveLazy();
                return _installationSettingsInstance;
            }
        }

        public HardcodedSettings HardcodedSettingsInstance
        {
            get
            {
                return GetOrCreateValue("HardcodedSettings", "Системные настройки", HardcodedSettings.CreateDefault);
            }
        }

        public ServicesSettings Services
        {
            get
            {
                return GetOrCreateValue("ServicesSettings", "Настройки подключения к сервисам",
                    () => ServicesSettings.Create(InstallationSettings.DefaultInfos.ToList()));
            }
        }

        public D2Settings D2SettingsInstance
        {
            get
            {
                // Only an unlocked read is done first; the lock below is taken only when no
                // D2Settings is stored.
                var d2Settings = D2RootNode.GetValue<D2Settings>("D2Settings");
                if (d2Settings != null)
                    return d2Settings;

                using (new DbgLock(D2RootNode))
                {
                    // Reading again inside the DbgLock scope keeps an entry added by a concurrent
                    // caller instead of building a second one.
                    d2Settings = D2RootNode.GetValue<D2Settings>("D2Settings");
                    if (d2Settings != null)
                        return d2Settings;

                    // A non-empty hardcoded D2Root takes precedence. Otherwise the stored D2Root
                    // is used, and if that is empty too, a warning is logged but the empty value
                    // is still passed to CreateD2Settings.
                    var d2Root = HardcodedSettingsInstance.D2Root;
                    if (string.IsNullOrEmpty(d2Root))
                    {
                        d2Root = D2RootNode.GetValue<string>("D2Root");
                        if (string.IsNullOrEmpty(d2Root))
                            DebugLogStream.Write(LogLevelEnum.Warning, "D2Root is empty, please check configs.");
                    }
                    else
                    {
                        // A non-empty hardcoded root is written to the node only when no D2Root is
                        // stored, so an existing stored value is left unchanged.
                        if (string.IsNullOrEmpty(D2RootNode.GetValue<string>("D2Root")))
                            D2RootNode.AddValue("D2Root", d2Root);
                    }

                    d2Settings = D2Settings.CreateD2Settings(d2Root, D2RootNode, DebugLogStream);
                    DebugLogStream.Write(LogLevelEnum.Info, string.Format("Read {0} {1}","D2Settings", "Общие настройки D2"));
                    // The entry is added under the same key that the reads above look up, with
                    // Computer scope.
                    D2RootNode.AddSettingsValue("D2Settings", "Общие настройки D2", d2Settings, SettingsScopes.Computer);
                    // ContainerChanged is hooked only on this creating path; calls that find
                    // stored D2Settings return before reaching it.
                    if (d2Settings.DefaultRmtList == null)
                        DebugLogStream.Write(LogLevelEnum.Error, "It's impossible : settings.DefaultRmtList == null");
                    else
                        d2Settings.DefaultRmtList.ContainerChanged += DefaultRmtList_ContainerChanged;

                    return d2Settings;
                }
            }
        }

        /// <summary>
        /// Every change to the default list calls SaveLazy, so edits there are scheduled for saving
        /// without an explicit save call.
        /// </summary>
        private void DefaultRmtList_ContainerChanged(object sender, SettingsContainerEventArgs e)
        {
            SaveLazy();
        }
    }
}

namespace TORBEVIA.Core.Process
{
    public enum ProcessNotifyType
    {
        Shutdown
    }

    public interface IProcessNotify
    {
        void SendNotify(ProcessNotifyType type);
        event ProcessNotifyEvent OnProcessNotifyEvent;
    }
    
    public delegate void ProcessNotifyEvent(ProcessNotifyType type);
}
