/*
 * Wraps a native event-client pointer as a managed connection, and keeps each connection created
 * with a non-null pointer in a static registry until Disconnect removes it.
 * ForceUnsubscribeAllForgotten treats any connection still registered as leaked: it logs the
 * endpoint type, disconnects the connection and empties the registry. D2EventManager reads the
 * event server's host name and creates new event objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Solrovan.Events;

public sealed partial class D2EventServerConnection : IEventServerConnection, IDisposable
{
	/// <summary>
	/// Shared by all instances, and every access locks on this set object so that registering,
	/// removing and sweeping cannot interleave.
	/// </summary>
	internal static HashSet<D2EventServerConnection> AllSubscribed = new HashSet<D2EventServerConnection>();

	private unsafe NM_EVENT_CLIENT* NativeEventClient;

	private IEventEndPoint Target;

	public unsafe bool Connected
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			int num;
			if (NativeEventClient != null)
			{
				num = 1;
			}
			else
			{
				num = 0;
			}
			bool result = num != 0;
			return result;
		}
	}

	internal unsafe D2EventServerConnection(NM_EVENT_CLIENT* user, IEventEndPoint target)
	{
		NativeEventClient = user;
		Target = target;
		// A null native client is never registered, so a later Forget finds nothing to remove.
		if (user != null)
		{
			Remember();
		}
	}

	internal void Remember()
	{
		Monitor.Enter(AllSubscribed);
		try
		{
			AllSubscribed.Add(this);
		}
		finally
		{
			Monitor.Exit(AllSubscribed);
		}
	}

	internal void Forget()
	{
		Monitor.Enter(AllSubscribed);
		try
		{
			AllSubscribed.Remove(this);
		}
		finally
		{
			Monitor.Exit(AllSubscribed);
		}
	}

	internal static void ForceUnsubscribeAllForgotten()
	{
		D2EventServerConnection element = null;
		Monitor.Enter(AllSubscribed);
		try
		{
			HashSet<D2EventServerConnection>.Enumerator enumerator = AllSubscribed.GetEnumerator();
			while (enumerator.MoveNext())
			{
				element = enumerator.Current;
				FentetorException.AssertAndLog("Endpoint forget to disconnect from EvenrtServer:" + ((object)element.Target).GetType().ToString(), null);
				element._Disconnect();
			}
			// The set is cleared once after the loop rather than per element, because removing
			// items while enumerating the set would invalidate the enumerator.
			AllSubscribed.Clear();
		}
		finally
		{
			Monitor.Exit(AllSubscribed);
		}
	}

	public void Disconnect()
	{
		_Disconnect();
		Forget();
	}

	public unsafe void UnSubscribe()
	{
		// Both the availability check and the server lookup use the int stored 4 bytes into the
		// native client record; with no native client, nothing happens.
		if (NativeEventClient != null && EngineGlobals.IsEventServerAvailable(*(int*)((byte*)NativeEventClient + 4)))
		{
			EngineGlobals.DetachEventClient(EngineGlobals.GetClientEventServer(*(int*)((byte*)NativeEventClient + 4)));
		}
	}

	private void ReleaseManaged()
	{
		Disconnect();
	}

	private void ReleaseUnmanaged()
	{
		Disconnect();
	}

	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
public class D2EventManager : IEventManager
{
	public virtual unsafe string HostName
	{
		get
		{
			string result;
			EVENT_SERVER* eventServer = EngineGlobals.GetEventServer();
			if (eventServer == null)
			{
				result = null;
			}
			else
			{
				// The host name is copied from the native string field at byte offset 88, and null
				// is returned when there is no event server.
				result = new string(EngineGlobals.GetStringBuffer((NativeStrings.NativeStringFieldPtr*)((byte*)eventServer + 88)));
			}
			return result;
		}
	}

	public virtual IEvent CreateFentetorEvent()
	{
		EventImpl @object = null;
		@object = new EventImpl();
		IEvent result = @object;
		return result;
	}
}
