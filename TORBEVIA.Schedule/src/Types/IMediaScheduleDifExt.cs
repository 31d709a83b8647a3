/*
 * Summarizes a schedule diff by block. CountDifByBlock tallies changed-block entries per block UID
 * into a list the caller supplies, and Trace renders the same entries as readable text.
 * ScheduleChangedEventArgs carries a diff to event handlers.
 */
namespace TORBEVIA.Schedule.Types
{
    using PlayerContract;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public static class IMediaScheduleDifExt
    {
        public static void CountDifByBlock(this IMediaScheduleDif _this, List<KeyValuePair<String, int>> result)
        {
            // The foreach casts each ChangedBlocks element to MediaBlockDifImpl, so an element of
            // any other type throws InvalidCastException.
            foreach (MediaBlockDifImpl item in _this.ChangedBlocks)
            {
                var id = item.GetBlockUid();
                // Entries with no UID, because neither item is set or the UID is empty, are not
                // counted.
                if (!string.IsNullOrEmpty(id))
                {
                    // Counts add to whatever the list already holds. For example, UIDs A, B, A
                    // into an empty list give [(A,2),(B,1)], and a second call with the same diff
                    // gives [(A,4),(B,2)].
                    var index = result.FindIndex(x => x.Key == id);
                    if (index < 0)
                    {
                        result.Add(new KeyValuePair<String, int>(id, 1));
                    }
                    else
                    {
                        // KeyValuePair is immutable, so the entry is replaced by an incremented
                        // copy at the same position.
                        result[index] = new KeyValuePair<String, int>(result[index].Key, result[index].Value + 1);
                    }
                }
            }
        }

        public static string Trace(this IMediaScheduleDif _this)
        {
            var sb = new StringBuilder();

            // An empty diff yields an empty string. Otherwise the output is a count header
            // followed by one "UID - State" line per entry, for example "Changed blocks:1\nB1 -
            // Added".
            if(_this.ChangedBlocks.Any())
            {
                sb.AppendFormat("Changed blocks:{0}", _this.ChangedBlocks.Count());
                foreach (MediaBlockDifImpl item in _this.ChangedBlocks)
                {
                    sb.Append("\n");
                    var blockUid = item.GetBlockUid();
                    if(string.IsNullOrEmpty(blockUid))
                    {
                        sb.Append("<NULL>");
                    }
                    else
                    {
                        sb.Append(blockUid);
                    }

                    sb.Append(" - ");
                    sb.Append(item.State);
                }
            }
            
            return sb.ToString();
        }
    }
    public class ScheduleChangedEventArgs : EventArgs
    {
        public IMediaScheduleDif Dif;
        public ScheduleChangedEventArgs(IMediaScheduleDif schedule_dif)
        {
            Dif = schedule_dif;
        }
    }
}
