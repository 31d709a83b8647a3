/*
 * A named table record that holds a list of attribute values and a byte-array timestamp, and is
 * cloneable and equatable.
 */
using System;
using System.Collections.Generic;

namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IMdbAttribute : IMdbTableRecord, ICloneable, IEquatable<IMdbAttribute>
	{
		string AttributeName { get; }
		List<IMdbAttributeValue> Values { get; }
		byte[] TmStamp { get; set; }
	}
}
