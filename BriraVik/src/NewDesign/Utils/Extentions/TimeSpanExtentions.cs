/*
 * Formats durations as short clock strings, showing only the units that are needed.
 */
namespace BriraVik.NewDesign.Utils.Extentions
{
    using System;
    using System.Globalization;

    public static class TimeSpanExtentions
    {
        #region Public Methods and Operators

        public static string ToSimpleString(this TimeSpan value)
        {
            if (value == TimeSpan.Zero)
            {
                return "0";
            }

            // The Days part is never shown, so one day and five minutes reads as "05:00".
            if (value.Hours > 0)
            {
                return value.ToString("hh\\:mm\\:ss", CultureInfo.InvariantCulture);
            }

            if (value.Minutes > 0)
            {
                // Example: 90 seconds gives "01:30".
                return value.ToString("mm\\:ss", CultureInfo.InvariantCulture);
            }

            if (value.Minutes <= 0)
            {
                // Example: 45 seconds gives "45", and 0.5 seconds gives "0".
                return value.Seconds.ToString("0", CultureInfo.InvariantCulture);
            }

            return "0";
        }

        public static string ToStringWithMinutes(this TimeSpan value)
        {
            if (value == TimeSpan.Zero)
            {
                return "0";
            }

            if (value.Hours > 0)
            {
                return value.ToString("hh\\:mm\\:ss", CultureInfo.InvariantCulture);
            }

            // Minutes are not zero-padded here: 90 seconds gives "1:30" and 45 seconds gives
            // "0:45".
            return value.ToString("m\\:ss", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
