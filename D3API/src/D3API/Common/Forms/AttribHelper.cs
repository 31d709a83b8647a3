using System;
using System.Linq;
using System.Reflection;

namespace D3API.Common.Forms
{
    /// <summary>
    /// Класс для удобного хождения по атрибутам.
    /// </summary>
    public class AttribHelper
    {
        private AttribHelper() { }

        /// <summary>
        /// Прочитать атрибут типа.
        /// </summary>
        public static T GetAttribute<T>(Type type)
        {
            // Inherited attributes are included. Only the first match is returned; with none, a
            // reference type T gets null.
            return (T)((type.GetCustomAttributes(typeof(T), true)).FirstOrDefault());
        }
    }
}
