/*
 * Declares four 12-byte native list layouts with no managed fields, so only the declared size
 * reserves space. Each struct's copy and destroy hooks forward to a matching EngineGlobals list
 * routine, which keeps element copying and release on the native side.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeRecordOne
{
	/// <summary>
	/// Copies of these records go through the native list routine; a plain byte copy of the 12
	/// bytes would skip CopyElementList.
	/// </summary>
	[SpecialName]
	public unsafe static void CopyFrom(NativeRecordOne* target, NativeRecordOne* source)
	{
		EngineGlobals.CopyElementList(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeRecordOne* self)
	{
		EngineGlobals.ClearElementList(self);
	}
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeRecordTwo
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeRecordTwo* target, NativeRecordTwo* source)
	{
		EngineGlobals.CopyItemList(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeRecordTwo* self)
	{
		EngineGlobals.ClearItemList(self);
	}
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeRecordThree
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeRecordThree* target, NativeRecordThree* source)
	{
		EngineGlobals.CopyAttribList(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeRecordThree* self)
	{
		EngineGlobals.ClearAttribList(self);
	}
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeRecordFour
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeRecordFour* target, NativeRecordFour* source)
	{
		EngineGlobals.CopyAihList(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeRecordFour* self)
	{
		EngineGlobals.ClearAihList(self);
	}
}
