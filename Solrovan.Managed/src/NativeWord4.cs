/*
 * Opaque 4-byte native handle layout whose copy and destroy hooks forward to EngineGlobals handle
 * routines instead of copying bytes.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct NativeWord4
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeWord4* target, NativeWord4* source)
	{
		EngineGlobals.CopyHandle(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeWord4* self)
	{
		EngineGlobals.FreeHandle(self);
	}
}
