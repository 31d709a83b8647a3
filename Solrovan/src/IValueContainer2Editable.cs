namespace Solrovan
{
    /// <summary>
    /// A value tree that can be both extended (IValueContainer2) and pruned
    /// (IValueContainerEditable), as the engine's parameter trees are.
    /// </summary>
    public interface IValueContainer2Editable : IValueContainer2, IValueContainerEditable
    {
    }
}
