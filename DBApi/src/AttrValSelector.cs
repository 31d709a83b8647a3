/*
 * Immutable key made of an attribute id, a value-type code and a name; equality and hashing ignore
 * the name's case, so the struct can key hash-based collections.
 */
using System;

namespace DBApi
{
	public struct AttrValSelector : IEquatable<AttrValSelector>
	{
		public readonly uint AttrId;
		public readonly int AttrValType;
		public readonly string Name;

		public AttrValSelector(uint attr_id, int attr_val_type,string name)
		{
			AttrId = attr_id;
			AttrValType = attr_val_type;
			Name = name;
		}

		public bool Equals(AttrValSelector other)
		{
			// Name compares ordinal ignore-case, so "Size" and "SIZE" match; two null names are
			// also equal.
			return AttrId == other.AttrId && AttrValType == other.AttrValType && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			return obj is AttrValSelector && Equals((AttrValSelector)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = (int)AttrId;
				hashCode = (hashCode * 397) ^ AttrValType;
				// Hashes the name with the same ignore-case comparer so equal selectors get equal
				// hashes; a null name contributes 0.
				hashCode = (hashCode * 397) ^ (Name != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Name) : 0);
				return hashCode;
			}
		}

		public override string ToString()
		{
			return String.Format("Name: {0} AttrId: {1} Type: {2}", Name, AttrId, AttrValType);
		}
	}
}
