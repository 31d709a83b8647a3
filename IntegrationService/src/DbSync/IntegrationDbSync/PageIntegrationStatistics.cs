/*
 * Collects per-page lists of objects under string keys and renders them as text, listing each
 * key's distinct values.
 */
using System.Collections.Generic;
using System.Linq;

namespace IntegrationService.DbSync.IntegrationDbSync
{
    class PageIntegrationStatistics : Dictionary<string, List<object>>
    {
        /// <summary>
        /// Hides the dictionary indexer: reading a missing key adds and returns an empty list, so
        /// callers can append to it directly. Through a base Dictionary reference, the original
        /// throwing indexer applies instead.
        /// </summary>
        public new List<object> this[string i]
        {
            get
            {
                List<object> list;
                if (TryGetValue(i, out list))
                    return list;
                list = new List<object>();
                Add(i, list);
                return list;
            }
        }
        
        public override string ToString()
        {
            // Keys with empty lists are skipped, and with none left the result is an empty string.
            // Values are deduplicated by Equals before they are joined.
            var lists = this.Where(x => x.Value.Any()).ToList();
            if (lists.Count == 0)
                return string.Empty;
            var result = "Page stats:\n\n";
            foreach (var pair in lists)
            {
                result += string.Format("{0}:\n{1}\n", pair.Key, string.Join(";\n", pair.Value.Distinct().Select(x => x.ToString())));
            }
            return result;
        }
    }
}
