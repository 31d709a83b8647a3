/*
 * Value container that can delete all values, all nodes, or a single one by name.
 */
namespace Solrovan
{
    public interface IValueContainerEditable : IValueContainer
    {
        void DeleteAllValues();
        void DeleteAllNodes();

        void DeleteNode(string name);
        void DeleteValue(string name);
    }
}
