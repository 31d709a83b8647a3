/*
 * Extends string with a case-insensitive enum parse that returns a caller-given default instead of
 * throwing.
 */
using System;

namespace DBApi
{
    public static class EnumHelper
    {
        /// <summary>
        /// Преобразует строку в значение перечисления без учета регистра.
        /// </summary>
        public static T ToEnum<T>(this string value, T default_value = default(T)) where T : struct, IConvertible
        {
            // The generic constraints still admit non-enum structs such as int, so this check
            // rejects them.
            if (!typeof (T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }
            try
            {
                return (T) Enum.Parse(typeof (T), value, true);
            }
            catch (Exception)
            {
                // Null, empty and unknown names all end up here.
                return default_value;
            }
        }
    }
}
