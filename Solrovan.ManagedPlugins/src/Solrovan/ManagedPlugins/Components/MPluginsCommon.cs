/*
 * Static helpers for plugin components: two id generators, logging wrappers that all forward to
 * DebugLog.DoDbgLog under the fixed tag "MAIN", and a map from ValContValueType to CLR types.
 * ShortId builds a random-looking hex string from a new Guid, while NomId hands out a process-wide
 * sequence starting at 0.
 */
using System;
using System.Collections.Generic;
using Solrovan.Sys;

namespace Solrovan.ManagedPlugins.Components
{
    class MPluginsCommon
    {
        // The counter is incremented by one on every call
        private static long _NomId;

        public enum ValContValueType
        {
            UInt = 0,
            Double = 1,
            String = 2,
            Bool = 3,
        }


        #region Methods
        /// <summary>
        /// Create a short id integer string.
        /// </summary>
        /// <returns>Short Id string.</returns>
        public static string ShortId()
        {
            // Multiplies the 16 Guid bytes, each plus one, into a long, subtracts the current
            // local time in ticks, and formats the result as lowercase hex. A negative result
            // prints as the 16 hex digits of its two's-complement form, and nothing checks the
            // string against ids already issued.
            long product = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                product *= ((int)b + 1);
            }
            return string.Format("{0:x}", product - DateTime.Now.Ticks);
        }

        /// <summary>
        /// Create a nomenclature (unique) id integer.
        /// </summary>
        /// <returns>Nomenclature Id.</returns>
        public static long NomId()
        {
            // Returns the value before the increment, so the first call yields 0 and the second
            // yields 1.
            var id = _NomId;
            _NomId = id + 1;

            return id;
        }

        public static void Error(string subId, string message)
        {
            DebugLog.DoDbgLog("MAIN", subId, message);
        }

        public static void Error(string subId, Exception ex)
        {
            // Message and stack trace are joined on new lines; inner exceptions are not included.
            Error(subId, "\nMessage: " + ex.Message + " \nStack: " + ex.StackTrace);
        }

        public static void Error(string subId, string message, Exception ex)
        {
            Error(subId, message + "\nErrorMessage: " + ex.Message + " \nStack: " + ex.StackTrace);
        }

        public static void ParseSettingsError(string subId, Exception ex)
        {
            Error(subId, string.Format("Failed to read the settings file.\n{0} \n{1}", ex.Message, ex.StackTrace));
        }

        public static void Message(string subId, string message)
        {
            DebugLog.DoDbgLog("MAIN", subId, message);
        }

        /// <summary>
        /// Builds a new dictionary on every call, so a caller may change the returned map without
        /// affecting others; each of the four enum members has one entry.
        /// </summary>
        public static Dictionary<ValContValueType, Type> ValContSystemTypes()
        {
            return new Dictionary<ValContValueType, Type>()
            {
                { ValContValueType.Bool, typeof(bool) },
                { ValContValueType.Double, typeof(double) },
                { ValContValueType.String, typeof(string) },
                { ValContValueType.UInt, typeof(uint) }
            };
        }
        #endregion
    }
}
