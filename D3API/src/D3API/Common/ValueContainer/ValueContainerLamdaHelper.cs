/*
 * Extension methods that read and write typed values in an IValueContainer by property name. The
 * name is given either as a string or through a lambda such as () => Volume, resolved by
 * PropertySupport.GetPropertyName. TryGetValue returns false and leaves the field untouched when
 * the container returns null. If the stored value is of another type it converts it and logs an
 * assertion. The WithDefault variants assign the default on a miss. The ref-field SetValue writes
 * only when the value actually changes.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Solrovan;
using D3API.Common.Helpers;

namespace D3API.Common.ValueContainer
{
    public static class ValueContainerLamdaHelper
    {
        public static bool TryGetValue<T>(this IValueContainer valueContainer, ref T field, Expression<Func<T>> propertyExpression) where T : IConvertible
        {
            string propertyName = PropertySupport.GetPropertyName(propertyExpression);
            return TryGetValue(valueContainer, ref field, propertyName);
        }
        
        public static bool TryGetValue<T>(this IValueContainer valueContainer, ref T field, string propertyName) where T : IConvertible
        {
            // An empty name is rejected here too, with the same exception.
            if (valueContainer == null || String.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("IValueContainer or PropertyName can not be a null when you call TryGetValue<T>(this IValueContainer valueContainer, ref T field, string propertyName)");
            }

            bool result = false;
            object propertyValue;

            // A null from the container counts as missing, and the field keeps its previous value.
            if ((propertyValue = valueContainer.GetValue(propertyName)) != null)
            {
                result = true;
                if(propertyValue is T)
                {
                    field = (T) propertyValue;
                }
                else
                {
                    // For example, a stored string "42" read as int gives 42. A value that cannot
                    // be converted makes ChangeType throw before the assertion is reached.
                    field = (T)Convert.ChangeType(propertyValue, typeof(T));
                    FentetorException.AssertAndLog("Called (T)Convert.ChangeType(propertyValue, typeof(T))");
                }
            }

            return result;
        }

        public static bool TryGetValueWithDefault<T>(this IValueContainer valueContainer, ref T field, T defaultValue, Expression<Func<T>> propertyExpression) where T : IConvertible
        {
            bool result;
            // On a miss the field is set to defaultValue. The return value still reports whether
            // the container held a value.
            if(!(result = TryGetValue(valueContainer, ref field, propertyExpression)))
            {
                field = defaultValue;
            }
            return result;
        }
        
        public static bool TryGetValueWithDefault<T>(this IValueContainer valueContainer, ref T field, T defaultValue, string propertyName) where T : IConvertible
        {
            bool result;
            if (!(result = TryGetValue(valueContainer, ref field, propertyName)))
            {
                field = defaultValue;
            }
            return result;
        }
     

        public static bool SetValue<T>(this IValueContainer valueContainer, ref T field, T newValue, Expression<Func<T>> propertyExpression) where T : IConvertible
        {
            bool result = false;

            // Uses the default equality comparer. For example, a field of 5 and a newValue of 5
            // return false and leave the container untouched.
            if (!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                result = true;
                field = newValue;                
                // The field is updated before the container write, so if that write throws the
                // field already holds the new value.
                SetValue(valueContainer, newValue, propertyExpression);
            }

            return result;
        }
        
        public static void SetValue<T>(this IValueContainer valueContainer, T newValue, Expression<Func<T>> propertyExpression) where T : IConvertible
        {
            string propertyName = PropertySupport.GetPropertyName(propertyExpression);
            SetValue(valueContainer, propertyName, newValue);
        }
        
        public static void SetValue<T>(this IValueContainer valueContainer, string propertyName, T newValue) where T : IConvertible
        {
            if (valueContainer == null || String.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("IValueContainer or PropertyName can not be a null when you call SetValue<T>(this IValueContainer valueContainer, T newValue, string propertyName)");
            }

            valueContainer.SetValue(propertyName, newValue);
        }
    }
}
