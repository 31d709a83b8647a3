/*
 * Owns one heap copy of a native directory-search record. The constructor allocates 8 bytes, the
 * record's declared size, and copy-constructs the source into them, and DeleteObj destroys that
 * copy. Both dispose paths reach DeleteObj, and clearing Present makes every later call a no-op.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using DJinFS;

internal class FindObjectHolder : IDisposable
{
	private bool Present;

	private unsafe FindNativeRecord* DynRef;

	public unsafe FindObjectHolder(FindNativeRecord* src)
	{
		this.Present = true;
		FindNativeRecord* dynRef;
		// If allocation returns null, DynRef stays null while Present is still true, so DeleteObj
		// skips the destroy call and only clears Present.
		FindNativeRecord* ptr = (FindNativeRecord*)EngineGlobals.@new(8U);
		if (ptr != null)
		{
			dynRef = EngineGlobals.CopyFindRecord(ptr, src);
		}
		else
		{
			dynRef = null;
		}
		this.DynRef = dynRef;
	}	

	private unsafe void DeleteObj()
	{
		if (!this.Present)
		{
			return;
		}
		FindNativeRecord* dynRef = this.DynRef;
		if (dynRef != null)
		{
			EngineGlobals.DestroyAqg(dynRef, 1U);
		}
		this.Present = false;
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
	public unsafe FindNativeRecord* op_FunctionCall()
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
