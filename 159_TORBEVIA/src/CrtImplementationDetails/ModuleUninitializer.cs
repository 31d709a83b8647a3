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
			// One handler serves both events, so it may run twice: once for domain unload and once
			// for process exit.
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
				// Runs under the same lock as AddHandler, so no handler can be added while the
				// stack is walked; the stack is not emptied afterwards.
				foreach (EventHandler handler in this)
				{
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
