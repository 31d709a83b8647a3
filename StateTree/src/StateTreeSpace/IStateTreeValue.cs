/*
 * A typed value node with a key and a Tag. For matrix cells, the WMI subscriber reads the row key
 * from Tag.
 */
using System;

namespace StateTree.StateTreeSpace
{
    public interface IStateTreeValue : IStateTreeNode, IStateTreeChange, IStateTreeParent
    {
        string Key { get; }
        object Value { get; set; }
        object Tag { get; set; }

        StateTreeVariableType ValueType { get; set; }
    }
}
