/*
 * Serializable locked-zone element: an index plus begin and end positions as doubles. The copy
 * constructor reads each value through the interface, and Clone uses it. All three fields are
 * value types, so a clone shares no state with its source.
 */
using System;
using System.Runtime.Serialization;
namespace TORBEVIA.Schedule.TypesFactory 
{
	[DataContract(Namespace="http://solrovan.ru")]
    internal class LockedZoneElem : TORBEVIA.Schedule.Types.ILockedZoneElem, ICloneable 
    {
		#region IBase

		/// <summary>
		/// A new element starts with index 0 and an empty zone from 0 to 0.
		/// </summary>
		public LockedZoneElem()
		{
			_index = 0;
			_begin = 0;
			_end = 0;
		}

		public LockedZoneElem(TORBEVIA.Schedule.Types.ILockedZoneElem lockedZoneElem)
		{
			_index = lockedZoneElem.Index;
			_begin = lockedZoneElem.Begin;
			_end = lockedZoneElem.End;
		}

		#endregion

		#region ILockedZoneElem

		/// <summary>
		/// Индекс блокируемого элемента 
		/// </summary>
		[DataMember]
		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				_index = value;
			}
		}

		/// <summary>
		/// Смещение от начала блокируемого элемента
		/// </summary>
		[DataMember]
		public double Begin
		{
			get
			{
				return _begin;
			}
			set
			{
				_begin = value;
			}
		}

		/// <summary>
		/// Позиция от начала блокируемого элемента
		/// </summary>
		[DataMember]
		public double End
		{
			get
			{
				return _end;
			}
			set
			{
				_end = value;
			}
		}

		/// <summary>
		/// Backing fields for the data-member properties, written only through those properties or
		/// the constructors.
		/// </summary>
		private int _index;
		private double _begin;
		private double _end;

		#endregion

		#region ICloneable
		public object Clone()
		{
			return new LockedZoneElem(this);
		}

		#endregion
	}
}
