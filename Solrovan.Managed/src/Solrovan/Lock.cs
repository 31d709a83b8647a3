/*
 * Takes a Monitor lock on the given object in the constructor and releases it in Dispose, so a
 * using block marks out the critical section.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Solrovan;

internal class Lock : IDisposable
{
	private object m_pObject;

	public Lock(object pObject)
	{
		m_pObject = pObject;
		Monitor.Enter(m_pObject);
	}

	private void Unlock()
	{
		Monitor.Exit(m_pObject);
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			Unlock();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
