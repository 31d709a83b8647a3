/*
 * Installs the unhandled-exception handlers once, with HandleSet guarding against a second
 * install. The Windows Forms thread handler logs the exception text and then acts on the int at
 * byte offset 212 of the engine's base app record: 1 writes a dump and continues, 2 sets Abort and
 * throws a wrapping FentetorException, and any other value only logs.
 */
using System;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Solrovan.Sys;

namespace Solrovan;

internal static partial class UnhandledCatcher
{
	private static bool Abort;

	private static bool HandleSet;

	private unsafe static void UnhandledThreadHandler(object sender, ThreadExceptionEventArgs args)
	{
		string obj = null;
		obj = FentetorException.ExceptionToString(args.Exception);
		DebugLog.DoDbgLog("ERR_MSG", "THREAD EXCEPTION", obj, EVT_LOG_TYPE.LOG_LEVEL1);
		BASIC_APP* bscPreBase = EngineGlobals.GetBscPreBase();
		switch (*(int*)((byte*)bscPreBase + 212))
		{
		case 1:
			EngineGlobals.WriteDumpAndContinue(true, 0);
			break;
		case 2:
			Abort = true;
			throw new FentetorException("Restart on fail. Tread exception.", args.Exception);
		}
	}

	private static void RemoveHandler()
	{
	}

	[SecurityPermission(SecurityAction.Demand, ControlAppDomain = true)]
	public static void SetHandler()
	{
		if (HandleSet)
		{
			return;
		}
		Application.ThreadException += new ThreadExceptionEventHandler(UnhandledThreadHandler);
		AppDomain domain = Thread.GetDomain();
		domain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledDomainHandler);
		HandleSet = true;
	}
}
