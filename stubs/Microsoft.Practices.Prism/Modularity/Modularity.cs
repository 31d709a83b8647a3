// Stand-in for Prism 4's Microsoft.Practices.Prism.Modularity (IModule, ModuleInfo, IModuleCatalog,
// ModuleCatalog, IModuleManager; Prism is not served): the modules a shell loads and initializes.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>A module; the module manager calls Initialize once, after making it.</summary>
    public interface IModule
    {
        void Initialize();
    }

    public enum ModuleState
    {
        NotStarted,
        Initialized
    }

    public class ModuleInfo
    {
        public ModuleInfo(string moduleName, string moduleType)
        {
            ModuleName = moduleName;
            ModuleType = moduleType;
        }

        public string ModuleName { get; set; }

        /// <summary>Assembly-qualified name of the module's type.</summary>
        public string ModuleType { get; set; }

        public ModuleState State { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        void AddModule(ModuleInfo moduleInfo);
    }

    /// <summary>The modules known to the shell, in the order they were added.</summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => _modules;

        public void AddModule(ModuleInfo moduleInfo)
        {
            if (moduleInfo == null) throw new ArgumentNullException(nameof(moduleInfo));
            if (_modules.Exists(m => m.ModuleName == moduleInfo.ModuleName))
                throw new InvalidOperationException("A module named '" + moduleInfo.ModuleName + "' is already in the catalog.");
            _modules.Add(moduleInfo);
        }
    }

    public interface IModuleManager
    {
        /// <summary>Makes and initializes every module of the catalog not yet initialized.</summary>
        void Run();

        void LoadModule(string moduleName);
    }
}
