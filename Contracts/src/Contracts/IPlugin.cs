/*
 * Declares a plugin with a name, a title, a settable ID and name-based command execution, along
 * with metadata that adds a description and a category enum holding only Default.
 */
namespace Contracts
{
    public interface IPlugin
    {
        string Name { get; }
        string Title { get; }

        string PluginID { get; set; }

        void ExecuteCommand(string name, object param);
    }

    public interface IPluginMetadata
    {
        string Name { get; }
        string Title { get; }
        string Description { get; }
        PluginCategory Category { get; }
    }

    public enum PluginCategory
    {
        Default
    }
}
