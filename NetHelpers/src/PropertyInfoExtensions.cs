using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NetHelpers
{
    public static class PropertyInfoExtensions
    {
        /// <summary>
        /// The attributes of the property itself (inherited ones included); when it has none, those of the
        /// property of the same name on the first interface of its reflected type that has any.
        /// </summary>
        public static IEnumerable<T> GetAttributesIncludeInterfaces<T>(this PropertyInfo p_info) where T : Attribute
        {
            var own = Attribute.GetCustomAttributes(p_info, typeof(T), true).Cast<T>().ToArray();
            if (own.Length > 0 || p_info.ReflectedType == null)
                return own;

            foreach (var t in p_info.ReflectedType.GetInterfaces())
            {
                var prop = t.GetProperty(p_info.Name);
                if (prop == null)
                    continue;
                var attrs = Attribute.GetCustomAttributes(prop, typeof(T), true).Cast<T>().ToArray();
                if (attrs.Length > 0)
                    return attrs;
            }
            return own;
        }

        /// <summary>
        /// The name of the property's DisplayNameAttribute (a LocalizedDisplayNameAttribute too), or null.
        /// </summary>
        public static string GetPropertyDisplayName(this PropertyInfo p_info)
        {
            var attr = p_info.GetAttributesIncludeInterfaces<System.ComponentModel.DisplayNameAttribute>().FirstOrDefault();
            return attr == null ? null : attr.DisplayName;
        }
    }
}
