/*
 * Declares paired start and stop calls for grouping changes, plus a mode flag.
 */
namespace CommonUtils.UndoRedo
{
    public interface IGroupChanging
    {
        void StartGroupChanging(string description = null);
        void StopGroupChanging();
        bool GroupChangingMode { get; }
    }
}
