namespace StateTree.StateTreeSpace
{
    /// <summary>
    /// A journal: a matrix whose rows are entries stamped with their creation time.
    /// </summary>
    public interface IStateTreeLog : IStateTreeMatrix
    {
    }
}
