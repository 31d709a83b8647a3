/*
 * Holds string constants naming common schedule columns. Each value is spelled exactly like its
 * field, so StartTime holds "StartTime" and PartitionType holds "PartitionType", and so on for the
 * rest.
 */
namespace Contracts.NodeListView
{
    public static class CommonScheduleColumns
    {
        public const string Title = "Title";
        public const string Modification = "Modification";
        public const string StartTime = "StartTime";
        public const string InBlockId = "InBlockId";
        public const string Skip = "Skip";
        public const string File = "File";
        public const string DbId = "DbId";
        public const string PartitionType = "PartitionType";
        public const string Identity = "Identity";
    }
}
