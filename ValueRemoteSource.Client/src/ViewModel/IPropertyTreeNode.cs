/*
 * Members shared by tree nodes: editable name and value, read-only option and type.
 */
namespace ValueRemoteSource.Client.ViewModel
{
    internal interface IPropertyTreeNode
    {
        string Name { get; set; }

        string Option { get; }

        string Type { get; }

        string Value { get; set; }
    }
}
