/*
 * Opaque 4-byte native instance handle layout; copy and destroy forward to the matching
 * EngineGlobals instance handle routines.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct NativeWord4C
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeWord4C* target, NativeWord4C* source)
	{
		EngineGlobals.CopyInstanceHandle(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeWord4C* self)
	{
		EngineGlobals.FreeInstanceHandle(self);
	}
}
