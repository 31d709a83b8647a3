using System;

namespace Solrovan.Practices.Prism.Extender.ICSharpCodeTreeView {
    /// <summary>
    /// Carries the new NodeState raised by SharpTreeNodeWithState.StateChanged.
    /// </summary>
    public class NodeStateEventArgs : EventArgs {
        public readonly NodeState State;

        public NodeStateEventArgs( NodeState args ) {
            State = args;
        }
    }
}
