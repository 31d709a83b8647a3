/*
 * Gets a property's name from a lambda, so () => item.Name returns "Name" without a string
 * literal.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace D3API.Common.Helpers
{
    public static class PropertySupport
    {
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException("propertyExpression");
            }

            // Only a bare member access passes here; a method call throws at this point. A field
            // access passes this check but fails the property check below.
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("Invalid argument", "propertyExpression");
            }

            PropertyInfo propertyInfo = memberExpression.Member as PropertyInfo;
            if (propertyInfo == null)
            {
                throw new ArgumentException("Argument is not a property", "propertyExpression");
            }

            return propertyInfo.Name;
        }
    }
}
