/*
 * Declares two opaque 8-byte native records, one for open files and one for directory searches,
 * whose copy and destroy hooks forward to EngineGlobals. FileObjectHolder and FindObjectHolder
 * allocate 8 bytes and call the same EngineGlobals copy routines to fill them.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace DJinFS
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct FsNativeRecord
	{
		[SpecialName]
		public unsafe static void CopyFrom(FsNativeRecord* target, FsNativeRecord* source)
		{
			EngineGlobals.CopyFsRecord(target, source);
		}

		[SpecialName]
		public unsafe static void Destroy(FsNativeRecord* self)
		{
			EngineGlobals.DestroyFsRecord(self);
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct FindNativeRecord
	{
		[SpecialName]
		public unsafe static void CopyFrom(FindNativeRecord* target, FindNativeRecord* source)
		{
			EngineGlobals.CopyFindRecord(target, source);
		}

		[SpecialName]
		public unsafe static void Destroy(FindNativeRecord* self)
		{
			EngineGlobals.DestroyFindRecord(self);
		}
	}
}
