/*
 * Static registry that creates plugin objects with their sites, keeps named extension points with
 * their extender types, wires Importing properties to exported plugins and tracks disabled
 * component types. SearchForExtentions scans each assembly once, records component info and, for
 * enabled types, registers exports and extenders. Extension point instances are then built from
 * those extenders and closed in reverse order. Registry changes run under a Lock on the
 * ExtensionPoints dictionary. Failures of single plugins or types are mostly logged through
 * AssertAndLog, so the remaining ones still proceed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Solrovan;
using Solrovan.Sys;
using Solrovan.Tests;

namespace Solrovan.Plugins
{
	public static partial class PluginManager
	{
		private static IPluginManager PluginManagerImpl;

		internal static ExtensionPoint KernelPluginsPoint;

		internal static ExtensionPointInstance KernelExtenders;

		/// <summary>
		/// License refusals pass through unchanged. Any other failure is wrapped with the assembly
		/// and class names, so the log shows which plugin failed.
		/// </summary>
		public static IBasePlugin CreatePluginObject(string assembly, string class_name, IPluginSite host, List<Type> base_types)
		{
			IBasePlugin result = null;
			Exception ex = null;
			result = null;
			try
			{
				result = PluginManager._CreatePluginObject(assembly, class_name, host, base_types);
			}
			catch (LicenseException)
			{
				throw;
			}
			catch (Exception ex2)
			{
				ex = ex2;
				throw new FentetorException("Can't create object. Assembly:" + assembly + ", class:" + class_name, ex);
			}
			return result;
		}

		public static IBasePlugin CreatePluginByType(Type plugtype, IPluginSite host)
		{
			IBasePlugin result = PluginManager._CreatePluginObject(plugtype, host);
			return result;
		}

		/// <summary>
		/// Gives the plugin an OrphanPluginSite keyed by id, so it has settings but no real host;
		/// creation exceptions propagate unwrapped.
		/// </summary>
		public static IBasePlugin CreateOrphanPlugin(string id, string assembly, string class_name, List<Type> base_types)
		{
			IPluginSite site = null;
			site = new OrphanPluginSite(id);
			IBasePlugin result = PluginManager._CreatePluginObject(assembly, class_name, site, base_types);
			return result;
		}

		/// <summary>
		/// The type name is read before shutdown so the log can name the plugin; for a null plugin
		/// it stays empty. Exceptions are logged, not rethrown.
		/// </summary>
		private static void ShutdownPluginSafe(IBasePlugin plugin_to_stop)
		{
			string id = null;
			Exception ex = null;
			id = "";
			try
			{
				if (plugin_to_stop != null)
				{
					id = plugin_to_stop.GetType().FullName;
				}
				PluginManager.ShutdownPlugin(plugin_to_stop);
			}
			catch (Exception ex2)
			{
				ex = ex2;
				FentetorException.AssertAndLog("Exception during plugin shutdown:" + id, ex);
			}
		}

		/// <summary>
		/// A multi-plugin site is told which plugin stops, and a plain site gets the parameterless
		/// call. A failing notification is logged and does not prevent ShutdownPlugin, whose own
		/// exceptions propagate.
		/// </summary>
		public static void ShutdownPluginWithSite(IBasePlugin plugin_to_stop, IPluginSite site)
		{
			IMultiPluginSite multi = null;
			Exception ex = null;
			try
			{
				multi = (site as IMultiPluginSite);
				if (multi != null)
				{
					multi.OnShutdownPlugin(plugin_to_stop);
				}
				else
				{
					site.OnShutdownPlugin();
				}
			}
			catch (Exception ex2)
			{
				ex = ex2;
				FentetorException.AssertAndLog("OnShutdownPlugin failed for:" + plugin_to_stop.GetType().ToString(), ex);
			}
			PluginManager.ShutdownPlugin(plugin_to_stop);
		}

		/// <summary>
		/// Builds one instance and gives every registered extender type its own plugin, each with a
		/// site bound to that instance.
		/// </summary>
		public static ExtensionPointInstance CreateExtensionPointInstance(ExtensionPoint epoint, string uid)
		{
			ExtenderInfo ext_info = null;
			ExtensionPointInstance epi = null;
			ext_info = null;
			Exception ex = null;
			IBasePlugin new_plugin = null;
			ex = null;
			epi = new ExtensionPointInstance(epoint, uid);
			foreach (ExtenderInfo extenderInfo in epoint.ExtendersInfo)
			{
				ext_info = extenderInfo;
				new_plugin = null;
				try
				{
					// The site id is the full type name with + replaced by ., so the nested type
					// Outer+Inner gets Outer.Inner.
					new_plugin = PluginManager.CreatePluginByType(ext_info.ExtenderType, new SiteForMultipluginSite(epi, ext_info.ExtenderType.FullName.Replace("+", ".")));
				}
				catch (LicenseException refused)
				{
					DebugLog.DoDbgLog("MAIN", "PluginManager", "EP " + epoint.Name + ": extender refused: " + refused.Message, EVT_LOG_TYPE.DL_WARN);
				}
				catch (Exception ex2)
				{
					ex = ex2;
					FentetorException.AssertAndLog(string.Concat(new string[]
					{
						"EP ",
						epoint.Name,
						": Failed to create extender object:",
						ext_info.ExtenderType.FullName
					}), ex);
				}
			}
			return epi;
		}

		internal static void solveImport(PluginWithSite exported, ImportedProperty target)
		{
			target.ResolveImport(exported.CreatedPlugin);
			exported.Importers.Add(target);
		}

		/// <summary>
		/// Exporters publish first. Then each instance property, public or not, that declares
		/// Importing exactly once without inheritance is resolved at once if importOne finds an
		/// export for its type; otherwise it is queued in Imports as pending.
		/// </summary>
		internal static void checkForImports(IBasePlugin target)
		{
			PropertyInfo curr_prop = null;
			int i = 0;
			PluginWithSite found_export = null;
			PropertyInfo[] all_props = null;
			IExporting exporting = null;
			all_props = null;
			curr_prop = null;
			object[] attrs = null;
			found_export = null;
			exporting = (target as IExporting);
			if (exporting != null)
			{
				exporting.Export();
			}
			all_props = target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			for (i = 0; i < all_props.Length; i++)
			{
				curr_prop = all_props[i];
				attrs = curr_prop.GetCustomAttributes(typeof(Importing), false);
				if (attrs.Length == 1)
				{
					found_export = PluginManager.importOne(curr_prop.PropertyType);
					if (found_export != null)
					{
						PluginManager.solveImport(found_export, new ImportedProperty(target, curr_prop));
					}
					else
					{
						PluginManager.Imports.Add(new ImportedProperty(target, curr_prop));
					}
				}
			}
		}

		/// <summary>
		/// An existing defined point counts as a duplicate: it is asserted and kept. An existing
		/// undefined point is a placeholder from DefineExtender, so ep replaces it, is defined and
		/// takes over its extenders. A new name is stored and asserted if ep is not yet defined.
		/// </summary>
		public static void DefineExtensionPoint(ExtensionPoint ep)
		{
			using (new Lock(PluginManager.ExtensionPoints))
			{
				ExtensionPoint previous_definition = null;
				if (PluginManager.ExtensionPoints.TryGetValue(ep.Name, out previous_definition))
				{
					if (previous_definition.IsDefined())
					{
						FentetorException.AssertAndLog("EP with same name already defined:" + ep.Name, null);
					}
					else
					{
						PluginManager.ExtensionPoints[ep.Name] = ep;
						ep.Define();
						ep.CopyExtenders(previous_definition);
					}
				}
				else
				{
					PluginManager.ExtensionPoints[ep.Name] = ep;
					if (!ep.IsDefined())
					{
						FentetorException.AssertAndLog("Point is not defined", null);
					}
				}
			}
		}

		/// <summary>
		/// A missing name gets an undefined placeholder that collects extenders until
		/// DefineExtensionPoint supplies the real point, so extenders may register before their
		/// point exists.
		/// </summary>
		public static void DefineExtender(string point_name, ExtenderInfo ei)
		{
			using (new Lock(PluginManager.ExtensionPoints))
			{
				ExtensionPoint ep = null;
				PluginManager.ExtensionPoints.TryGetValue(point_name, out ep);
				if (ep != null)
				{
					ep.AddExtender(ei);
				}
				else
				{
					ep = new ExtensionPoint(point_name);
					PluginManager.ExtensionPoints[ep.Name] = ep;
					ep.AddExtender(ei);
				}
			}
		}

		/// <summary>
		/// The assembly goes into OnceLoaded before scanning, so a scan that fails is not retried.
		/// </summary>
		public static void SearchForExtentions(Assembly ass)
		{
			Type[] types = null;
			Type type = null;
			using (new Lock(PluginManager.ExtensionPoints))
			{
				if (!PluginManager.OnceLoaded.Contains(ass))
				{
					PluginManager.OnceLoaded.Add(ass);
					try
					{
						types = ass.GetExportedTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						// A runtime without a library that some types name (WPF under Mono) still gives
						// the other types to search.
						types = Array.FindAll(e.Types, t => t != null && t.IsVisible);
					}
					foreach (Type type2 in types)
					{
						type = type2;
						try
						{
							object[] attrs = type.GetCustomAttributes(true);
							foreach (object obj in attrs)
							{
								Extender ext_attr = obj as Extender;
								Exporting exp_attr = obj as Exporting;
								// Each Extender or Exporting attribute is handled on its own. A
								// type carrying both passes through twice, and
								// AddToKnownComponents ignores the repeat.
								if (ext_attr == null && exp_attr == null)
								{
								}
								else
								{
									PluginManager.AddToKnownComponents(type);
									// Disabled types are still listed as known components but
									// register no export or extender.
									if (PluginManager.IsTypeEnabled(type))
									{
										if (exp_attr != null)
										{
											PluginManager.ComposeManager.AddExport(exp_attr, type);
										}
										if (ext_attr != null)
										{
											PluginManager.DefineExtender(ext_attr.ExtensionPointName, new ExtenderInfo(type));
										}
									}
								}
							}
						}
						catch (Exception ex)
						{
							FentetorException.AssertAndLog("Exception when searching extensions in type:" + type.ToString(), ex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Plugins are copied out first so that shutdown does not run while ep is being enumerated.
		/// They are then stopped in reverse, so A, B, C stop as C, B, A; an exception stops the
		/// rest.
		/// </summary>
		public static void CloseExtensionPoint(ExtensionPointInstance ep)
		{
			List<IBasePlugin> to_close = null;
			int i = 0;
			to_close = new List<IBasePlugin>();
			foreach (object obj in ep)
			{
				IBasePlugin plug = (IBasePlugin)obj;
				to_close.Add(plug);
			}
			for (i = to_close.Count - 1; i >= 0; i--)
			{
				PluginManager.ShutdownPlugin(to_close[i]);
			}
			to_close.Clear();
		}

		/// <summary>
		/// Each value under DISABLED_TYPES is keyed by a type's full name, and its loaded bool
		/// overwrites any existing entry.
		/// </summary>
		internal static void LoadProfile(IValueContainer manager_settings_node)
		{
			IValueContainer dis_node = manager_settings_node.FindNode("DISABLED_TYPES");
			if (dis_node != null)
			{
				foreach (object obj in dis_node.Values)
				{
					IValue val = (IValue)obj;
					PluginManager.TypeEnambleInfo[val.Name] = D3API.Common.ValueContainer.VCLoader.Load(dis_node, val.Name, true);
				}
			}
		}

		/// <summary>
		/// Types absent from the table count as enabled; listed types use their stored flag.
		/// </summary>
		internal static bool IsTypeEnabled(Type type)
		{
			bool result = false;
			bool enabled = false;
			bool result2;
			if (!PluginManager.TypeEnambleInfo.TryGetValue(type.FullName, out enabled))
			{
				result2 = true;
			}
			else
			{
				result = enabled;
				result2 = enabled;
			}
			return result2;
		}

		/// <summary>
		/// Returns the previous state, true for an unlisted type, then marks the type disabled: the
		/// first call gives true, the second false.
		/// </summary>
		internal static bool DisableType(Type type)
		{
			bool result = true;
			if (PluginManager.TypeEnambleInfo.ContainsKey(type.FullName))
			{
				result = PluginManager.TypeEnambleInfo[type.FullName];
			}
			PluginManager.TypeEnambleInfo[type.FullName] = false;
			return result;
		}

		/// <summary>
		/// Removing the entry restores the default enabled state. The result tells whether an entry
		/// existed, so a disabled type gives true and an unlisted one false.
		/// </summary>
		internal static bool EnableType(Type type)
		{
			bool result = PluginManager.TypeEnambleInfo.Remove(type.FullName);
			return result;
		}

		internal static bool IsKnownComponent(Type type)
		{
			bool result = PluginManager.FindComponentInfo(type) != null;
			return result;
		}

		internal static void AddToKnownComponents(Type type)
		{
			SolrovanComponentInfo dci = null;
			if (!PluginManager.IsKnownComponent(type))
			{
				dci = PluginManager.CreateComponentInfo(type);
				if (dci != null)
				{
					PluginManager.KnownComponents.Add(dci);
				}
			}
		}

		internal static SolrovanComponentInfo FindComponentInfo(Type type)
		{
			SolrovanComponentInfo ihh_type = null;
			foreach (IPlugComponent plugComponent in PluginManager.KnownComponents)
			{
				ihh_type = (SolrovanComponentInfo)plugComponent;
				if (ihh_type.ComponentType.Equals(type))
				{
					return ihh_type;
				}
			}
			return null;
		}

		/// <summary>
		/// The enabled flag is passed as a value when the info is created.
		/// </summary>
		internal static SolrovanComponentInfo CreateComponentInfo(Type type)
		{
			if (type == null)
			{
				return null;
			}
			SolrovanComponentInfo cret = new SolrovanComponentInfo(type, PluginManager.IsTypeEnabled(type), global::ScriptAssembly.GetAllowedCount(type, null), global::ScriptAssembly.GetDependsFrom(type));
			return cret;
		}

		/// <summary>
		/// CreatedPlugins starts null and must be assigned before this runs; the result is always
		/// 0.
		/// </summary>
		internal static uint RunPluginTests()
		{
			IBasePlugin plg = null;
			foreach (PluginWithSite pluginWithSite in PluginManager.CreatedPlugins)
			{
				plg = pluginWithSite.CreatedPlugin;
				PluginsTestRunner.Test(plg, false);
			}
			return 0;
		}

		public static object CompositeImport(Type import_type)
		{
			object result = PluginManager.ComposeManager.Import(import_type);
			return result;
		}

		private static List<Assembly> OnceLoaded = new List<Assembly>();

		/// <summary>
		/// Extension points by name. The dictionary is also passed to Lock to guard registry
		/// changes.
		/// </summary>
		private static Dictionary<string, ExtensionPoint> ExtensionPoints = new Dictionary<string, ExtensionPoint>();

		private static List<ImportedProperty> Imports = new List<ImportedProperty>();

		private static List<IPlugComponent> KnownComponents = new List<IPlugComponent>();

		/// <summary>
		/// Maps a type's full name to its enabled flag; a missing key means enabled.
		/// </summary>
		private static Dictionary<string, bool> TypeEnambleInfo = new Dictionary<string, bool>();

		private static CompositionManager ComposeManager = new CompositionManager();

		internal static List<PluginWithSite> CreatedPlugins = null;

		internal static bool ShutedDown = false;

		internal static IValueContainer SharedGlobalSettings = null;
	}
}
