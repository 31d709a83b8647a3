namespace ConfiguratorWindow
{
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Windows;

    using Configurator;

    using Contracts;

    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.MefExtensions;
    using Microsoft.Practices.Prism.MefExtensions.Modularity;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// The shell's composer: the AppComposer of the program folder, with the Prism services and the dock layout in its
    /// container. It runs the [ModuleExport] modules found there and, when asked, creates the main window.
    /// </summary>
    public class Bootstrapper : AppComposer
    {
        #region Fields

        private readonly DockLayoutViewModel _dockLayout;

        private readonly string _name;

        #endregion

        #region Constructors

        /// <summary>
        /// The name titles the main window and names the saved layout, SYSTEM\&lt;name&gt;.layout.xml under the root.
        /// </summary>
        public Bootstrapper(string name, string rootPath = null)
            : base(rootPath)
        {
            this._name = name;
            this._dockLayout = new DockLayoutViewModel(Path.Combine(this.RootPath, "SYSTEM", name + ".layout.xml"));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The UI culture of the program's threads, set when RunBootstrapper starts; null keeps the system's.
        /// </summary>
        public CultureInfo CurrentUICulture { get; set; }

        #endregion

        #region Methods

        public override void ConfigureContainer()
        {
            base.ConfigureContainer();

            var moduleCatalog = new ModuleCatalog();
            this.Container.ComposeExportedValue<IModuleCatalog>(moduleCatalog);
            this.Container.ComposeExportedValue<IModuleManager>(new MefModuleManager(this.Container, moduleCatalog));
            var locator = new MefServiceLocatorAdapter(this.Container);
            this.Container.ComposeExportedValue<IServiceLocator>(locator);
            ServiceLocator.SetLocatorProvider(() => locator);
            this.Container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            this.Container.ComposeExportedValue<IRegionManager>(new RegionManager());

            this.Container.SatisfyImportsOnce(this._dockLayout);
            this.Container.ComposeExportedValue<IDockLayoutViewModel>(this._dockLayout);
        }

        /// <summary>
        /// Composes the container, creates the main window when <paramref name="isCreateShell"/>, initializes the
        /// modules and then, when <paramref name="isLoadAvalonLayout"/>, opens the views of the saved layout.
        /// </summary>
        public virtual void RunBootstrapper(bool isCreateShell = true, bool isLoadAvalonLayout = false)
        {
            if(this.CurrentUICulture != null)
            {
                Thread.CurrentThread.CurrentUICulture = this.CurrentUICulture;
                CultureInfo.DefaultThreadCurrentUICulture = this.CurrentUICulture;
            }

            this.Run(null);

            if(isCreateShell)
            {
                this.CreateShell();
            }

            this.Container.GetExportedValue<IModuleManager>().Run();

            if(isLoadAvalonLayout)
            {
                this._dockLayout.LoadLayout();
            }
        }

        /// <summary>
        /// Kept apart from RunBootstrapper so that a run without a shell never loads the window's types.
        /// </summary>
        private void CreateShell()
        {
            var shell = new ShellWindow { Title = this._name, DataContext = this._dockLayout };
            if(Application.Current != null)
            {
                Application.Current.MainWindow = shell;
            }
            shell.Show();
        }

        #endregion
    }
}
