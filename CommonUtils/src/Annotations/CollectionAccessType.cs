/*
 * Bit flags for collection access; UpdatedContent also carries ModifyExistingContent's bit, so its
 * value is 6.
 */
using System;

namespace CommonUtils.Annotations
{
	[Flags]
	public enum CollectionAccessType
	{
		None = 0,
		Read = 1,
		ModifyExistingContent = 2,
		UpdatedContent = ModifyExistingContent | 4
	}
}
