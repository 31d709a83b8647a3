/*
 * Exposes Refresh for a given scheduler; ImScheduler receives it in OnInclude.
 */
namespace Solrovan.Sys
{
    public interface ImChronos
    {
        void Refresh(ImScheduler scheduler);
    }
}
