/*
 * Carries the operation, reason and comment text that BeginEdit receives when a block edit session
 * starts.
 */
namespace Solrovan.AirSchedule
{
    public class FileEditInfo
    {
        public string Operation;
        public string Reason;
        public string Comment;
    }
}
