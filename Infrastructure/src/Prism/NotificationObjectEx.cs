/*
 * Extends Prism's NotificationObject with a CallerMemberName overload of RaisePropertyChanged and
 * with SetProperty helpers that assign a backing field only when the value differs and then raise
 * the change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.Practices.Prism.ViewModel;

namespace Infrastructure.Prism
{
    [Serializable]
    public class NotificationObjectEx : NotificationObject
    {
        protected void RaisePropertyChanged([CallerMemberName]string propertyName = null)
        {
            base.RaisePropertyChanged(propertyName);
        }


        protected virtual bool SetProperty<T>(ref T field, T newValue, Expression<Func<T>> propertyExpression)
        {
            // Uses the default comparer of T, so for reference types without an Equals override
            // only a different reference counts as a change; when equal it returns false and
            // raises nothing.
            if (EqualityComparer<T>.Default.Equals(field, newValue))
                return false;

            field = newValue;
            RaisePropertyChanged(propertyExpression);
            return true;
        }

        protected virtual bool SetProperty<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, newValue))
                return false;

            field = newValue;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
