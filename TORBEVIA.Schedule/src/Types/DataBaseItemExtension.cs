using System;
using System.Linq;
using TORBEVIA.Core;
using D3.Types.NetHelpers;

namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// Расширения для типа <see cref="IDataBaseItem"/>
    /// </summary>
    public static class DataBaseItemExtension
    {
        /// <summary>
        /// Получить перечисление, из значения поля PartitionType
        /// </summary>
        /// <param name="dbItem"><see cref="IDataBaseItem"/></param>
        /// <returns></returns>
        public static PartitionEnum GetPartitionEnum(this IDataBaseItem dbItem)
        {
			// An undefined PartitionType value maps to MT_UNDEFINED instead of producing an
			// out-of-range enum.
			if( !Enum.IsDefined(typeof(PartitionEnum), dbItem.PartitionType) )
				return PartitionEnum.MT_UNDEFINED;
	
			return (PartitionEnum)dbItem.PartitionType;
        }
		
		/// <summary>
		/// Returns -1 when TmStamp is null; otherwise reads the stamp as a big-endian 64-bit
		/// integer.
		/// </summary>
		public static Int64 CalculateTimeStamp(this IDataBaseItem db_item)
		{
			if( db_item.TmStamp == null )
				return -1;
			
            // The bytes are reversed so BitConverter, little-endian on this platform, reads them
            // most significant first.
            Byte[] tmb = db_item.TmStamp.Reverse().ToArray();
			var ts = BitConverter.ToInt64(tmb, 0);
			return ts;
		}		
    }
}
