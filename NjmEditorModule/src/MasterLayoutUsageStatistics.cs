using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using DBApi;
using NJM.Model;

namespace NjmEditorModule
{
    public static partial class MasterLayoutUsageStatistics
    {
        /// <summary>
        /// The layouts that use a master page: those with a page whose master_id names it, ordered by title.
        /// </summary>
        private static IEnumerable<ILayoutInfo> GetLayoutUsageStatistics(IDebugLogStream log_stream, IDBApi api,
            DBEntities context, int page_id)
        {
            return context.SJM_PAGES
                .Where(a => a.master_id == page_id)
                .Select(a => a.SJM_LAYOUTS)
                .Distinct()
                .ToList()
                .Select(a => a.ToLayoutInfo())
                .OrderBy(a => a.Title)
                .ToArray();
        }
    }
}
