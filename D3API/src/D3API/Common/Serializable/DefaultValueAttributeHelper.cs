/*
 * Turns a property's DefaultValueAttribute into a value of the property's own type. A value of
 * that type is returned as is. Otherwise the property type's TypeConverter converts it when it can
 * accept the value's type, and in all remaining cases null comes back.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace D3API.Common.Serializable
{
    class DefaultValueAttributeHelper
    {
        // ptoducing default value for the property depending on attributes
        public static object GetValue(Type type, string propName)
        {
            if (type == null || propName == null)
            {
                throw new ArgumentNullException();
            }

            // GetProperty returns null for an unknown name, so the other overload then throws
            // ArgumentNullException.
            PropertyInfo pi = type.GetProperty(propName);
            return GetValue(pi);
        }
        public static object GetValue(PropertyInfo pi)
        {
            if (pi == null)
            {
                throw new ArgumentNullException();
            }

            Type propertyType = pi.PropertyType;

            // getting our DefaultValue attribute
            DefaultValueAttribute attr =
                (DefaultValueAttribute)Attribute.GetCustomAttribute(pi, typeof(DefaultValueAttribute));

            if (attr != null && attr.Value != null)
            {
                // GetType is called on the attribute value, which is non-null here.
                Type valueType = attr.Value.GetType();
                if (valueType.Equals(propertyType))
                {
                    return attr.Value;
                }
                else
                {
                    // For example, a default written as the string "5" on an int property is
                    // converted to the integer 5 by the Int32 converter.
                    TypeConverter tc = TypeDescriptor.GetConverter(propertyType);
                    if (tc != null && tc.CanConvertFrom(valueType))
                    {
                        return tc.ConvertFrom(attr.Value);
                    }
                }
            }
            // Null is returned for a missing attribute, a null default and an unconvertible
            // default alike, so callers cannot tell these cases apart.
            return null;
        }
    }
}
