/*
 * Opaque 8-byte native slot layout. Copying assigns through AssignCore, and destroying hands the
 * slot to ClearCore, both in EngineGlobals.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Std
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct NativeSlot8
	{
		[SpecialName]
		public unsafe static void CopyFrom(NativeSlot8* target, NativeSlot8* source)
		{
			EngineGlobals.AssignCore(target, source);
		}

		[SpecialName]
		public unsafe static void Destroy(NativeSlot8* self)
		{
			EngineGlobals.ClearCore(self);
		}
	}
}
