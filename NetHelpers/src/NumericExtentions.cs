/*
 * Parses a string as a 32-bit integer, yielding null instead of throwing for null, non-numeric or
 * out-of-range text.
 */
using System;

namespace NetHelpers
{


    public static class NumericExtentions
    {
        public static int? TryGetInt(this string item)
        {
            int p;
            var parsed = Int32.TryParse(item, out p);
            if (!parsed)
                return null;

            return p;
        }
    }
}
