/*
 * Owns one heap copy of a native open-file record. The constructor allocates 8 bytes, the record's
 * declared size, and copy-constructs the source into them, and DeleteObj destroys that copy. Both
 * dispose paths reach DeleteObj, and clearing Present makes every later call a no-op.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using DJinFS;

internal class FileObjectHolder : IDisposable
{
	private bool Present;

	private unsafe FsNativeRecord* DynRef;

	private unsafe void DeleteObj()
	{
		if (!this.Present)
		{
			return;
		}

		FsNativeRecord* dynRef = this.DynRef;
		if (dynRef != null)
		{
			EngineGlobals.DestroyAii(dynRef, 1U);
		}
		this.Present = false;
	}

	public unsafe FileObjectHolder(FsNativeRecord* src)
	{
		this.Present = true;
		FsNativeRecord* dynRef;
		// If allocation returns null, DynRef stays null while Present is still true, so DeleteObj
		// skips the destroy call and only clears Present.
		FsNativeRecord* ptr = (FsNativeRecord*)EngineGlobals.@new(8U);
		if (ptr != null)
		{
			dynRef = EngineGlobals.CopyFsRecord(ptr, src);
		}
		else
		{
			dynRef = null;
		}
		this.DynRef = dynRef;
	}

	private void DisposeManaged()
	{
		this.DeleteObj();
	}

	private void DisposeUnmanaged()
	{
		this.DeleteObj();
	}

	[SpecialName]
	public unsafe FsNativeRecord* op_FunctionCall()
	{
		return this.DynRef;
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			this.DisposeManaged();
			return;
		}
		this.DisposeUnmanaged();
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

}
