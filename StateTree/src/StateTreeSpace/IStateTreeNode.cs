using System;

namespace StateTree.StateTreeSpace
{
    /// <summary>
    /// Common members of every tree node.
    /// </summary>
    public interface IStateTreeNode : IStateTreeChange, IStateTreeParent
    {
        /// <summary>
        /// Identificator
        /// </summary>
        string ID { get; set; }

        /// <summary>
        /// Path to node in State Tree
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Type of node
        /// </summary>
        StateTreeNodeType NodeType { get; }
    }
}
