using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace DJinFS
{
	/// <summary>
	/// Eight-byte native record; copying and destruction are delegated to native helpers.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct FsNativeRecord
	{
		[SpecialName]
		public unsafe static void CopyFrom(FsNativeRecord* target, FsNativeRecord* source)
		{
			// Target must be storage already allocated for the record.
			Module1.CopyFsRecord(target, source);
		}

		[SpecialName]
		public unsafe static void Destroy(FsNativeRecord* self)
		{
			Module1.DestroyFsRecord(self);
		}
	}

	/// <summary>
	/// Eight-byte native find record, handled the same way as the file record.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct FindNativeRecord
	{
		[SpecialName]
		public unsafe static void CopyFrom(FindNativeRecord* target, FindNativeRecord* source)
		{
			Module1.CopyFindRecord(target, source);
		}

		[SpecialName]
		public unsafe static void Destroy(FindNativeRecord* self)
		{
			Module1.DestroyFindRecord(self);
		}
	}
}
