/*
 * Reflection helpers that pull type arguments or element types out of a Type, and test whether a
 * type implements a given open generic interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace D3API.Common
{
    public static class GenericTypeHelper
    {

        /// <summary>
        /// Recognizes only List&lt;T&gt; itself and arrays: List&lt;int&gt; gives int, string[]
        /// gives string, and any other type, including other generic collections, gives null.
        /// </summary>
        public static Type GetCollectionItemType(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return type.GetGenericArguments()[0];
            if (type.IsArray)
                return type.GetElementType();
            return null;
        }

        /// <summary>
        /// number is zero-based; Dictionary&lt;string,int&gt; with 1 gives int, and a non-generic
        /// type or an index past the last argument gives null.
        /// </summary>
        public static Type GetGenericParamType(Type type, int number)
        {
            if (type.IsGenericType && type.GetGenericArguments().Length > number)
            {
                return type.GetGenericArguments()[number];
            }
            return null;
        }

        /// <summary>
        /// Compares each implemented interface's open definition, so List&lt;int&gt; with
        /// typeof(IEnumerable&lt;&gt;) is true.
        /// </summary>
        public static bool IsTypeNestGenericInterface(Type testing_type, Type nesting_inteface_generic_type)
        {
            return testing_type.GetInterfaces()
                   .Any
                    (
                        x => x.IsGenericType &&
                            x.GetGenericTypeDefinition() == nesting_inteface_generic_type
                    );
        }



    }


}
