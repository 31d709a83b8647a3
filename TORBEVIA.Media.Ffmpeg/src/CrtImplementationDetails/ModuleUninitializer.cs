using System;
using System.Security;
using System.Security.Permissions;
using System.Collections;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Threading;

namespace CrtImplementationDetails
{
	/// <summary>
	/// Handlers are kept on a stack, so they run in reverse order of registration.
	/// </summary>
	internal class ModuleUninitializer : Stack
	{
		internal static ModuleUninitializer _ModuleUninitializer;
		private static Object @lock;
		//---------------------------------------
		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool enter = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref enter);

				// Prepares the handler ahead of time so that calling it at unload does not need to
				// compile it then.
				RuntimeHelpers.PrepareDelegate(handler);
				Push(handler);
			}
			finally
			{
				if (enter)
				{
					Monitor.Exit(@lock);
				}
			}
		}
		[SecurityCritical]
		static ModuleUninitializer()
		{
			@lock = new object();
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}
		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			// One handler serves both events; handlers are popped as they run, so each runs once.
			EventHandler handler = SingletonDomainUnload;
			AppDomain.CurrentDomain.DomainUnload += handler;
			AppDomain.CurrentDomain.ProcessExit += handler;
		}
		[SecurityCritical]
		[PrePrepareMethod]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool enter = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref enter);
				// Runs under the same lock as AddHandler; pops each handler before running it, so
				// handlers leave the stack once they run.
				while (Count > 0)
				{
					EventHandler handler = (EventHandler)Pop();
					handler(source, arguments);
				}
			}
			finally
			{
				if (enter)
				{
					Monitor.Exit(@lock);
				}
			}
		}
	}
}
