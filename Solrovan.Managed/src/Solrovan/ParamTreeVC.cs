/*
 * Exposes a native parameter tree, given by its root node pointer, as an editable value container.
 * Writes go through EngineGlobals.SetParamTreeValue unless the instance was made read-only.
 * GetEnumerator and Values each pass the same root to a separate enumerator object, and
 * ContainerName reads the root's native name field. Disposal calls Destroy whether or not
 * disposing is true.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Solrovan;

internal partial class ParamTreeVC : IValueContainer2Editable, IDisposable
{
	private unsafe PARAM_TREE_ELEM* RootNode;

	private bool ReadOnly;

	private bool DestroyNode;

	public unsafe ParamTreeVC(PARAM_TREE_ELEM* root, [MarshalAs(UnmanagedType.U1)] bool read_only, [MarshalAs(UnmanagedType.U1)] bool destory)
	{
		RootNode = root;
		ReadOnly = read_only;
		// DestroyNode records the destory argument as given.
		DestroyNode = destory;
	}

	/// <summary>
	/// Same as passing false for both read_only and destory.
	/// </summary>
	public unsafe ParamTreeVC(PARAM_TREE_ELEM* root)
	{
		RootNode = root;
		ReadOnly = false;
		DestroyNode = false;
	}

	public virtual unsafe void SetValue(string path, object value)
	{
		// A read-only instance rejects every write with a FentetorException before the native tree
		// is touched.
		if (ReadOnly)
		{
			throw new FentetorException("This object is read only!");
		}
		EngineGlobals.SetParamTreeValue(path, RootNode, value);
	}

	public virtual unsafe IEnumerator GetEnumerator()
	{
		return new ParamContainerEnumer(RootNode);
	}

	public virtual unsafe string ContainerName
	{
		get
		{
			// A missing root raises a FentetorException here instead of passing a null pointer to
			// the name lookup.
			if (RootNode == null)
			{
				throw new FentetorException("ParamTreeVC. No Root set");
			}
			return new string(EngineGlobals.GetStringBuffer((NativeStrings.NativeStringFieldPtr*)EngineGlobals.GetParamTreeName(RootNode)));
		}
	}

	public virtual unsafe IEnumerable Values
	{
		get
		{
			return new ParamValueEnumer(RootNode);
		}
	}

	private void ReleaseManaged()
	{
		Destroy();
	}

	private void ReleaseUnmanaged()
	{
		Destroy();
	}

	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseManaged();
			return;
		}
		ReleaseUnmanaged();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
