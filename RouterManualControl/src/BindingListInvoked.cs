using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RouterManualControl
{
    /// <summary>
    /// A binding list whose change notices reach its bound control on the control's own thread:
    /// a change made on another thread is marshalled through the control's Invoke.
    /// </summary>
    public class BindingListInvoked<T> : BindingList<T>
    {
        private readonly ISynchronizeInvoke invoker;

        public BindingListInvoked(ISynchronizeInvoke invoker)
        {
            this.invoker = invoker;
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (invoker != null && invoker.InvokeRequired)
                invoker.Invoke(new Action<ListChangedEventArgs>(base.OnListChanged), new object[] { e });
            else
                base.OnListChanged(e);
        }

        /// <summary>
        /// Orders the items by the key and tells the control once, with a reset.
        /// </summary>
        public void Sort<TKey>(Func<T, TKey> keySelector)
        {
            List<T> sorted = this.OrderBy(keySelector).ToList();
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                for (int i = 0; i < sorted.Count; i++)
                    Items[i] = sorted[i];
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            ResetBindings();
        }
    }
}
