/*
 * Holds the native file system pointer. DeleteObj destroys it at most once and then clears
 * Present, so a second dispose or a later non-disposing call does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using DJinFS;

internal class FsPointerHolder : IDisposable
{
	private bool Present;

	private unsafe FsPointer* DynRef;

	private unsafe void DeleteObj()
	{
		if (!this.Present)
		{
			return;
		}
		FsPointer* dynRef = this.DynRef;
		if (dynRef != null)
		{
			EngineGlobals.DestroyFsPointer(dynRef, 1U);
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
	public unsafe FsPointer* op_FunctionCall()
	{
		return this.DynRef;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsObjectPresent()
	{
		return this.Present;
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
