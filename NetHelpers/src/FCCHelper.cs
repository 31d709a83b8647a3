/*
 * Packs a four-character ASCII code into a uint.
 */
using System;

namespace NetHelpers
{
    public static class FCCHelper
    {
        /// <summary>
        /// The first character goes into the low byte: "ABCD" gives 0x44434241, with A (0x41) in
        /// bits 0-7 and D (0x44) in bits 24-31. A null or empty string, a length other than four,
        /// or any char code above 127 throws ArgumentException.
        /// </summary>
        public static uint ToFourCC(string four_cc)
        {
            if (string.IsNullOrEmpty(four_cc) || four_cc.Length != 4)
            {
                throw new ArgumentException(
                    string.Format("Invalid length for FCC(\"{0}\". Must be be 4 characters long ", four_cc), "four_cc");
            }

            uint result = 0;
            for (int i = 0; i < 4; i++)
            {
                var four_cc_char = (uint)four_cc[i];
                if (four_cc_char > 127)
                {
                    throw new ArgumentException(
                                                string.Format(
                                                              "Invalid symbols in. All char codes should be less than 127 i.e. ASCII letters"), "four_cc");
                }
                result |= (four_cc_char << i*8);
            }
            return result;
        }
    }
}
