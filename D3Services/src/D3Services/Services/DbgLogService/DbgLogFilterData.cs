/*
 * Carries the settings a client sends to pick which debug log records it gets: the stream, the
 * day, the sort order and a page given by offset and count. By default it selects today's records
 * from every stream, oldest first, 200 at a time from the start.
 */
using System;
using System.Runtime.Serialization;
using TORBEVIA.Core;

namespace D3Services.Services.DbgLogService
{
    [DataContract(Namespace = "http://contracts.example")]
    public class DbgLogFilterData
    {
        public DbgLogFilterData()
        {
            LogStreamId = string.Empty;
            ViewDate = DateTime.Now.Date;
            SortOrder = DbgLogSortOrder.ASC;
            LogItemsForRequest = 200;
            LogItemsOffset = 0;
            ShowDeveloperColumns = true;
        }

        [DataMember]
        public string LogStreamId { get; set; }

        [DataMember]
        public DateTime ViewDate { get; set; }

        [DataMember]
        public DbgLogSortOrder SortOrder { get; set; }

        [DataMember]
        public int LogItemsForRequest { get; set; }

        [DataMember]
        public int LogItemsOffset { get; set; }
        
        [DataMember]
        public bool ShowDeveloperColumns { get; set; }
    }
}
