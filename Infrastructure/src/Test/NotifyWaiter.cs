/*
 * Test helper that blocks until an object raises PropertyChanged for a chosen property and can
 * then check that property's value. The waiter subscribes in its constructor, so it must be
 * created before the action that raises the change; Wait, or disposing it at the end of a using
 * block, then waits up to Timeout. The AutoResetEvent stays set, so a change raised before Wait is
 * called is still seen.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;

namespace Infrastructure.Test
{
    public class NotifyWaiter : IDisposable
    {
        public static TimeSpan DefaultTimeout = TimeSpan.FromSeconds(3);

        public static NotifyWaiter Wait<T>(INotifyPropertyChanged notifyObject, Expression<Func<T>> action, TimeSpan timeout, bool checkValue, object expectedValue)
        {
            // The lambda body must be a plain member access such as () => vm.Name, otherwise the
            // cast throws; only the member name is used.
            var body = (MemberExpression) action.Body;
            var propertyName = body.Member.Name;
            return new NotifyWaiter(notifyObject, propertyName, timeout, checkValue, expectedValue);
        }


        public static NotifyWaiter Wait<T>(INotifyPropertyChanged notifyObject, Expression<Func<T>> action)
        {
            return Wait(notifyObject, action, DefaultTimeout, false, null);
        }

        public static NotifyWaiter Wait<T>(INotifyPropertyChanged notifyObject, Expression<Func<T>> action, object expectedValue)
        {
            return Wait(notifyObject, action, DefaultTimeout, true, expectedValue);
        }

        public static NotifyWaiter Wait(INotifyPropertyChanged notifyObject, string propertyName, TimeSpan timeout, bool checkValue, object expectedValue)
        {
            return new NotifyWaiter(notifyObject, propertyName, timeout, checkValue, expectedValue);
        }

        public static NotifyWaiter Wait(INotifyPropertyChanged notifyObject, string propertyName)
        {
            return Wait(notifyObject, propertyName, DefaultTimeout, false, null);
        }

        public static NotifyWaiter Wait(INotifyPropertyChanged notifyObject, string propertyName, object expectedValue)
        {
            return Wait(notifyObject, propertyName, DefaultTimeout, true, expectedValue);
        }


        public string PropertyName { get; private set; }

        public INotifyPropertyChanged NotifyObject { get; private set; }

        public TimeSpan Timeout { get; private set; }

        public bool CheckValue { get; private set; }

        public object ExpectedValue { get; private set; }

        public NotifyWaiter(INotifyPropertyChanged notifyObject, string propertyName, TimeSpan timeout, bool checkValue, object expectedValue)
        {
            NotifyObject = notifyObject;
            PropertyName = propertyName;
            Timeout = timeout;
            CheckValue = checkValue;
            ExpectedValue = expectedValue;

            _notifyEvent = new AutoResetEvent(false);

            NotifyObject.PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null PropertyName matches any change; the handler unsubscribes after the first
            // match, so only one notification is recorded.
            if (PropertyName != null && e.PropertyName != PropertyName)
                return;

            NotifyObject.PropertyChanged -= OnPropertyChanged;
            _notifyEvent.Set();
        }

        public void Wait()
        {
            // Timeout is converted to whole milliseconds, 3000 for the default of three seconds;
            // on expiry it throws with the property name in the message.
            if (!this._notifyEvent.WaitOne((int)Timeout.TotalMilliseconds))
            {
                throw new Exception(string.Format("Waiting for property \"{0}\" change fail because of a timeout", this.PropertyName));
            }

            if (CheckValue)
            {
                // The value is read by reflection when Wait runs, not at the moment of the change,
                // so a later change before that point is what gets checked.
                var property = this.NotifyObject.GetType().GetProperty(this.PropertyName);
                var value = property.GetValue(this.NotifyObject);

                // Null matches only a null expected value; otherwise the actual value's Equals
                // decides, so a boxed int 5 does not match an expected long 5.
                if (value == null ? ExpectedValue != null : !value.Equals(this.ExpectedValue))
                {
                    throw new Exception(string.Format("The expected value of the property \"{0}\" is \"{1}\" instead of \"{2}\"", this.PropertyName, this.ExpectedValue, value));
                }
            }
        }

        public void Dispose()
        {
            // Disposing waits, so a using block around the triggering code fails at its end if the
            // change does not come or the value is wrong.
            this.Wait();
        }


        private AutoResetEvent _notifyEvent;
    }
}
