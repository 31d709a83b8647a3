/*
 * A scheduler that supplies items between two times under a prehistory flag. It receives fired
 * items grouped by string key, and it is told when included into or excluded from a chronos.
 */
using System;
using System.Collections.Generic;

namespace Solrovan.Sys
{
    /// <summary>
    /// Source of timed items for IFentetorChronos.
    /// </summary>
    public interface ImScheduler
    {
        List<ImScheduled> GetItems(DateTime from, DateTime to, bool prehistory);
        void Happend(Dictionary<String, List<ImScheduled>> happend);

        String SchedulerId { get; }

        void OnInclude(ImChronos chronos);
        void OnExclude();
    }
}
