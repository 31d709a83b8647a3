/*
 * Carries the identifying data of a database partition, which CheckPermission sends to TestAccDb
 * and MdbPermission turns into a UID.
 */
using System;

using TORBEVIA.Administration.Base.Interfaces;

namespace TORBEVIA.Administration.Base
	{
	public class MdbInfo : IMdbInfo
		{
		public MdbInfo(int partition_type,  bool archive, Int32? cat_id = null)
			{
			PartitionEnumType = partition_type;
			CatId = cat_id;
			Archive = archive;
			}

		public MdbInfo()
			{
			}

		public int DbId { get; set; }
		public int PartitionEnumType { get; set; }
		public string PartitionType { get { return PartitionEnumType.ToString(); } }
		/// <summary>
		/// Null, or -1, means CheckPermission applies no category filter and sends 0.
		/// </summary>
		public Int32? CatId;
		public string CatName;
		public int CatType;
		public int Rights;
		public bool Archive { get; set; }
		public string UserName;
		}
	}
