/*
 * Computes percentages and cancellation for IProgressCallback, supplies an ICancellable that runs
 * an optional action on its first Cancel, and wraps another callback in a proxy. The proxy
 * forwards every property to its target and still works when the target is null. The proxy's
 * Progress goes through the Percent extension, so it follows the wrapped callback's From, To and
 * Position.
 */
using System;

namespace Solrovan.Actions
{
    public static class ProgressCallbackExtension
    {
        public static double Range(this IProgressCallback progress)
        {
            return progress.To - progress.From;
        }

        public static double Percent(this IProgressCallback progress)
        {
            // A zero span returns 0 instead of dividing by zero. For example, From 10, To 60 and
            // Position 35 give (25*100)/50 = 50. A Position outside From..To gives a value below 0
            // or above 100, because nothing clamps it.
            return progress.Range() == 0 ? 0 : ((progress.Position - progress.From)*100.0)/progress.Range();
        }

        public static bool IsCancelled(this IProgressCallback progress)
        {
            var cancellable = progress.Cancellable;
            // A callback with no Cancellable can never be cancelled, so it reports false.
            if (cancellable == null)
                return false;

            return cancellable.IsCancelRequested;

        }

        public static bool Cancel(this IProgressCallback progress)
        {
            var cancellable = progress.Cancellable;
            if (cancellable == null)
                return false;

            cancellable.Cancel();

            // Reports whether the request took effect by reading the flag back after Cancel. It
            // returns false when there is no cancellable.
            return cancellable.IsCancelRequested;

        }
    }

    public class CancellableImpl : ICancellable
    {

        public CancellableImpl()
        {
        }

        public CancellableImpl(Action on_cancel)
        {
            OnCancelAction = on_cancel;
        }

        public void Cancel()
        {
            // Only the first call sets the flag and runs OnCancelAction; later calls return here.
            if (Cancelled)
                return;

            // The flag is set before the action runs, so a Cancel made from inside the action
            // returns at once.
            Cancelled = true;

            if (OnCancelAction != null)
                OnCancelAction();

        }

        public bool IsCancelRequested
        {
            get
            {
                return Cancelled;
            }
            
        }

        private bool Cancelled;
        /// <summary>
        /// Public and settable after construction. When it is null, Cancel only sets the flag.
        /// </summary>
        public Action OnCancelAction;
    }

    public class ProgressCallbackProxy : IProgressCallback
    {
        public ProgressCallbackProxy(IProgressCallback ipc)
        {
            ProxyCallback = ipc;
        }

        /// <summary>
        /// May be null or replaced at any time. With no target, each getter returns an empty
        /// string, 0 or null, and each setter drops the value.
        /// </summary>
        public IProgressCallback ProxyCallback { get; set; }

        public string Status
        {
            get { return ProxyCallback != null ? ProxyCallback.Status : String.Empty; }
            set
            {
                if (ProxyCallback != null)
                    ProxyCallback.Status = value;
            }
        }

        public string Title
        {
            get { return ProxyCallback != null ? ProxyCallback.Title : String.Empty; }
            set
            {
                if (ProxyCallback != null)
                    ProxyCallback.Title = value;
            }
        }

        public string Text
        {
            get { return ProxyCallback != null ? ProxyCallback.Text : String.Empty; }
            set
            {
                if (ProxyCallback != null)
                    ProxyCallback.Text = value;
            }
        }

        public double From
        {
            get { return ProxyCallback != null ? ProxyCallback.From : 0; }
            set
            {
                if (ProxyCallback != null)
                    ProxyCallback.From = value;
            }
        }

        public double To
        {
            get { return ProxyCallback != null ? ProxyCallback.To : 0; }
            set
            {
                if (ProxyCallback != null)
                    ProxyCallback.To = value;
            }
        }

        public double Position
        {
            get { return ProxyCallback != null ? ProxyCallback.Position : 0; }
            set
            {
                if (ProxyCallback != null)
                    ProxyCallback.Position = value;
            }
        }

        public double Progress
        {
            get
            {
                // Built from this proxy's own From, To and Position, which read through to
                // ProxyCallback. With no target the range is 0, so this gives 0.
                return this.Percent();
            }
        }

        public ICancellable Cancellable
        {
            get { return ProxyCallback != null ? ProxyCallback.Cancellable : null; }
            set
            {
                if (ProxyCallback == null) return;
                ProxyCallback.Cancellable = value;
            }
        }
    }
}
