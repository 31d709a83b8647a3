using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Diagnostics;
using System.Reflection;

namespace Contracts.Settings
{
    /// <summary>
    /// Lookups and setters over the tabs, groups and properties of a property layout. Properties
    /// are found by their UID or, for attribute properties, by a group UID suffix.
    /// </summary>
    public static class PropertyLayoutExtensions
    {
        /// <summary>
        /// Returns the first property whose UID equals the key, or null when none matches. Null
        /// tabs, groups and items are skipped, so a partly filled layout can still be searched.
        /// </summary>
        public static IPropertyEdit GetPropertyEditItem(this IPropertyLayout layout, string key)
        {
            foreach (var tab in layout.Tabs)
            {
                if (tab != null)
                {
                    foreach (var group in tab.Groups)
                    {
                        if (group != null)
                        {
                            foreach (var item in group.Properties)
                            {
                                if (item == null) continue;
                                if (item.UID == key)
                                    return item;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Attribute properties live in a group whose UID ends with
        /// "attr_group_{attr_name}_{db_id}". The first property of the first matching group is
        /// returned. Unlike GetPropertyEditItem, a null tab or group here throws instead of being
        /// skipped.
        /// </summary>
        public static IPropertyEdit GetAttrPropertyEditItem(this IPropertyLayout layout, string db_id, string attr_name)
        {
            string pattern = string.Format("attr_group_{0}_{1}", attr_name, db_id);

            IPropertyGroup group = null;
            foreach (var tab in layout.Tabs)
            {
                // EndsWith does a culture-sensitive comparison, and a UID that only shares the
                // suffix also matches.
                group = tab.Groups.FirstOrDefault(gr => gr.UID.EndsWith(pattern));
                if (group != null)
                    break;
            }
            if (group == null)
                return null;
            // A matching group with no properties yields null, which callers treat as not found.
            return group.Properties.FirstOrDefault();
        }

        /// <summary>
        /// Sets a property value.
        /// </summary>
        /// <param name="key">Identifier of the property to be set.</param>
        /// <param name="valueNew">New property value.</param>
        /// <param name="msg">Diagnostic message.</param>
        public static bool SetPropertyValue(this IPropertyLayout layout, string key, object valueNew, out string msg)
        {
            // Returns false and sets msg on not found, read-only or unchanged. It returns true and
            // an empty msg only when the value was written.
            var prop = GetPropertyEditItem(layout, key);
            if (prop == null)
            {
                msg = string.Format("Property with UID '{0}' is not found.", key);
                Debug.Fail(msg);
                return false;
            }
            else if (prop.IsReadOnly)
            {
                msg = string.Format("The property with UID '{0}' is read-only. Setting prohibited.", key);
                Debug.Fail(msg);
                return false;
            }
            else if (prop.RealProperty == valueNew)
            {
                msg = string.Format("The property  with UID '{0}' has  the same value equal to '{1}'", key, prop.RealProperty);
                return false;
            }
            else
            {
                prop.RealProperty = valueNew;
                msg = "";
                return true;
            }
        }

        /// <summary>
        /// Sets a property attribute value.
        /// </summary>
        /// <param name="db_id">MDB ID</param>
        /// <param name="attr_name">Attribute Name.</param>
        /// <param name="value_new">New property attribute value.</param>
        /// <param name="msg">Diagnostic message.</param>
        public static bool SetAttrPropertyValue(this IPropertyLayout layout, string db_id, string attr_name, object value_new, out string msg)
        {
            // Same outcome rules as SetPropertyValue, but misses are reported without Debug.Fail.
            var prop = GetAttrPropertyEditItem(layout, db_id, attr_name);
            if (prop == null)
            {
                msg = string.Format("Property attribute with MDB ID '{0}' and Name '{1}' is not found.", db_id, attr_name);
                return false;
            }
            else if (prop.IsReadOnly)
            {
                msg = string.Format("The property attribute with MDB ID '{0}' and Name '{1}' is read-only. Setting prohibited.", db_id, attr_name);
                return false;
            }
            else if (prop.RealProperty == value_new)
            {
                msg = string.Format("The property attribute with MDB ID '{0}' and Name '{1}' has the same value equal to '{2}'", db_id, attr_name, prop.RealProperty);
                return false;
            }
            else
            {
                prop.RealProperty = value_new;
                msg = "";
                return true;
            }
        }

        /// <summary>
        /// Throws NotSupportedException rather than returning null when the UID is missing. Use
        /// PropertyValueContainsProperty to test first.
        /// </summary>
        public static Type GetPropertyType(this IPropertyLayout layout, string key)
        {
            var prop = GetPropertyEditItem(layout, key);
            if (prop == null)
                throw new NotSupportedException(string.Format("Can't find property with UID = {0}", key));
            return prop.PropertyType;
        }

        public static object GetPropertyValue(this IPropertyLayout layout, string key)
        {
            var prop = GetPropertyEditItem(layout, key);
            if (prop == null)
                throw new NotSupportedException(string.Format("Can't find property with UID = {0}", key));
            return prop.RealProperty;
        }

        public static object GetAttrPropertyValue(this IPropertyLayout layout, string db_id, string attr_name)
        {
            var prop = GetAttrPropertyEditItem(layout, db_id, attr_name);
            if (prop == null)
                throw new NotSupportedException(string.Format("Can't find property attr with db id = {0}", db_id));
            return prop.RealProperty;
        }

        /// <summary>
        /// True when a property with this UID exists anywhere in the layout. The property's value
        /// plays no part.
        /// </summary>
        public static bool PropertyValueContainsProperty(this IPropertyLayout layout, string key)
        {
            var prop = GetPropertyEditItem(layout, key);
            if (prop == null)
                return false;
            return true;
        }

        /// <summary>
        /// Allows to enumerate all the setting properties items.
        /// </summary>
        /// <param name="layout">Layout object which properties are to be enumerated.</param>
        /// <returns>Enumerator object.</returns>
        public static IEnumerable<IPropertyEdit> GetAllProperties(this IPropertyLayout layout)
        {
            // Enumeration is lazy and the layout is walked again on each enumeration. Null tabs,
            // groups or items are not skipped here, unlike GetPropertyEditItem.
            foreach (var tab in layout.Tabs)
            {
                foreach (var grp in tab.Groups)
                {
                    foreach (var pe in grp.Properties)
                        yield return pe;
                }
            }
        }

        /// <summary>
        /// Allows to enumerate all the setting properties items.
        /// </summary>
        /// <param name="layouts">Layout objects which properties are to be enumerated.</param>
        /// <returns>Enumerator object.</returns>
        public static IEnumerable<IPropertyEdit> GetAllProperties(this List<IPropertyLayout> layouts)
        {
            foreach (var l in layouts)
                foreach (var p in l.GetAllProperties())
                    yield return p;
        }



        /// <summary>
        /// Determines if the property value is a collection value variant.
        /// </summary>
        /// <param name="pe">Property value.</param>
        /// <returns>True if it is a collection variant, False otherwise.</returns>
        public static bool IsCollectionValue(this IPropertyEdit pe)
        {
            var type = pe.PropertyType;
            // Only List<T> itself counts. Arrays, other collections and types derived from List<T>
            // return false.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return true; // is a List<T>
            return false; // not a List<T>
        }
        /// <summary>
        /// Gets a collection item value type of a collection property.
        /// </summary>
        /// <param name="pe">Property value.</param>
        /// <returns>The collection item value type.</returns>
        public static Type GetCollectionValueType(this IPropertyEdit pe)
        {
            if (!IsCollectionValue(pe)) return null;
            return pe.PropertyType.GetGenericArguments()[0];
        }



        /// <summary>
        /// Determines if a type is a kind of simple type: enum, primitive, string, or nullable simple type.
        /// </summary>
        public static bool isSimpleType(this Type type)
        {
            // A Nullable<T> is simple only when its T is simple, checked by recursion. Decimal,
            // DateTime and other structs are not primitive, so they return false.
            return
                type.IsPrimitive ||
                type == typeof(string) ||
                type.IsEnum ||
                (type.IsGenericType &&
                    type.GetGenericTypeDefinition() == typeof(Nullable<>) &&
                    isSimpleType(type.GenericTypeArguments[0])
                ) // isNullableSimpleType
            ; // is simple
        } // isSimpleType

    }
}
