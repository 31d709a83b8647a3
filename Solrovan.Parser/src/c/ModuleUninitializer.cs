/*
 * Keeps one process-wide stack of EventHandler callbacks and runs them in reverse order of
 * registration when the application domain unloads or the process exits. The static constructor
 * builds the single instance, whose private constructor subscribes to both events. AddHandler
 * pushes callbacks, and SingletonDomainUnload pops and invokes them. Both methods take the same
 * static lock, so registering and draining never interleave across threads.
 */
using System;
using System.Collections;
using System.Security;
using System.Security.Permissions;
using System.Runtime;
using System.Security.Policy;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Threading;

namespace c
{
  internal class ModuleUninitializer : Stack {
    private static object @lock = new Object () ;
    [SecurityCritical]
    static ModuleUninitializer() {
      _ModuleUninitializer = new ModuleUninitializer();
    }

    internal static ModuleUninitializer _ModuleUninitializer;

    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler) {
      bool __lockTaken = false;
#pragma warning disable 0436
      RuntimeHelpers.PrepareConstrainedRegions();
      try {
        RuntimeHelpers.PrepareConstrainedRegions();
        // The ref flag is set only once the lock is really acquired, so the finally block releases
        // only a lock that is held.
        Monitor.Enter(@lock, ref __lockTaken);
        // Prepares the handler for running in a constrained execution region before it is stored.
        RuntimeHelpers.PrepareDelegate(handler);
        Push(handler);
      }
      finally {
        if (__lockTaken) Monitor.Exit(@lock);
      }
#pragma warning restore 0436
    }

    [SecuritySafeCritical]
    private ModuleUninitializer() {

      // The same callback serves both events; handlers are popped as they run, so each runs
      // once.
      EventHandler callback = new EventHandler(SingletonDomainUnload);
      System.AppDomain.CurrentDomain.DomainUnload += callback;
      System.AppDomain.CurrentDomain.ProcessExit += callback;
    }

    [PrePrepareMethod()]
    [SecurityCritical]
    private void SingletonDomainUnload(System.Object source,
                                       System.EventArgs arguments) {
      bool __lockTaken = false;
#pragma warning disable 0436
      RuntimeHelpers.PrepareConstrainedRegions();
      try {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref __lockTaken);
        // Pops each handler before running it, so handlers leave the stack once they run.
        while (Count > 0) {
          EventHandler handler = (EventHandler)Pop();
          // Each handler receives the sender and arguments of whichever event, DomainUnload or
          // ProcessExit, started the drain.
          handler(source, arguments);
        }

      }
      finally {
        if (__lockTaken) Monitor.Exit(@lock);
      }
#pragma warning restore 0436
    }
  }
}
