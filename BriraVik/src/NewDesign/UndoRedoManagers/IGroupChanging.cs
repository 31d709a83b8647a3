/*
 * Brackets several changes into one group: start it with an optional description, then stop it.
 */
namespace BriraVik.NewDesign.UndoRedoManagers
{
    public interface IGroupChanging
    {
        void StartGroupChanging(string description = null);
        void StopGroupChanging();

        bool GroupChangingMode { get; }
    }
}
