using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using D23API;
using EventSystem;
using Solrovan;
using Solrovan.Actions;
using Solrovan.DbImport;
using Solrovan.Events;
using Solrovan.ExtProperty;
using Solrovan.Plugins;
using Solrovan.Sys;
using SolrovanEngine;

namespace StationHost
{
    /// <summary>
    /// The station's start: it sets the environment, defines the extension points, creates the
    /// kernel plug-ins and the plug-ins of the configuration, and shuts them down. It is the plug-in
    /// manager that the plug-ins reach through SolrovanEnvironment.PluginManagerImpl.
    /// </summary>
    public class Station : IPluginManager, IApplicationLifetimeEvents, IServiceFactory
    {
        /// <summary>
        /// The extension points of the station and the interface their extenders implement.
        /// </summary>
        static readonly Dictionary<string, Type> PointTypes = new Dictionary<string, Type>
        {
            { "KernelPlugins", typeof(IBasePlugin) },
            { "MainMenu", typeof(IActionExtender) },
            { "MainHotKeys", typeof(IActionExtender) },
            { "ElemProperties", typeof(IPropertyWnd) },
            { "MediaElemFields", typeof(IExtPropertyProvider) },
            { "Schedule.ItemContextMenu", typeof(IActionExtender) },
            { "Mdb.ItemContextMenu", typeof(IActionExtender) },
            { "Mdb.DeletedItemsContextMenu", typeof(IActionExtender) },
            { "ScheduleEditorExtender", typeof(IActionExtender) },
            { "BlockHandlerPropertyEditorExtender", typeof(IPropertyWnd) },
            { "DbImportPOP3Preprocessors", typeof(IDbImportPreprocessor) },
            { "DbImportFilePreprocessors", typeof(IDbImportPreprocessor) },
        };

        static readonly Dictionary<string, ExtensionPoint> Points = new Dictionary<string, ExtensionPoint>();

        readonly StationConfig _config;
        readonly List<IServiceFactory> _serviceFactories = new List<IServiceFactory>();
        D23API.ServiceProvider _serviceProvider;
        int _mainStationStatus;

        public readonly List<PluginWithSite> Plugins = new List<PluginWithSite>();
        public ExtensionPointInstance KernelPlugins { get; private set; }
        public ExtensionPointInstance MainMenu { get; private set; }
        public SynchronizationContext MainThreadContext { get; private set; }
        public Form MainWindow { get; set; }

        public event Action ConfigFinished;
        public event Action ApplicationShutdownBegins;
        public event Action ApplicationShutdown;

        public Station(string config_file)
        {
            _config = StationConfig.Load(config_file);
        }

        /// <summary>
        /// The environment and the extension points are set once in a process.
        /// </summary>
        void SetEnvironment()
        {
            if (SolrovanEnvironment.PluginManagerImpl != null)
                return;
            if (_config.PluginsDir != null)
                AppDomain.CurrentDomain.AssemblyResolve += (s, args) =>
                {
                    string file = Path.Combine(_config.PluginsDir, new AssemblyName(args.Name).Name + ".dll");
                    return File.Exists(file) ? Assembly.LoadFrom(file) : null;
                };
            D23Environment.EventManagerImpl = new D3EventManager();
            D23Environment.DebugLogImpl = new ConsoleDebugLog();
            var engine = new StationEngine(_config.EngineFile);
            SolrovanEnvironment.ConfigurationImpl = engine.Configuration;
            SolrovanEnvironment.AdministrationImpl = engine.Administration;
            SolrovanEnvironment.MdbEngineImpl = engine.MediaBase;
            SolrovanEnvironment.MediaProcessorImpl = engine.MediaProcessor;
            SolrovanEnvironment.FentetorChronosImpl = engine.Chronos;
            SolrovanEnvironment.ScheduleManagerImpl = engine.ScheduleManager;
            SolrovanEnvironment.DmManagerImpl = engine.DmManager;
            SolrovanEnvironment.FsImpl = engine.FileSys;
            ReportHost.Join(engine.Reports);
            SolrovanEnvironment.PluginManagerImpl = this;
            SolrovanEnvironment.Init();
            // After Init: the sender logs at once when the settings hold no valid SMTP server.
            SolrovanEnvironment.EmailSenderImpl = new Solrovan.Plugins.EmailSender.EmailSender(new SmtpSettingsReader());
            PluginManager.Init(SiteHelper.GetSettingsNode("PluginManager", SettingsScope.PluginShared));
            foreach (KeyValuePair<string, Type> point in PointTypes)
                Points.Add(point.Key, new ExtensionPoint(point.Key, point.Value));
        }

