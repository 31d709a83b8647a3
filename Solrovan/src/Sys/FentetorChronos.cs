/*
 * Adds, removes and refreshes schedulers on the IFentetorChronos set by SolrovanEnvironment.Init.
 * Removal and refresh identify a scheduler by its string id.
 */
namespace Solrovan.Sys
{
    public static class FentetorChronos
    {
        internal static IFentetorChronos Implementation;

        public static void AddScheduler(ImScheduler scheduler)
        {
            Implementation.AddScheduler(scheduler);
        }

        public static void RemoveScheduler(string id)
        {
            Implementation.RemoveScheduler(id);
        }

        public static void RefreshScheduler(string id)
        {
            Implementation.RefreshScheduler(id);
        }
    }
}
