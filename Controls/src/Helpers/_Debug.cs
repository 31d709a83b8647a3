/*
 * Offers a DEBUG-only WriteLine; in DEBUG builds each call acquires and releases a machine-wide
 * named mutex.
 */
namespace Controls.Helpers
{
	using System.Diagnostics;
	using System.Threading;

	public class _Debug
	{
		static int ID = 0;

		[Conditional("DEBUG")]
		public static void WriteLine(string format, params object[] args)
		{
			DebugMutex.WaitOne();

			DebugMutex.ReleaseMutex();
		}

		/// <summary>
		/// The Global prefix makes the mutex shared across all sessions on the machine, not just
		/// this process.
		/// </summary>
		static readonly Mutex DebugMutex = new Mutex(false, @"Global\DebugMutex");
	}
}