        /// <summary>
        /// All named assemblies are searched for extenders before the kernel plug-ins are created;
        /// an assembly that is missing or whose types do not load, and a plug-in that fails to
        /// start or that the licence check refuses, is logged and left out.
        /// </summary>
        public void Start()
        {
            MainThreadContext = SynchronizationContext.Current;
            SetEnvironment();
            foreach (string name in _config.Assemblies.Concat(_config.Plugins.Select(p => p.Assembly)))
                try
                {
                    PluginManager.SearchForExtentions(Assembly.Load(name));
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // Under Mono the types of an assembly that use WPF do not load.
                    DebugLog.DoDbgLog("MAIN", "Station", "Assembly " + name + " not searched for extenders: " + ex.LoaderExceptions[0].Message, EVT_LOG_TYPE.DL_WARN);
                }
                catch (FileNotFoundException ex)
                {
                    DebugLog.DoDbgLog("MAIN", "Station", "Assembly " + name + " not loaded: " + ex.Message, EVT_LOG_TYPE.DL_ERROR);
                }
            KernelPlugins = Points["KernelPlugins"].CreateInstance("Kernel");
            foreach (PluginEntry entry in _config.Plugins)
            {
                try
                {
                    var site = new StationSite(entry.Id, this, entry);
                    AddPlugin(entry, PluginManager.CreatePluginObject(entry.Assembly, entry.Class, site, new List<Type> { typeof(IBasePlugin) }), site);
                }
                catch (LicenseException ex)
                {
                    DebugLog.DoDbgLog("MAIN", "Station", "Plug-in " + entry.Id + " (" + entry.Class + ") refused: " + ex.Message, EVT_LOG_TYPE.DL_WARN);
                }
                catch (Exception ex)
                {
                    FentetorException.AssertAndLog("Plug-in " + entry.Id + " not started", ex);
                }
            }
            PluginManager.FinishConfig();
            if (ConfigFinished != null) ConfigFinished();
            // The set is named "Service": menu extenders know their site as "MainMenu.Service-<type>".
            MainMenu = Points["MainMenu"].CreateInstance("Service");
            new Thread(AnnounceInitComplete) { IsBackground = true, Name = "SYS_INIT_COMPLETE" }.Start();
        }

        /// <summary>
        /// Takes a created plug-in of the configuration (its site has handed it its config lines).
        /// </summary>
        internal void AddPlugin(PluginEntry entry, IBasePlugin plugin, StationSite site)
        {
            Plugins.Add(new PluginWithSite(plugin, site));
        }

        /// <summary>
        /// Hands a plug-in of the configuration its config lines, before its ConfigFinished (the
        /// plug-in manager calls ConfigFinished at once for a plug-in created after the start).
        /// </summary>
        internal void Configure(PluginEntry entry, IBasePlugin plugin)
        {
            foreach (string[] line in entry.Lines)
            {
                var member = plugin as IConfigMember;
                if (member == null || !member.ProcessConfig(line))
                    DebugLog.DoDbgLog("MAIN", "Station", entry.Id + ": config line not processed: " + string.Join(" ", line), EVT_LOG_TYPE.DL_WARN);
            }
        }

        /// <summary>
        /// Tells the plug-ins that wait for the end of the start (the task scheduler) over the event
        /// bus; asked again each second while the event server is not reached or nobody has
        /// subscribed yet, for a minute at most.
        /// </summary>
        static void AnnounceInitComplete()
        {
            for (int i = 0; i < 60; i++)
            {
                IEvent evt = EventManager.CreateFentetorEvent();
                evt.Type = "SYS_INIT_COMPLETE";
                if (EventManager.SendEvent(evt) != null)
                    return;
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Shuts down the menu extenders, the plug-ins of the configuration (the last first) and
        /// the kernel plug-ins, then saves the private parameters.
        /// </summary>
        public void Stop()
        {
            if (ApplicationShutdownBegins != null) ApplicationShutdownBegins();
            MainMenu.Close();
            for (int i = Plugins.Count - 1; i >= 0; i--)
                PluginManager.ShutdownPluginWithSite(Plugins[i].CreatedPlugin, Plugins[i].PluginSite);
            Plugins.Clear();
            KernelPlugins.Close();
            if (ApplicationShutdown != null) ApplicationShutdown();
            SolrovanEnvironment.ConfigurationImpl.SavePrivateParameters();
        }

        public IExtensionPoint DefineExtensionPoint(string name, Type required_type)
        {
            return new ExtensionPoint(name, required_type);
        }

        public IBasePlugin CreatePlugin(Type plugin_type, IPluginSite site)
        {
            return PluginManager.CreatePluginByType(plugin_type, site);
        }

        public IBasePlugin ImportOne(Type type) { return PluginManager.ImportOne(type); }

        public void Export(Type type, IBasePlugin what) { PluginManager.Export(type, what); }

        public object CompositeImport(Type type) { return PluginManager.CompositeImport(type); }

        public void ToggleFullScreen(IntPtr plugin)
        {
            if (MainWindow == null) return;
            bool full = MainWindow.FormBorderStyle == FormBorderStyle.None;
            MainWindow.FormBorderStyle = full ? FormBorderStyle.Sizable : FormBorderStyle.None;
            MainWindow.WindowState = full ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        public int GetMainStationStatus() { return _mainStationStatus; }

        public void SetMainStationStatus(int state) { _mainStationStatus = state; }

        public IServiceProvider ServiceProviderInstance
        {
            get { return _serviceProvider ?? (_serviceProvider = new D23API.ServiceProvider(this)); }
        }

        public void AddServiceFactory(IServiceFactory factory) { lock (_serviceFactories) _serviceFactories.Add(factory); }

        public void RemoveServiceFactory(IServiceFactory factory) { lock (_serviceFactories) _serviceFactories.Remove(factory); }

        /// <summary>The first of the added factories that builds the type.</summary>
        public object Construct(Type type)
        {
            lock (_serviceFactories)
                foreach (IServiceFactory f in _serviceFactories)
                {
                    object service = f.Construct(type);
                    if (service != null) return service;
                }
            return null;
        }
    }
}
