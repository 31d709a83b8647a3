/*
 * Hands out one lazily created, process-wide notifier. Its SendNotify calls every subscriber of
 * OnProcessNotifyEvent on the caller's thread; LicenceManager uses it to broadcast shutdown.
 */
namespace TORBEVIA.Core.Process
{
    internal class ProcessNotify : IProcessNotify
    {
        public event ProcessNotifyEvent OnProcessNotifyEvent;
        object _syncObj = new object();

        public ProcessNotify()
        {

        }

        public void SendNotify(ProcessNotifyType type)
        {
            // Handlers run while the lock is held, so concurrent notifications are delivered one
            // at a time.
            lock (_syncObj)
            {
                if (null != OnProcessNotifyEvent)
                    OnProcessNotifyEvent(type);
            }
        }
    }

    public class ProcessNotifyManager
    {
        private static IProcessNotify _procNotify;
        private static object _syncObj = new object();

        private ProcessNotifyManager()
        {

        }

        public static IProcessNotify ProcNotifySingle
        {
            get
            {
                // The unlocked check is repeated under the lock so only one notifier is created.
                if (null != _procNotify)
                    return _procNotify;
                lock (_syncObj)
                {
                    if (null == _procNotify)
                        _procNotify = new ProcessNotify();
                    return _procNotify;
                }
            }
        }
    }
}
