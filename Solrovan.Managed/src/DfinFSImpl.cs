/*
 * Owns the native file system pointer through FsPointerHolder and copies native search results
 * into FindData. Dispose(true) releases the holder in a finally block, so it is released even if
 * managed cleanup throws. The other path releases nothing and only logs and asserts when the
 * holder is still present.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Solrovan.FileIO;
using Solrovan.Sys;

internal partial class DfinFSImpl : IFileSys
{
	private readonly FsPointerHolder FileSystem;

	/// <summary>
	/// Reads a WIN32_FIND_DATAW by byte offset: FILETIMEs at 4, 12 and 20, size high and low words
	/// at 28 and 32, names at 44 and 564. The uint casts block sign extension, and high 1 with low
	/// 5 gives 4294967301.
	/// </summary>
	public static unsafe void ToFindData(FindData dst, _WIN32_FIND_DATAW* src)
	{
		dst.dwFileAttributes = (global::System.IO.FileAttributes)(*(int*)src);
		dst.ftCreationTime = *(long*)((byte*)src + 4);
		dst.ftLastAccessTime = *(long*)((byte*)src + 12);
		dst.ftLastWriteTime = *(long*)((byte*)src + 20);
		dst.FileSize = (uint)(*(int*)((byte*)src + 28));
		dst.FileSize *= 4294967296L;
		dst.FileSize += (uint)(*(int*)((byte*)src + 32));
		dst.FileName = new string((char*)((byte*)src + 44));
		dst.AlternateFileName = new string((char*)((byte*)src + 564));
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				this.DisposeManaged();
			}
			finally
			{
				this.FileSystem.Dispose();
			}
			return;
		}
		this.DisposeUnmanaged();
	}

	private void DisposeManaged()
	{
	}

	private void DisposeUnmanaged()
	{
		if (this.FileSystem.IsObjectPresent())
		{
			int num = 245;
			DebugLog.DoDbgLog("ERR_MSG", "ASSERT", "DjinFsApi.cpp Line:" + num.ToString() + " " + "DfinFSImp::Dispose was not called!", unchecked((EVT_LOG_TYPE)(-1)));
			num = 245;
			DebugLog.Assert(false, "DjinFsApi.cpp Line:" + num.ToString(), "DfinFSImp::Dispose was not called!");
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
