/*
 * Adds SetProperty helpers on top of Prism's NotificationObject. Both overloads store the value
 * and raise PropertyChanged only when it differs, and return whether it did.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Microsoft.Practices.Prism.ViewModel;

namespace Solrovan.Practices.Prism.Extender {
    /// <summary>
    /// Base class for ViewModels
    /// </summary>
    [Serializable]
    public abstract class ObservableObject : NotificationObject {
        /// <inheritdoc/>
        protected virtual bool SetProperty<T>( ref T field, T newValue, Expression<Func<T>> propertyExpression ) {
            // Equal values, including two nulls, return false without notifying.
            // SetPropertyAndValidate depends on this and skips validation in that case.
            if( EqualityComparer<T>.Default.Equals( field, newValue ) ) { return false; }
            field = newValue;
            // The field is assigned first, so listeners read the new value.
            RaisePropertyChanged<T>( propertyExpression );
            return true;
        }

        /// <inheritdoc/>
        protected virtual bool SetProperty<T>( ref T field, T newValue, string propertyName ) {
            if( EqualityComparer<T>.Default.Equals( field, newValue ) ) { return false; }
            field = newValue;
            RaisePropertyChanged( propertyName );
            return true;
        }
    }
}
