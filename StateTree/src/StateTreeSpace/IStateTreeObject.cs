using System.Collections.Generic;
using System.Linq;

namespace StateTree.StateTreeSpace
{
    /// <summary>
    /// An object whose properties are value nodes. Enumerating it yields those values.
    /// </summary>
    public interface IStateTreeObject : IStateTreeNode, IStateTreeChange, IStateTreeParent, IStateTreeFinder, System.Collections.IEnumerable
    {       
        /// <summary>
        /// Create new StateTreeValue for node.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="variableType"></param>
        IStateTreeValue CreateProperty(string name, StateTreeVariableType variableType);

        /// <summary>
        /// Delete StateTreeValue from node.
        /// </summary>
        /// <param name="name"></param>
        void DeleteProperty(string name);
    }
}
