/*
 * Accumulates integer totals per key across pages: AddPage adds each key's count of distinct
 * values from a PageIntegrationStatistics, and ToString reports the non-zero totals.
 */
using System.Collections.Generic;
using System.Linq;

namespace IntegrationService.DbSync.IntegrationDbSync
{
    class SummaryIntegrationStatistics : Dictionary<string, int>
    {
        public void AddPage(PageIntegrationStatistics page_integration_statistics)
        {
            foreach (var pair in page_integration_statistics)
            {
                // Example: a page list holding A, A, B adds 2. A key with an empty list is still
                // created, with 0.
                this[pair.Key] += pair.Value.Distinct().Count();
            }
        }
        
        /// <summary>
        /// Private, since it has no access modifier. The getter adds 0 for a missing key, so the +=
        /// in AddPage works on new keys.
        /// </summary>
        new int this[string i]
        {
            get
            {
                int list;
                if (TryGetValue(i, out list))
                    return list;
                list = 0;
                Add(i, list);
                return list;
            }
            set { base[i] = value; }
        }

        public override string ToString()
        {
            // Zero totals, such as those from keys that only ever had empty lists, are left out.
            var lists = this.Where(x => x.Value != 0).ToList();
            if (lists.Count == 0)
                return "No one to sync.";
            var result = "Summary stats:\n";
            foreach (var pair in lists)
            {
                result += string.Format("{0}: {1}\n", pair.Key, pair.Value);
            }
            return result;
        }
    }
}
