/*
 * Opaque 24-byte native buffer layout with no managed fields. Copying and destroying go through
 * EngineGlobals buffer routines, not byte copies.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Std
{
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	[UnsafeValueType]
	internal struct NativeBuffer24
	{
		[SpecialName]
		public unsafe static void CopyFrom(NativeBuffer24* target, NativeBuffer24* source)
		{
			EngineGlobals.CopyBuffer24(target, source);
		}

		[SpecialName]
		public unsafe static void Destroy(NativeBuffer24* self)
		{
			EngineGlobals.DestroyBuffer24(self);
		}
	}
}
