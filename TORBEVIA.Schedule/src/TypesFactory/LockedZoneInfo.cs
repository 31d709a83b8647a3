/*
 * Serializable list of locked-zone elements with deep copying. The copy constructor clones each
 * source element and appends it to a list created with the field, so copies never share elements
 * with the source. Clone routes through that constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.TypesFactory 
{
	/// <summary>
	/// KnownType lets the data contract serializer handle LockedZoneElem objects stored in the
	/// interface-typed list.
	/// </summary>
	[KnownType(typeof(LockedZoneElem))]
	[DataContract(Namespace="http://solrovan.ru")]
	class LockedZoneInfo : TORBEVIA.Schedule.Types.ILockedZoneInfo, ICloneable 
	{
		#region ILockedZoneInfo

		/// <summary>
		/// Элементы блокированной зоны
		/// </summary>
		[DataMember]
		public List<TORBEVIA.Schedule.Types.ILockedZoneElem> LockedZoneElems
		{
			get { return _lockedZoneElems; }
			set { _lockedZoneElems = value; }
		}

		private List<TORBEVIA.Schedule.Types.ILockedZoneElem> _lockedZoneElems = new List<TORBEVIA.Schedule.Types.ILockedZoneElem>();

		#endregion

		#region IBase
		public LockedZoneInfo()
		{
		}

		/// <summary>
		/// A null source list leaves the new list empty rather than null. Elements are added in
		/// source order; a Clone result that is not an ILockedZoneElem becomes a null entry through
		/// the as cast.
		/// </summary>
		public LockedZoneInfo(TORBEVIA.Schedule.Types.ILockedZoneInfo lockedZoneInfo)
		{
			if (lockedZoneInfo.LockedZoneElems != null)
			{
				foreach (var lockedZoneElems in lockedZoneInfo.LockedZoneElems)
				{
					TORBEVIA.Schedule.Types.ILockedZoneElem lockedZoneElem = lockedZoneElems.Clone() as TORBEVIA.Schedule.Types.ILockedZoneElem;
					_lockedZoneElems.Add(lockedZoneElem);
				}
			}
		}

		#endregion

		#region ICloneable
		public object Clone()
		{
			return new LockedZoneInfo(this);
		}

		#endregion
	}
}
