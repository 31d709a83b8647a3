/*
 * Adds schedulers, and removes or refreshes them by scheduler id.
 */
namespace Solrovan.Sys
{
    public interface IFentetorChronos
    {
        void AddScheduler(ImScheduler scheduler);
        void RemoveScheduler(string id);
        void RefreshScheduler(string id);
    }
}
