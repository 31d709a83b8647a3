/*
 * Extension methods that let any INotifyPropertyChanged call Wait directly; each overload passes
 * its arguments unchanged to the matching static NotifyWaiter.Wait, so the shorter ones use
 * DefaultTimeout and check the value only when an expected value is given.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Infrastructure.Test
{
    public static class NotifyWaiterExtention
    {
        public static NotifyWaiter Wait<T>(this INotifyPropertyChanged notifyObject, Expression<Func<T>> action, TimeSpan timeout, bool checkValue, object expectedValue)
        {
            return NotifyWaiter.Wait(notifyObject, action, timeout, checkValue, expectedValue);
        }


        public static NotifyWaiter Wait<T>(this INotifyPropertyChanged notifyObject, Expression<Func<T>> action)
        {
            return NotifyWaiter.Wait(notifyObject, action);
        }

        /// <summary>
        /// Example: using (vm.Wait(() =&gt; vm.Name, "x")) { vm.Name = "x"; } subscribes first,
        /// runs the body, then waits up to three seconds and checks that Name equals "x".
        /// </summary>
        public static NotifyWaiter Wait<T>(this INotifyPropertyChanged notifyObject, Expression<Func<T>> action, object expectedValue)
        {
            return NotifyWaiter.Wait(notifyObject, action, expectedValue);
        }

        public static NotifyWaiter Wait(this INotifyPropertyChanged notifyObject, string propertyName, TimeSpan timeout, bool checkValue, object expectedValue)
        {
            return NotifyWaiter.Wait(notifyObject, propertyName, timeout, checkValue, expectedValue);
        }

        public static NotifyWaiter Wait(this INotifyPropertyChanged notifyObject, string propertyName)
        {
            return NotifyWaiter.Wait(notifyObject, propertyName);
        }

        public static NotifyWaiter Wait(this INotifyPropertyChanged notifyObject, string propertyName, object expectedValue)
        {
            return NotifyWaiter.Wait(notifyObject, propertyName, expectedValue);
        }
    }
}
