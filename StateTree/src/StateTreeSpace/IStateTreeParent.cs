namespace StateTree.StateTreeSpace
{
    /// <summary>
    /// Gives access to the parent node, which value nodes need to find their class.
    /// </summary>
    public interface IStateTreeParent
    {
        /// <summary>
        /// Ссылка на родительский объект.
        /// </summary>
        IStateTreeNode ParentNode { get; set; }
    }
}
