using System;

namespace StateTree.StateTreeSpace
{
    /// <summary>
    /// Типы StateTree.
    /// </summary>
    public enum StateTreeNodeType
    { None, NodeNamespace, NodeObject, NodeValue, NodeMatrix, NodeLog }

    /// <summary>
    /// Типы значений, доступных в StateTree.
    /// </summary>
    public enum StateTreeVariableType
    { None, String, Int, Long, Double, Bool, DateTime }
}
