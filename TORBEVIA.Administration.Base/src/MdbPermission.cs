/*
 * A database-level permission whose UID combines DbId and Rights and whose display name is the
 * partition type number. The public constructors derive these from an MdbInfo, given directly or
 * wrapped in a PermissionContextMdb. The internal constructor sets only the context and an Absent
 * default.
 */
using System.Globalization;

using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;

namespace TORBEVIA.Administration.Base
	{
	public class MdbPermission : IMdbPermission
		{
		#region Implementation of IMdbPermission

		public string UID { get; private set; }
		public IPermissionGroup Group { get; private set; }
		public string DisplayName { get; private set; }
		public PermissionState DefaultState { get; private set; }
		public IPermissionContext MdbContext { get; private set; }

		public MdbPermission(IPermissionContext resource = null,  PermissionState default_state = PermissionState.Deny)
			{
			var c = resource as PermissionContextMdb;
			if (c != null)
				{
				MdbInfo info = c.MdbInfo as MdbInfo;
				if (info != null)
				{
				// For example, DbId 5 and Rights 3 give "5_3". If the context or its info has the
				// wrong type, UID and DisplayName stay null, but the state and context are still
				// stored.
				UID = info.DbId + "_" + info.Rights.ToString(CultureInfo.InvariantCulture);
				DisplayName = info.PartitionType;
				}
				}

			DefaultState = default_state;
			MdbContext = resource;
			}

		internal MdbPermission(IPermissionContext resource)
			{
			MdbContext = resource;
			// This constructor leaves UID and DisplayName null.
			DefaultState = PermissionState.Absent;
			}

		public MdbPermission(MdbInfo info, PermissionState default_state = PermissionState.Deny)
			{
			if (info != null)
				{
				UID = info.DbId + "_" + info.Rights.ToString(CultureInfo.InvariantCulture);
				DisplayName = info.PartitionType;
				// When info is null, the context is also left null.
				MdbContext = new PermissionContextMdb(info);
				}
			DefaultState = default_state;
			}
		#endregion
		}
	}
