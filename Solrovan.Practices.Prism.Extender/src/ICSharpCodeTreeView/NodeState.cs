namespace Solrovan.Practices.Prism.Extender.ICSharpCodeTreeView
{
    /// <summary>
    /// Change state of a tree node; NotChanged means no pending edit.
    /// </summary>
    public enum NodeState
    {
        Inserted,
        Updated,
        Deleted,
        NotChanged,
        /// <summary>
        /// A root whose last child was removed (046's filter tree).
        /// </summary>
        Empty
    }
}
