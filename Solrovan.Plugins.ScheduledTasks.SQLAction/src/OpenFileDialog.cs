/*
 * Declares an empty class with no members in the plugin's namespace.
 */
namespace Solrovan.Plugins.ScheduledTasks {
    class OpenFileDialog {
    }
}
