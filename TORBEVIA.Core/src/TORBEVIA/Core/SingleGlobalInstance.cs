/*
 * Opens or creates a named system mutex whose existence marks a running instance, and isCreated
 * tells whether this call created it. The mutex is not acquired here, and it is opened to everyone
 * with full rights.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace TORBEVIA.Core
{
    public class SingleGlobalInstance : IDisposable
    {
        private Mutex _Mutex;
        public bool isCreated;
        private bool _isDisposed;

        public SingleGlobalInstance(string mutex_name)
        {
            _Mutex = new Mutex(false, mutex_name, out isCreated);
            var allowEveryoneRule = new MutexAccessRule(
                new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                MutexRights.FullControl,
                AccessControlType.Allow);
            var securitySettings = new MutexSecurity();
            securitySettings.AddAccessRule(allowEveryoneRule);
            _Mutex.SetAccessControl(securitySettings);
        }

        public void Dispose()
        {
            if (_isDisposed) return;

            _isDisposed = true;
            // Only the instance that created the mutex closes its handle.
            if (isCreated)
            {
                _Mutex.Dispose();
            }
        }
    }
}
