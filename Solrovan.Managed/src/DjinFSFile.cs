/*
 * Wraps one native open-file record kept in a FileObjectHolder. IsOpen asks EngineGlobals whether
 * the held record is null, and Dispose(true) releases the holder in a finally block, so a failure
 * in managed cleanup cannot skip it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Solrovan.FileIO;

internal partial class DjinFSFile : IFileHandle, IDisposable
{
	private readonly FileObjectHolder FileObject;

	private void DisposeManaged()
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual unsafe bool IsOpen()
	{
		return !EngineGlobals.IsFsRecordNull(this.FileObject.op_FunctionCall());
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				this.DisposeManaged();
			}
			finally
			{
				this.FileObject.Dispose();
			}
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
