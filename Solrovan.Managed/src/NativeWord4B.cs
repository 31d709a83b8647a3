/*
 * Opaque 4-byte native extension point handle layout; copy and destroy forward to the
 * EngineGlobals extension point handle routines.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct NativeWord4B
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeWord4B* target, NativeWord4B* source)
	{
		EngineGlobals.CopyExtensionPointHandle(target, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeWord4B* self)
	{
		EngineGlobals.FreeExtensionPointHandle(self);
	}
}
