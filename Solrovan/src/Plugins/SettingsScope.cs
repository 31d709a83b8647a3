/*
 * Selects a plugin's personal (1) or shared (2) settings node.
 */
namespace Solrovan.Plugins
{
    public enum SettingsScope
    {
        PluginPersonal = 1,
        PluginShared = 2,
    }
}
