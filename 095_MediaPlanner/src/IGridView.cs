namespace MediaPlanner
{
    /// <summary>
    /// A grid view over a schedule's blocks.
    /// </summary>
    public interface IGridView
    {
    }
}
