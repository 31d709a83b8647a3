/*
 * Builds a usage report for master layouts. For each layout returned for the given uids, sorted by
 * title, only masters are kept; for each master it lists the pages whose layout_id equals that
 * master's id, sorted by name, and for each page the layouts linked to it from
 * GetLayoutUsageStatistics. LayoutUsage and PageUsage compute their totals on every read from
 * those sequences.
 */
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using DBApi;
using NJM.Model;

namespace NjmEditorModule
{
    public class LayoutUsage
    {
        public ILayoutInfo MasterLayout { get; set; }
        public IEnumerable<PageUsage> MasterPages { get; set; }

        /// <summary>
        /// Sums each page's count on every read, so pages with 2 and 3 linked layouts give 5.
        /// </summary>
        public int TotalLinks
        {
            get
            {
                int count = 0;
                foreach (var page in MasterPages)
                    count += page.TotalLinks;
                return count;
            }
        }
    }

    public class PageUsage
    {
        public IEnumerable<ILayoutInfo> LinkedLayouts { get; set; }

        public int TotalLinks
        {
            get
            {
                // Count() enumerates LinkedLayouts each time this property is read.
                return LinkedLayouts.Count();
            }
        }
        public int PageId
        {
            get;
            set;
        }
        public string PageName
        {
            get;
            set;
        }
    }

    public static partial class MasterLayoutUsageStatistics
    {
        public static IEnumerable<LayoutUsage> GetMasterLayoutUsageStatistics(IDebugLogStream log_stream, IDBApi api,
            string[] uids)
        {
            var layout_usage_list = new List<LayoutUsage>();
            List<SJM_LAYOUTS> all_layouts;
            // Layouts are ordered by title before filtering, so the report lists masters
            // alphabetically.
            var all_layout_items =
                api
                    .GetLayoutsWithLog(log_stream, uids, out all_layouts)
                    .OrderBy(a => a.Title)
                    .ToArray();

            foreach (var master_layout in all_layout_items)
            {
                // Layouts whose Master flag is false get no entry at all.
                if (master_layout.Master)
                {
                    var usage = new LayoutUsage
                    {
                        MasterLayout = master_layout,
                        MasterPages = GetMasterPageUsageStatistics(log_stream, api, master_layout)
                    };
                    layout_usage_list.Add(usage);
                }
            }

            return layout_usage_list.ToArray();
        }

        private static IEnumerable<PageUsage> GetMasterPageUsageStatistics(IDebugLogStream log_stream, IDBApi api,
            ILayoutInfo layout)
        {
            var list = new List<PageUsage>();
            // The page query and each page's linked-layout lookup run inside this block, since the
            // context is disposed when it ends.
            using (DBEntities context = (DBEntities)api.Context)
            {
                // Get all pages that contain the specific MASTER layout that is being tested.   
                int id = int.Parse(layout.Id);
                // Matches pages by the integer form of the layout's string Id; int.Parse throws if
                // that Id is not an integer.
                var pages =
                    context.SJM_PAGES.Where(a => a.layout_id == id)
                        .OrderBy(a => a.Name)
                        .ToArray();

                // Go through each page and get all links with specific layout type.
                foreach (var page in pages)
                {
                    PageUsage page_usage = new PageUsage
                    {
                        PageId = page.id,
                        PageName = page.Name,
                        LinkedLayouts = GetLayoutUsageStatistics(log_stream, api, context, page.id)
                    };

                    list.Add(page_usage);
                }
            }

            // An array is returned so callers get a fixed list rather than a query to re-run.
            return list.ToArray();
        }
    }
}
