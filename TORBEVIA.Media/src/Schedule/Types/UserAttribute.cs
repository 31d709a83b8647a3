/*
 * Turns simple-typed property values into read-only name, value and type rows for a property
 * editor, and converts raw user property values into typed ones. GetUserAttributes filters a
 * storage's values down to primitives, strings, DateTime and Hyperlink, and wraps each one in a
 * UserAttribute. Hyperlink wraps a string and converts implicitly to and from it.
 * ConvertUserPropertyTypeToD3Type rewrites a value in place according to a custom type code, and
 * substitutes a default when the conversion throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CommonAttributes.PropertyEditor;
using TORBEVIA.Media;
using TORBEVIA.Media.Properties;

namespace TORBEVIA.Schedule.Types
{
    [KnownType(typeof(Hyperlink))]
    public class UserAttribute
    {
        /// <summary>
        /// The type name comes from the runtime type of the value, so a null value throws here;
        /// GetUserAttributes avoids this by filtering out nulls first.
        /// </summary>
        public UserAttribute(IPropertyValue property)
        {
            AttrName = property.Property.Id;
            AttrValue = property.Value;
            AttrType = AttrValue.GetType().Name;
        }

        [PropertyItem("Identity", typeof(Resources))]
        [GroupForItem("GroupProp")]
        public string AttrName { get; private set; }

        [PropertyItem("Value", typeof(Resources))]
        [GroupForItem("GroupProp")]
        public object AttrValue { get; private set; }

        [GroupForItem("GroupProp")]
        [PropertyItem("Type", typeof(Resources))]
        public string AttrType { get; private set; }
    }

    [DataContract(Namespace = "http://d3messaging.example")]
    public class Hyperlink
    {
        [DataMember]
        [PropertyItem("Hyperlink", typeof(Resources))]
        [GroupForItem("GroupProp")]
        public string Value { get; set; }

        public Hyperlink(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Goes through ToString and so returns Value; a null Hyperlink throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator string(Hyperlink hyperlink)
        {
            return hyperlink.ToString();
        }

        public static implicit operator Hyperlink(string s)
        {
            return new Hyperlink(s);
        }

        public override string ToString()
        {
            return Value;
        }
    }


    public static class UserAttributeHelpers
    {
        /// <summary>
        /// A null storage yields an empty list rather than an exception, and the rows follow the
        /// order of PropertyValues.
        /// </summary>
        public static List<UserAttribute> GetUserAttributes(this IPropertyStorage prop_storage)
        {
            List<UserAttribute> ua_list = new List<UserAttribute>();
            if (prop_storage != null)
            {
                var simple_types = prop_storage.PropertyValues.Where(x =>
                                                     {
                                                         // A property with a null value is skipped, since
                                                         // GetType cannot be called on it.
                                                         if (x.Value == null)
                                                             return false;
                                                         var type = x.Value.GetType();
                                                         // IsPrimitive covers bool, char and the built-in
                                                         // integer and floating types but not decimal, so
                                                         // decimal values and any other struct or class are
                                                         // left out.
                                                         return type.IsPrimitive ||
                                                                type.Equals(typeof(string)) ||
                                                                type.Equals(typeof(DateTime)) ||
                                                                type.Equals(typeof(Hyperlink));
                                                     }
                    );
                foreach (var prop_value in simple_types)
                {
                    ua_list.Add(new UserAttribute(prop_value));
                }
            }
            return ua_list;
        }

        public static void ConvertUserPropertyTypeToD3Type(this Core.IValue value, UserAttributeCustomType convert)
        {
            // Any other convert code leaves the value untouched.
            switch (convert)
            {
                case UserAttributeCustomType.TVTYPE_CUSTOM_DATETIME:
                    try
                    {
                        // The stored value must be a boxed Int64 file time; a boxed int or any
                        // other type fails the unboxing cast and falls to the catch.
                        value.Value = DateTime.FromFileTimeUtc((Int64)value.Value);
                    }
                    catch (Exception)
                    {
                        // Each failure branch resets the value to a type default and raises a
                        // debug assertion naming the property.
                        value.Value = DateTime.MinValue;
                        TORBEVIA.Diagnostics.Debug.Assert(false, "Bad content of datetime user property:" + value.Name);
                    }
                    break;
                case UserAttributeCustomType.TVTYPE_CUSTOM_BOOL:
                    try
                    {
                        // Convert.ToBoolean accepts numbers, where nonzero is true, and the
                        // strings "True" and "False" in any case; null gives false without
                        // throwing.
                        value.Value = Convert.ToBoolean(value.Value);
                    }
                    catch (Exception)
                    {
                        value.Value = false;
                        TORBEVIA.Diagnostics.Debug.Assert(false, "Bad content of bool user property:" + value.Name);
                    }
                    break;
                case UserAttributeCustomType.TVTYPE_CUSTOM_HYPERLINK:
                    try
                    {
                        // A non-string value fails the cast and is caught, while a null value
                        // passes the cast and yields a Hyperlink whose Value is null.
                        value.Value = new Hyperlink((string) value.Value);
                    }
                    catch (Exception)
                    {
                        value.Value = new Hyperlink("");
                        TORBEVIA.Diagnostics.Debug.Assert(false, "Bad content of Hyperlink user property:" + value.Name);
                    }
                    break;
            }
        }
    }
}
