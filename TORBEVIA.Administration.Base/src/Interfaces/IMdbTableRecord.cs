/*
 * Gives a table record its unsigned 32-bit database id.
 */
using System;

namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IMdbTableRecord
	{
		UInt32 DbId { get; }
	}
}
