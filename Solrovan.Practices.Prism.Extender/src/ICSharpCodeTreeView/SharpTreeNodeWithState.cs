/*
 * A tree node that tracks a change state, serialized through DataContract as a reference. The
 * State setter raises StateChanged only when the value actually changes. UpdateParentState marks
 * nodes as Updated upward from this node. SetChildStateNotChanged resets a whole subtree.
 */
using System;
using System.Windows;
using System.Runtime.Serialization;
using ICSharpCode.TreeView;

namespace Solrovan.Practices.Prism.Extender.ICSharpCodeTreeView {
    /// <summary>
    /// base class SharpTreeNode with event StateChanged
    /// </summary>
    [DataContract(Namespace = Constants.DefaultNameSpace, IsReference = true)]
    public class SharpTreeNodeWithState : SharpTreeNode {
        [DataMember]
        private NodeState _state = NodeState.NotChanged;

        public NodeState State {
            get { return _state; }
            set {
                if( _state != value ) {
                    // The field is assigned before the event fires, so handlers that read State
                    // see the new value.
                    OnStateChanged( _state = value );
                }
            }
        }

        public event EventHandler<NodeStateEventArgs> StateChanged;

        private void OnStateChanged( NodeState state ) {
            if( StateChanged != null ) {
                StateChanged( this, new NodeStateEventArgs( state ) );
            }
        }

        public void UpdateParentState() {
            var curNode = this;
            // Stops at the first node that is not NotChanged. Example: a NotChanged node under a
            // NotChanged parent under an Updated grandparent marks the node and its parent, then
            // stops.
            while( curNode.State == NodeState.NotChanged ) {
                // update state current node
                curNode.State = NodeState.Updated;

                // go to parent node
                var parent = curNode.Parent as SharpTreeNodeWithState;
                if( parent != null ) {
                    // change state for parent node
                    curNode = parent;
                } else {
                    break;
                }
            }
        }

        public void SetChildStateNotChanged() {
            var ChildNode = Children;
            // Recurses into children first, so the whole subtree is reset before this node.
            for( int i = 0, ie = ChildNode.Count; i < ie; i++ ) {
                var node = ChildNode[i] as SharpTreeNodeWithState;
                if( node != null ) {
                    node.SetChildStateNotChanged();
                }
            }

            State = NodeState.NotChanged;
        }
    }
}
