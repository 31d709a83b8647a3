using TORBEVIA.Schedule.Types;

#pragma warning disable 1591

namespace DBApi
{
    public class DBConstants
    {
        /// <summary>
        /// Name and value of the attribute that marks an item as LORVIRO.
        /// </summary>
        public const string LORVIROAttribName = "LORVIRO";
        public const string LORVIROAttribValueName = "true";
        public const PartitionEnum Commerc = PartitionEnum.MT_COMMERCIALS;
        /// <summary>
        /// Partition number used for LORVIRO items.
        /// </summary>
        public const int LORVIROPartition = 1;
        public const string LORVIROGuidPropertyName = "LORVIROGuid";
        public const string NcRootName = "root";
        public const string NcValStorage = "ValStorage";
        public const string CategoryTypeAll = "All";
        public const string CategoryTypeUnspecified = "Unspecified";
        public const string DefaultFieldName = "SmplSize";
        public const string RuntimeFieldName = "Runtime";
    }
}
#pragma warning restore 1591
