namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// A block named only by its id: what a schedule change carries in place of the whole new block.
    /// </summary>
    public interface IMediaBlockInfo : IMediaBlockBase
    {
    }
}
