/*
 * Wraps an IMdbInfo so database permissions can be recognised by context type; consumers cast it
 * back to MdbInfo.
 */
using TORBEVIA.Administration.Base.Interfaces;

namespace TORBEVIA.Administration.Base
	{
	public class PermissionContextMdb : IPermissionContextMdb
		{
		#region Implementation of IPermissionContextMdb
		public IMdbInfo MdbInfo { get; private set; }

		public PermissionContextMdb(IMdbInfo info)
			{
			MdbInfo = info;
			}
		#endregion
		}
	}
