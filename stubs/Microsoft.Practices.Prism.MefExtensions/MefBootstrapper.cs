// Stand-in for Prism 4's Microsoft.Practices.Prism.MefExtensions (MefBootstrapper,
// MefServiceLocatorAdapter; Prism is not served): composes the MEF container with the shell's
// services, creates the shell and initializes the modules.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions
{
    public abstract class MefBootstrapper
    {
        protected AggregateCatalog AggregateCatalog { get; set; }

        protected CompositionContainer Container { get; set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            Run(true);
        }

        /// <summary>
        /// Catalog, container, service locator, shell (given the region manager), then modules.
        /// With <paramref name="runWithDefaultConfiguration"/> the container also holds the event
        /// aggregator, region manager, module catalog and manager, and service locator.
        /// </summary>
        public virtual void Run(bool runWithDefaultConfiguration)
        {
            ModuleCatalog = CreateModuleCatalog();
            ConfigureModuleCatalog();
            AggregateCatalog = CreateAggregateCatalog();
            ConfigureAggregateCatalog();
            Container = CreateContainer();
            if (runWithDefaultConfiguration)
                ConfigureContainer();
            ConfigureServiceLocator();
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.GetExportedValue<IRegionManager>());
                InitializeShell();
            }
            InitializeModules();
        }

        protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();

        protected virtual void ConfigureModuleCatalog() { }

        protected virtual AggregateCatalog CreateAggregateCatalog() => new AggregateCatalog();

        /// <summary>Override to add the catalogs (assemblies, module folders) to compose.</summary>
        protected virtual void ConfigureAggregateCatalog() { }

        protected virtual CompositionContainer CreateContainer() => new CompositionContainer(AggregateCatalog);

        protected virtual void ConfigureContainer()
        {
            Container.ComposeExportedValue(Container);
            Container.ComposeExportedValue(AggregateCatalog);
            Container.ComposeExportedValue(ModuleCatalog);
            Container.ComposeExportedValue<IModuleManager>(new MefModuleManager(Container, ModuleCatalog));
            Container.ComposeExportedValue<IServiceLocator>(new MefServiceLocatorAdapter(Container));
            Container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            Container.ComposeExportedValue<IRegionManager>(new RegionManager());
        }

        protected virtual void ConfigureServiceLocator()
        {
            var locator = Container.GetExportedValue<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        /// <summary>Makes the shell window, or returns null for a shell-less host.</summary>
        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell() { }

        protected virtual void InitializeModules()
        {
            Container.GetExportedValue<IModuleManager>().Run();
        }
    }

    /// <summary>An IServiceLocator over a MEF container: the service is the export of its type's contract.</summary>
    public class MefServiceLocatorAdapter : IServiceLocator
    {
        private readonly CompositionContainer _container;

        public MefServiceLocatorAdapter(CompositionContainer container)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            _container = container;
        }

        public object GetInstance(Type serviceType) => GetInstance(serviceType, null);

        public object GetInstance(Type serviceType, string key)
        {
            if (serviceType == null) throw new ArgumentNullException(nameof(serviceType));
            var export = _container.GetExports(serviceType, null, key).FirstOrDefault();
            if (export == null)
                throw new ActivationException("No export of " + serviceType + (key == null ? "" : " named '" + key + "'") + " was found.");
            return export.Value;
        }

        public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService));

        public object GetService(Type serviceType) => GetInstance(serviceType);
    }
}
