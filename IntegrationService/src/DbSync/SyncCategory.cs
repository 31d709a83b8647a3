using TORBEVIA.Schedule.Types;

namespace IntegrationService.DbSync
{
    /// <summary>
    /// Synchronization category.
    /// </summary>
    internal class SyncCategory
    {
        /// <summary>
        /// Category Id in <see cref="DBApi.Model.Category"/>.
        /// </summary>
        public int CatId;

        /// <summary>
        /// Category name.
        /// </summary>
        public string CategoryName = string.Empty;

        /// <summary>
        /// Partition.
        /// </summary>
        public PartitionEnum Partition;

        /// <summary>
        /// Default primary uid.
        /// </summary>
        public string DefaulExtCat;

        /// <summary>
        /// Integration partition id in intgr_partitions table.
        /// </summary>
        public int? ExternalPartition = null;

        /// <summary>
        /// Id of category in integration table.
        /// </summary>
        public int IdInIntegrTable;
    }
}
