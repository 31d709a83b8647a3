/*
 * Reflection helpers that fetch the first attribute of a type and read a named property from it.
 */
using System;


namespace Solrovan.Helpers
{
    public class AttributeHelper
    {
        /// <summary>
        /// inherit is passed to GetCustomAttributes; with several matches only the first is
        /// returned, and none gives null.
        /// </summary>
        public static AT SingleAttribute<AT>(Type src, bool inherit) where AT : System.Attribute
        {
            var attrs = src.GetCustomAttributes(typeof(AT), inherit);
            if (attrs == null || attrs.Length < 1)
                return null;
            return attrs[0] as AT;
        }
        /// <summary>
        /// Looks up the public property prop_name on the attribute found and returns its value as
        /// VT; a missing attribute or property, or a value not of type VT, gives null.
        /// </summary>
        public static VT SingleValue<AT, VT>(Type src, string prop_name, bool inherit) where AT : System.Attribute where VT : class
        {
            var attr = SingleAttribute<AT>(src, inherit);
            if (attr == null)
                return null;
            var prop = attr.GetType().GetProperty(prop_name);
            if (prop == null)
                return null;
            var sr = prop.GetValue(attr, null);
            return sr as VT;
        }

    }
}
