/*
 * Parses a string into an enum value, returning the given default when it cannot.
 */
namespace BriraVik.NewDesign.Utils.Extentions
{
    using System;

    public static class EnumExtensions
    {
        #region Public Methods and Operators

        public static T ToEnum<T>(this string value, T default_value) where T : struct
        {
            // Null or empty text gives the default without parsing.
            if (string.IsNullOrEmpty(value))
            {
                return default_value;
            }

            T result;
            // Matching ignores case. Enum.TryParse also accepts numeric text such as "7", even
            // when no member has that value.
            if (!Enum.TryParse(value, true, out result))
            {
                return default_value;
            }

            return result;
        }

        #endregion
    }
}
