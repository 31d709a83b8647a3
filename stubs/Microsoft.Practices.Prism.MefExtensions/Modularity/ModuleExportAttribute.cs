// Stand-in for Prism 4's Microsoft.Practices.Prism.MefExtensions.Modularity (ModuleExportAttribute,
// IModuleExport, MefModuleManager; Prism is not served): modules are found as MEF exports of
// IModule and initialized from the container.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.Prism.Modularity;

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    /// <summary>Metadata of a module export.</summary>
    public interface IModuleExport
    {
        string ModuleName { get; }
        Type ModuleType { get; }
    }

    /// <summary>Exports the class as an IModule named after its type.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute, IModuleExport
    {
        public ModuleExportAttribute(Type moduleType)
            : base(typeof(IModule))
        {
            if (moduleType == null) throw new ArgumentNullException(nameof(moduleType));
            ModuleType = moduleType;
            ModuleName = moduleType.Name;
        }

        public string ModuleName { get; private set; }

        public Type ModuleType { get; private set; }
    }

    /// <summary>
    /// Adds each [ModuleExport] of the container to the catalog, then makes each module through
    /// the container (so its imports are satisfied) and calls Initialize once.
    /// </summary>
    public class MefModuleManager : IModuleManager
    {
        private readonly CompositionContainer _container;
        private readonly IModuleCatalog _catalog;

        public MefModuleManager(CompositionContainer container, IModuleCatalog catalog)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            if (catalog == null) throw new ArgumentNullException(nameof(catalog));
            _container = container;
            _catalog = catalog;
        }

        public void Run()
        {
            var exports = Discover();
            foreach (var module in _catalog.Modules.Where(m => m.State == ModuleState.NotStarted).ToList())
                Initialize(module, exports);
        }

        public void LoadModule(string moduleName)
        {
            var exports = Discover();
            var module = _catalog.Modules.FirstOrDefault(m => m.ModuleName == moduleName);
            if (module == null)
                throw new InvalidOperationException("The module '" + moduleName + "' is not in the catalog.");
            if (module.State == ModuleState.NotStarted)
                Initialize(module, exports);
        }

        private List<Lazy<IModule, IModuleExport>> Discover()
        {
            var exports = _container.GetExports<IModule, IModuleExport>().ToList();
            foreach (var export in exports)
                if (!_catalog.Modules.Any(m => m.ModuleName == export.Metadata.ModuleName))
                    _catalog.AddModule(new ModuleInfo(export.Metadata.ModuleName, export.Metadata.ModuleType.AssemblyQualifiedName));
            return exports;
        }

        private static void Initialize(ModuleInfo module, List<Lazy<IModule, IModuleExport>> exports)
        {
            var export = exports.FirstOrDefault(e => e.Metadata.ModuleName == module.ModuleName);
            if (export == null)
                throw new InvalidOperationException("No [ModuleExport] was found for the module '" + module.ModuleName + "'.");
            export.Value.Initialize();
            module.State = ModuleState.Initialized;
        }
    }
}
