using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

/// <summary>
/// Native value type of 12 bytes; copying and destruction go through the native list helpers, so
/// the managed side never touches its fields.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeRecordOne
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeRecordOne* target, NativeRecordOne* source)
	{
		// Copies into already allocated storage at target; target must point to 12 writable bytes.
		Module1.CopyElementList(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeRecordOne* self)
	{
		// Clears the list in place; the storage itself is not freed here.
		Module1.ClearElementList(self);
	}
}

/// <summary>
/// Same shape as the 12-byte record above, backed by the item list helpers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeRecordTwo
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeRecordTwo* target, NativeRecordTwo* source)
	{
		Module1.CopyItemList(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeRecordTwo* self)
	{
		Module1.ClearItemList(self);
	}
}

/// <summary>
/// Same shape again, backed by the attribute list helpers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeRecordThree
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeRecordThree* target, NativeRecordThree* source)
	{
		Module1.CopyAttribList(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeRecordThree* self)
	{
		Module1.ClearAttribList(self);
	}
}

/// <summary>
/// Same shape again, backed by the list helpers named Aih.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeRecordFour
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeRecordFour* target, NativeRecordFour* source)
	{
		Module1.CopyAihList(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeRecordFour* self)
	{
		Module1.ClearAihList(self);
	}
}
