using System;
using System.Collections.Generic;
using System.Reflection;
using Solrovan;

namespace Solrovan.Plugins
{
	/// <summary>
	/// The part of the plugin manager that the native engine held: start and stop of the manager,
	/// creation and shutdown of one plugin, exports and the end of configuration.
	/// </summary>
	public static partial class PluginManager
	{
		private static Dictionary<Type, PluginWithSite> Exports = new Dictionary<Type, PluginWithSite>();

		private static bool ConfigIsFinished = false;

		/// <summary>
		/// Starts the manager with its settings node (DISABLED_TYPES lists the types turned off).
		/// </summary>
		public static void Init(IValueContainer manager_settings_node)
		{
			if (CreatedPlugins == null)
			{
				CreatedPlugins = new List<PluginWithSite>();
			}
			SharedGlobalSettings = manager_settings_node;
			if (manager_settings_node != null)
			{
				LoadProfile(manager_settings_node);
			}
		}

		/// <summary>
		/// The assembly is loaded by name (the program folder, then the folders the host resolves)
		/// and searched for extenders before the class is created.
		/// </summary>
		private static IBasePlugin _CreatePluginObject(string assembly, string class_name, IPluginSite host, List<Type> base_types)
		{
			Assembly ass = Assembly.Load(assembly);
			SearchForExtentions(ass);
			Type type = ass.GetType(class_name, true);
			if (base_types != null)
			{
				foreach (Type base_type in base_types)
				{
					if (!base_type.IsAssignableFrom(type))
					{
						throw new FentetorException("Class " + class_name + " does not implement " + base_type.FullName);
					}
				}
			}
			return _CreatePluginObject(type, host);
		}

		private static IBasePlugin _CreatePluginObject(Type plugtype, IPluginSite host)
		{
			CheckLicense(plugtype, host);
			return CreateLicensedPluginObject(plugtype, host);
		}

		/// <summary>
		/// The licence check of creation: a type that its licence allows no instance of is not
		/// created, nor is a type the user turned off.
		/// </summary>
		private static void CheckLicense(Type plugtype, IPluginSite host)
		{
			string what = plugtype.FullName + " (site " + host.UniqueId + ")";
			if (global::ScriptAssembly.GetAllowedCount(plugtype, null) == 0)
			{
				throw new LicenseException("No licence for " + what);
			}
			if (!IsTypeEnabled(plugtype))
			{
				throw new LicenseException("Turned off by the user: " + what, true);
			}
		}

		/// <summary>
		/// The part of creation that follows the licence check.
		/// </summary>
		internal static IBasePlugin CreateLicensedPluginObject(Type plugtype, IPluginSite host)
		{
			IBasePlugin plugin = (IBasePlugin)Activator.CreateInstance(plugtype);
			PluginWithSite created = new PluginWithSite(plugin, host);
			using (new Lock(CreatedPlugins))
			{
				CreatedPlugins.Add(created);
			}
			plugin.SetSite(host);
			host.OnCreatePlugin(plugin);
			checkForImports(plugin);
			// A plugin created after the configuration has ended gets its ConfigFinished at once.
			if (ConfigIsFinished)
			{
				CallConfigFinished(created);
			}
			return plugin;
		}

		private static void CallConfigFinished(PluginWithSite created)
		{
			IConfigPart part = created.CreatedPlugin as IConfigPart;
			if (part != null && !created.ConfigFinishedCalled)
			{
				created.ConfigFinishedCalled = true;
				part.ConfigFinished();
			}
		}

		/// <summary>
		/// Calls ConfigFinished once on every created plugin that is an IConfigPart.
		/// </summary>
		public static void FinishConfig()
		{
			ConfigIsFinished = true;
			foreach (PluginWithSite created in CreatedPlugins.ToArray())
			{
				CallConfigFinished(created);
			}
		}

		private static PluginWithSite FindCreated(IBasePlugin plugin)
		{
			using (new Lock(CreatedPlugins))
			{
				return CreatedPlugins.Find(p => p.CreatedPlugin == plugin);
			}
		}

		/// <summary>
		/// Shuts down a plugin this manager created and takes back what it exported; a plugin
		/// that is unknown or already shut down is left alone.
		/// </summary>
		public static void ShutdownPlugin(IBasePlugin plugin_to_stop)
		{
			PluginWithSite created = FindCreated(plugin_to_stop);
			if (created == null)
			{
				return;
			}
			using (new Lock(CreatedPlugins))
			{
				CreatedPlugins.Remove(created);
			}
			foreach (ImportedProperty importer in created.Importers)
			{
				importer.ClearImport();
			}
			foreach (KeyValuePair<Type, PluginWithSite> export in new List<KeyValuePair<Type, PluginWithSite>>(Exports))
			{
				if (export.Value == created)
				{
					Exports.Remove(export.Key);
				}
			}
			Imports.RemoveAll(i => i.Target == plugin_to_stop);
			plugin_to_stop.Shutdown();
		}

		/// <summary>
		/// Registers a created plugin under a type and fills the imports that wait for it.
		/// </summary>
		public static void Export(Type type, IBasePlugin what)
		{
			PluginWithSite created = FindCreated(what);
			if (created == null)
			{
				throw new FentetorException("Only a created plugin can be exported:" + what.GetType().FullName);
			}
			created.Export = true;
			Exports[type] = created;
			foreach (ImportedProperty waiting in Imports.FindAll(i => i.Property.PropertyType == type))
			{
				Imports.Remove(waiting);
				solveImport(created, waiting);
			}
		}

		internal static PluginWithSite importOne(Type type)
		{
			PluginWithSite found = null;
			Exports.TryGetValue(type, out found);
			return found;
		}

		public static IBasePlugin ImportOne(Type type)
		{
			PluginWithSite found = importOne(type);
			return found == null ? null : found.CreatedPlugin;
		}
	}
}
