/*
 * Pairs a created plugin with its site. Importers collects each ImportedProperty that solveImport
 * bound to this plugin as an export.
 */
using System.Collections.Generic;

namespace Solrovan.Plugins
{
	public class PluginWithSite
	{
		public PluginWithSite(IBasePlugin p, IPluginSite s)
		{
			this.CreatedPlugin = p;
			this.PluginSite = s;
			this.ConfigFinishedCalled = false;
			this.Export = false;
			this.Importers = new List<ImportedProperty>();
		}

		internal bool ConfigFinishedCalled;

		internal bool Export;

		internal List<ImportedProperty> Importers;

		public IBasePlugin CreatedPlugin;

		public IPluginSite PluginSite;
	}
}
