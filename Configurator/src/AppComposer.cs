/*
 * Builds a MEF container from the managed DLLs directly in the root folder and anywhere under its
 * Modules subfolder, then wires the program's shared services into it. The constructor resolves
 * the paths and builds the catalog. Run configures the container once and satisfies imports on a
 * root object. AddAssemblyCatalog extends the catalog later. Already loaded assemblies are reused,
 * ignored or already seen names are skipped, and types listed in the LeftOutParts setting are
 * filtered out.
 */
namespace Configurator
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Policy;

    using TORBEVIA.Core;
    using TORBEVIA.Diagnostics;

    using Debug = System.Diagnostics.Debug;

    public class AppComposer : IDisposable
    {
        #region Fields

        /// <summary>
        /// Set by every constructor, so with several instances it refers to the last one built;
        /// Dispose clears it only if it still refers to the disposed instance.
        /// </summary>
        public static AppComposer Current;

        public readonly CompositionContainer Container;

        /// <summary>
        /// RootPath plus "Modules"; optional, and searched in all subfolders, unlike RootPath,
        /// which is searched at top level only.
        /// </summary>
        public readonly string ModulesPath;
        public readonly string RootPath;

        /// <summary>
        /// Lower-case file names without extension that never enter the catalog, both in the
        /// startup scan and in AddAssemblyCatalog.
        /// </summary>
        private static HashSet<string> _ignoredAssemblies = new HashSet<string>()
                                                            {
                                                                "basic_k64",
                                                                "htmlagilitypack",
                                                                "htmlconvertor",
                                                                "keydll_7",
                                                                "apihelpers64",
                                                                "basic_m64",
                                                                "basic64",
                                                                "htmlagilitypack",
                                                                "htmlconvertor",
                                                                "keydll_6",
                                                                "d3.media.ffmpeg.x32",
                                                                "avcodec-57",
                                                                "avdevice-57",
                                                                "avfilter-6",
                                                                "avformat-57",
                                                                "avutil-55",
                                                                "postproc-54",
                                                                "swresample-2",
                                                                "swscale-4",
                                                                "hunspellx64",
                                                                "hunspellx86",
                                                                "echocanceller"
                                                            };

        /// <summary>The assemblies in the container's catalog, whatever catalog (filtered or not) holds each.</summary>
        private readonly HashSet<Assembly> _composedAssemblies = new HashSet<Assembly>();

        private bool _isDisposed;

        /// <summary>
        /// Makes Run act only once; later calls return at once, whatever root object they pass.
        /// </summary>
        private bool _isRun;

        #endregion

        #region Constructors

        /// <summary>
        /// A null or empty path means the application base directory, a relative one is combined
        /// with it, and a rooted one is kept; with base B, "plugins" gives B\plugins and
        /// ModulesPath B\plugins\Modules.
        /// </summary>
        public AppComposer(string rootPath = null)
        {
            if(string.IsNullOrEmpty(rootPath))
            {
                this.RootPath = AppDomain.CurrentDomain.BaseDirectory;
            }
            else if(!Path.IsPathRooted(rootPath))
            {
                this.RootPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, rootPath);
            }
            else
            {
                this.RootPath = rootPath;
            }
            this.ModulesPath = Path.Combine(this.RootPath, "Modules");

            // The catalog reads RootPath and ModulesPath, so both are assigned first; as a virtual
            // call from the constructor, an override runs before any derived constructor body.
            var catalog = this.CreateAggregateCatalog();
            this.Container = new CompositionContainer(catalog, true);
            Current = this;
        }
        #endregion
        #region Methods

        protected virtual AggregateCatalog CreateAggregateCatalog()
        {
            // Maps each loaded assembly's lower-case simple name to the assembly, so a DLL already
            // in the domain is reused instead of loaded again; of two loaded assemblies with one
            // name, the later one wins.
            var appAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            var appAssemblyNames = new Dictionary<string, Assembly>(appAssemblies.Length);
            foreach(var assembly in appAssemblies)
            {
                var name = assembly.GetName().Name.ToLower();
                appAssemblyNames[name] = assembly;
            }

            var leftOutParts = LeftOutParts();
            var checkedAssemblyNames = new HashSet<string>();
            var aggregateCatalog = new List<ComposablePartCatalog>();
            // The root folder is scanned before Modules, so when a name appears in both, the root
            // copy is composed and the other is skipped as already checked.
            string[] validPaths = {this.RootPath, this.ModulesPath};
            foreach(var path in validPaths)
            {
                if(path == this.ModulesPath && !Directory.Exists(path))
                {
                    continue;
                }
                SearchOption searchOpt = path == this.ModulesPath ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                var fileNames = Directory.EnumerateFiles(path, "*.dll", searchOpt);
                foreach(var file_name in fileNames)
                {
                    var simple_name = Path.GetFileNameWithoutExtension(file_name).ToLower();
                    if(_ignoredAssemblies.Contains(simple_name))
                    {
                        continue;
                    }
                    // Names are compared lower-cased, so Foo.dll and foo.DLL in different folders
                    // count as one.
                    if(checkedAssemblyNames.Contains(simple_name))
                    {
                        continue;
                    }
                    try
                    {
                        Assembly assembly;
                        if(!appAssemblyNames.TryGetValue(simple_name, out assembly))
                        {
                            var assemblyName = AssemblyName.GetAssemblyName(file_name);
                            assembly = AppDomain.CurrentDomain.Load(assemblyName);
                        }
                        var catalog = new AssemblyCatalog(assembly);
                        // Recorded before filtering, so AddAssemblyCatalog later refuses this
                        // assembly even if some of its parts were filtered out.
                        this._composedAssemblies.Add(assembly);
                        // With no left-out parts the catalog goes in unfiltered; otherwise every
                        // part whose type full name is in the set is dropped, e.g. setting
                        // "A.Foo;A.Bar" keeps all parts of the assembly except A.Foo and A.Bar.
                        aggregateCatalog.Add(leftOutParts.Count == 0 ? (ComposablePartCatalog)catalog
                            : catalog.Filter(p => !leftOutParts.Contains(System.ComponentModel.Composition.ReflectionModel.ReflectionModelServices.GetPartType(p).Value.FullName)));
                    }
                    catch(FileNotFoundException e)
                    {
                        LoadExceptionHandler(e);

                        // A missing file stops the whole scan; for one particular file name, a
                        // plain exception with a fixed message is thrown in place of the original.
                        var new_e = string.Equals(e.FileName, "d2integration64.dll", StringComparison.CurrentCultureIgnoreCase) ? new Exception("Could not load KeyDll_7.dll!") : e;
                        throw new_e;
                    }
                    catch(BadImageFormatException e)
                    {
                        // A file that is not a managed assembly is only logged; its name is still
                        // marked as checked below, so a same-named file under Modules is not
                        // tried.
                        LoadExceptionHandler(e);
                    }
                    checkedAssemblyNames.Add(simple_name);
                }
            }

            return new AggregateCatalog(aggregateCatalog);
        }

        /// <summary>
        /// Writes the expanded exception to stderr only in interactive sessions; as a service
        /// nothing is written.
        /// </summary>
        /// <summary>
        /// The parts (full type names, separated by ';') that the program's setting LeftOutParts keeps out of the
        /// composition, such as device factories of a machine without the devices.
        /// </summary>
        private static HashSet<string> LeftOutParts()
        {
            // A missing setting yields an empty set; entries are split on ';' with empty ones
            // dropped and then trimmed, so "A.Foo; A.Bar;" gives {"A.Foo", "A.Bar"}.
            var setting = System.Configuration.ConfigurationManager.AppSettings["LeftOutParts"] ?? string.Empty;
            return new HashSet<string>(setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()));
        }

        private static void LoadExceptionHandler(Exception e)
        {
            var text = CommonUtils.Log.Helpers.ExceptionExpander.Expand(e);
            if(Environment.UserInteractive)
            {
                Console.Error.WriteLine(text);
            }
        }

        /// <summary>
        /// Order matters: the event manager is installed before the environment is initialized, the
        /// settings manager runs before the trace listener is initialized and composed, and the
        /// container exports itself last so that parts composed afterwards can import it.
        /// </summary>
        public virtual void ConfigureContainer()
        {
            var eventManager = this.Container.GetExportedValue<Solrovan.Events.IEventManager>();
            if(eventManager != null)
            {
                Solrovan.Events.EventManager.Implementation = eventManager;
                Solrovan.D23Environment.EventManagerImpl = eventManager;
            }
            Solrovan.D23Environment.DebugLogImpl = new D2XPlayer.SysDebugLog();
            Solrovan.D23Environment.Init();

            var settingsManager = this.Container.GetExportedValue<SettingsManager>();
            settingsManager?.Run();
            D3TraceListener.Initialize();
            AttributedModelServices.SatisfyImportsOnce(this.Container, TORBEVIA.Diagnostics.D3TraceListener.GetD3TraceListener);

            AttributedModelServices.ComposeExportedValue(this.Container, this.Container);
        }
        /// <summary>
        /// Adds a catalog at runtime unless its assembly is ignored or already in the container's catalog.
        /// Assumes the container was built over an AggregateCatalog.
        /// </summary>
        public virtual void AddAssemblyCatalog(AssemblyCatalog p)
        {
            // Runtime additions pass through the same ignore list as the startup scan but are not
            // filtered by LeftOutParts.
            var name = p.Assembly.GetName().Name.ToLower();
            if(_ignoredAssemblies.Contains(name))
            {
                return;
            }
            var aggCatalog = (AggregateCatalog)this.Container.Catalog;
            // HashSet.Add returns false for an assembly already composed, at startup or by an
            // earlier call, so each assembly's catalog enters the aggregate once.
            if(this._composedAssemblies.Add(p.Assembly))
            {
                aggCatalog.Catalogs.Add(p);
            }
        }

        /// <summary>
        /// Imports on the root object are satisfied once, after ConfigureContainer; the object
        /// itself is not registered as an export.
        /// </summary>
        public void Run(object app_root)
        {
            if(this._isRun)
            {
                return;
            }
            this._isRun = true;

            this.ConfigureContainer();

            if(app_root != null)
            {
                AttributedModelServices.SatisfyImportsOnce(this.Container, app_root);
            }
        }

        public void Dispose()
        {
            if(this._isDisposed)
            {
                return;
            }
            this._isDisposed = true;

            Console.WriteLine("{0}Shuting down...{0}", Environment.NewLine);
            // The trace listener is disposed before the container.
            D3TraceListener.GetD3TraceListener.Dispose();
            this.Container.Dispose();
            if(Current == this)
            {
                Current = null;
            }
        }

        #endregion
    }
}
