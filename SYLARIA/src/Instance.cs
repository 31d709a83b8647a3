using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;

namespace SYLARIA
{
    /// <summary>
    /// Defines methods for working with application instance
    /// </summary>
    public sealed class Instance
    {
        #region Members

        /// <summary>
        /// Mutex which we use to make only single instance available
        /// </summary>
        private static Mutex _mutex = null;

        /// <summary>
        /// PInvoke decalration for setting window in foreground
        /// </summary>
        /// <param name="hWnd">Handle of window which has to be set in foreground</param>
        /// <returns>Returns nonzero value if succeeded</returns>
        [DllImport("User32.dll")]
        private static extern int SetForegroundWindow(IntPtr hWnd);

        #endregion

        #region Single instance 

        /// <summary>
        /// Gets single instance lock
        /// </summary>
        /// <param name="name">Name of the instance</param>
        /// <returns>In case of success first call returns true, others will return false</returns>
        public static bool Lock(string name)
        {
            // Try to get lock for application memory
            bool first = false;
            // The calling thread becomes the owner only when it created the mutex; first is false
            // when another process already holds the name. Call this from the thread that later
            // raises ApplicationExit, because ReleaseMutex must run on the owning thread.
            _mutex = new Mutex(true, name, out first);

            // Handle exit
            if (first)
            {
                // Only the owner registers the release, so a second instance never releases a
                // mutex it doesn't hold.
                Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            }

            return first;
        }

        /// <summary>
        /// Gets the number of existing instances
        /// </summary>
        /// <returns>Number of instances in memory</returns>
        public static int Count()
        {
            // Check if we are debugging
            string currentName = Process.GetCurrentProcess().ProcessName;
            string potentialOtherName = currentName;
            // Under the debugger host the process name ends in ".vshost"; both the plain and the
            // host form are counted.
            if (currentName.EndsWith(".vshost"))
            {
                currentName = currentName.Replace(".vshost", string.Empty);
            }
            else
            {
                // This is the most inptobable scenario, but we have to check it too
                potentialOtherName = currentName + ".vshost";
            }

            // First count ordinary process
            int count = 0;
            Process[] instances = Process.GetProcessesByName(currentName);
            // The count includes the current process, so a lone instance gives 1.
            count += instances.Length;

            // Now count vshost
            instances = Process.GetProcessesByName(potentialOtherName);
            count += instances.Length;

            return count;
        }

        /// <summary>
        /// Makes other instance visible by bringing it in foreground
        /// </summary>
        public static void ActivateCompetitor()
        {
            // Q: Will this work if other instance runs under different user?

            Process current = Process.GetCurrentProcess();
            // Only the exact current process name is searched, not its ".vshost" counterpart.
            Process[] instances = Process.GetProcessesByName(current.ProcessName);

            Process other = null;
            for (int i = 0; i < instances.Length; ++i)
            {
                // Pass us
                if (instances[i].Id == current.Id)
                {
                    continue;
                }

                // Otherwise this is other process
                other = instances[i];
                // The first other match is used when several instances exist.
                break;
            }

            if (null == other)
            {
                // No other instance was found, so there is nothing to bring forward.
                return;
            }

            // Set foreground
            SetForegroundWindow(other.MainWindowHandle);
        }

        /// <summary>
        /// Makes this instance visible by bringing it in foreground
        /// </summary>
        public static void BringToFront()
        {
            Process current = Process.GetCurrentProcess();
            // MainWindowHandle is zero when the process has no main window yet.
            SetForegroundWindow(current.MainWindowHandle);
        }

        /// <summary>
        /// Can't be instantiated by user
        /// </summary>
        private Instance() { }

        #endregion

        #region Destructors

        /// <summary>
        /// Releases mutex
        /// </summary>
        private static void Release()
        {
            // Release mutex
            if (_mutex != null)
            {
                // Must run on the thread that acquired the mutex.
                _mutex.ReleaseMutex();
                // Clearing the field makes a second Release do nothing.
                _mutex = null;
            }
        }

        /// <summary>
        /// Releases mutex when application exits
        /// </summary>
        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            Release();
        }

        #endregion
    }
}
