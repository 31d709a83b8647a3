using Solrovan;
using Solrovan.Plugins;

/// <summary>
/// Settings of plugin sites, kept by the station's configuration: the shared scope in its shared
/// settings under PLUGINS, every other scope in the settings node of the site's id.
/// </summary>
public static class SiteHelper
{
	public static IValueContainer GetSettingsNode(string unique_id, SettingsScope scope)
	{
		if (scope == SettingsScope.PluginShared)
		{
			return SolrovanEnvironment.ConfigurationImpl.GetSharedSettings().GetSharedSettings().CreateNode("PLUGINS\\" + unique_id, "");
		}
		return SolrovanEnvironment.ConfigurationImpl.GetSettingsNode(typeof(IPluginSite), unique_id);
	}
}
