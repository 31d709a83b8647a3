/*
 * Looks up a state tree node by its path and expected node type.
 */
namespace StateTree.StateTreeSpace
{
    public interface IStateTreeFinder
    {
        IStateTreeNode Find(string path, StateTreeNodeType nodeType);
    }
}
