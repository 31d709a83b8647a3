/*
 * Reads values by path from an IValueContainer and converts them to typed results, with a default
 * whenever the container or the value is missing. The ref overloads return true only when a value
 * was found and stored, and they leave dst untouched otherwise. Each default-returning overload
 * seeds a local with def and passes it to the matching ref overload. LoadTyped reaches
 * LoadGeneric<T> through reflection from a runtime Type. LoadGeneric<T> sends four value types
 * back to the typed overloads and converts everything else with Convert.ChangeType. Int32 and
 * UInt32 reads go through To32, which clamps out-of-range Int64 values.
 */
using System;
using System.Reflection;
using Solrovan;

namespace D3API.Common.ValueContainer
{
    public static class VCLoader
    {
        /// <summary>
        /// Looked up on the first LoadTyped call and cached for every later call.
        /// </summary>
        static System.Reflection.MethodInfo loadMethod;
        public static Object LoadTyped(Type t, IValueContainer cont, string path, Object def)
        {
            if (loadMethod == null)
                loadMethod = typeof(VCLoader).GetMethod("LoadGeneric", BindingFlags.Static | BindingFlags.Public);
            // A closed method is built on each call; for example, t = typeof(int) invokes
            // LoadGeneric<int>(cont, path, def).
            MethodInfo genMethod = loadMethod.MakeGenericMethod(new Type[] { t });
            return genMethod.Invoke(null, new object[] { cont, path, def });
        }
        public static object LoadGeneric<T>(IValueContainer cont, string path, object def)
        {
            // With no container, def is returned after being cast to T.
            if (cont == null) return (T)def;

            object res = cont.GetValue(path);
            if (res == null) return (T)def;

            Type t = typeof(T);

            // These four types go to the typed overloads so their Int64 tick and 32-bit clamping
            // rules apply; def must be a boxed value of the same type, because it is unboxed here.
            switch (t.Name)
            {
                case "TimeSpan":
                    return Load(cont, path, (TimeSpan)def);
                case "DateTime":
                    return Load(cont, path, (DateTime)def);
                case "Int32":
                    return Load(cont, path, (int)def);
                case "UInt32":
                    return Load(cont, path, (uint)def);
            }
            // Any other T needs res to be convertible by Convert.ChangeType, otherwise the
            // conversion exception reaches the caller.
            return (T)Convert.ChangeType(res, t);
        }

        /// <summary>
        /// Conversion errors are not caught in this overload or in the other plain overloads, so a
        /// value that cannot be parsed, such as "maybe" here, throws instead of returning false.
        /// </summary>
        public static bool Load(IValueContainer cont, string path, ref bool dst)
        {
            if (cont == null) return false;
            var res = cont.GetValue(path);
            if (res == null) return false;
            dst = Convert.ToBoolean(res);
            return true;
        }
        public static bool Load(IValueContainer cont, string path, ref TimeSpan dst)
        {
            if (cont == null) return false;
            var res = cont.GetValue(path);
            if (res == null) return false;

            // An Int64 is read as a tick count, so 10000000 becomes one second; any other type
            // must already be a boxed TimeSpan or the unboxing throws.
            if (res.GetType() == typeof(Int64))
                dst = new TimeSpan(Convert.ToInt64(res));
            else
                dst = (TimeSpan)res;
            return true;
        }
        public static bool Load(IValueContainer cont, string path, ref DateTime dst)
        {
            if (cont == null) return false;
            var res = cont.GetValue(path);
            if (res == null) return false;

            // An Int64 is taken as ticks for the DateTime constructor; any other value goes
            // through Convert.ToDateTime.
            if (res.GetType() == typeof(Int64))
                dst = new DateTime((long)res);
            else
                dst = Convert.ToDateTime(res);
            return true;
        }
        /// <summary>
        /// Returns the 32-bit pattern as uint, and Load(int) and Load(uint) each cast it to their
        /// own type. Int64 values below int.MinValue become 0x80000000, which is int.MinValue when
        /// cast to int, and values above uint.MaxValue become 0xFFFFFFFF. The Debug.Assert calls
        /// report these cases only in debug builds.
        /// </summary>
        static uint To32(Object res, bool unsigned)
        {
            if (res.GetType() == typeof(Int64))
            {
                Int64 n = (Int64)res;
                if (n < 0)
                {
                    if (n < -2147483648)
                    {
                        System.Diagnostics.Debug.Assert(false, "negative overflow");
                        return (0x80000000);
                    }
                    // In an unchecked context the low 32 bits are kept, so -1 becomes 0xFFFFFFFF,
                    // and this reads back as -1 through the int cast in Load(int).
                    return (uint)n;
                }
                else
                {
                    // Values from 2147483648 to 4294967295 pass through unchanged, so Load(int)
                    // turns 3000000000 into -1294967296.
                    if (n > 4294967295)
                    {
                        System.Diagnostics.Debug.Assert(false, "positive overflow");
                        return (uint)0xFFFFFFFF;
                    }
                    return (Convert.ToUInt32(n));
                }
            }
            else if (res.GetType() == typeof(UInt32)) return (UInt32)res;
            else if (res.GetType() == typeof(Int32)) return (UInt32)(Int32)res;
            else
            {
                try
                {
                    // Strings and other convertible values are parsed as UInt32 or Int32 depending
                    // on unsigned; any exception is swallowed and the method falls through to
                    // return 0.
                    return (UInt32)(unsigned ? (Int32)Convert.ToUInt32(res) : Convert.ToInt32(res));
                }
                catch (Exception)
                {
                    System.Diagnostics.Debug.Assert(false, "overflow");
                }
            }
            return 0;
        }

        public static bool Load(IValueContainer cont, string path, ref int dst)
        {
            if (cont == null) return false;
            var res = cont.GetValue(path);
            if (res == null) return false;
            dst = (int)To32(res, false);
            return true;
        }
        public static bool Load(IValueContainer cont, string path, ref uint dst)
        {
            if (cont == null) return false;
            var res = cont.GetValue(path);
            if (res == null) return false;
            dst = (uint)To32(res, true);
            return true;
        }
        public static bool Load(IValueContainer cont, string path, ref long dst)
        {
            if (cont == null) return false;
            var res = cont.GetValue(path);
            if (res == null) return false;
            // Long and double values use Convert directly, with no clamping.
            dst = Convert.ToInt64(res);
            return true;
        }
        public static bool Load(IValueContainer cont, string path, ref double dst)
        {
            if (cont == null) return false;
            var res = cont.GetValue(path);
            if (res == null) return false;
            dst = Convert.ToDouble(res);
            return true;
        }

        public static bool Load(IValueContainer cont, string path, ref string dst)
        {
            if (cont == null) return false;
            var res = cont.GetValue(path);
            if (res == null) return false;
            // Any non-null value is accepted and stored through ToString.
            dst = res.ToString();
            
            return true;
        }
        public static bool LoadEnum<T>(IValueContainer cont, string path, ref T dst) where T : struct
        {
            // The enum check comes first, so a non-enum T throws even when the container is null.
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }
            if (cont == null) return false;
            var res = cont.GetValue(path);
            if (res == null) return false;
            try
            {
                // Parsing ignores case, so "red" matches a member Red; when parsing fails, false
                // is returned and dst keeps its value.
                dst= (T)Enum.Parse(typeof(T), res.ToString(), true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Because the ref overload overwrites ret only on success, def comes back whenever the
        /// value or the container is missing. The overloads for bool, DateTime, string, int and
        /// uint are extension methods, while the TimeSpan, long and double overloads must be called
        /// as VCLoader.Load.
        /// </summary>
        public static bool Load(this IValueContainer cont, string path, bool def)
        {
            bool ret = def;
            Load(cont, path, ref ret);
            return ret;
        }
        public static TimeSpan Load(IValueContainer cont, string path, TimeSpan def)
        {
            TimeSpan ret = def;
            Load(cont, path, ref ret);
            return ret;
        }
        public static DateTime Load(this IValueContainer cont, string path, DateTime def)
        {
            DateTime ret = def;
            Load(cont, path, ref ret);
            return ret;
        }
        public static string Load(this IValueContainer cont, string path, string def)
        {
            string ret = def;
            Load(cont, path, ref ret);
            return ret;
        }
        public static int Load(this IValueContainer cont, string path, int def)
        {
            int ret = def;
            Load(cont, path, ref ret);
            return ret;
        }
        public static uint Load(this IValueContainer cont, string path, uint def)
        {
            uint ret = def;
            Load(cont, path, ref ret);
            return ret;
        }
        public static long Load(IValueContainer cont, string path, long def)
        {
            long ret = def;
            Load(cont, path, ref ret);
            return ret;
        }

        public static double Load(IValueContainer cont, string path, double def)
        {
            double ret = def;
            Load(cont, path, ref ret);
            return ret;
        }

        /// <summary>
        /// The value at path converted to T (as LoadGeneric does), def when there is none.
        /// </summary>
        public static T Load<T>(this IValueContainer cont, string path, T def)
        {
            // In extension-call syntax, a long, double or TimeSpan default binds to this method,
            // because those overloads lack this; LoadGeneric still sends TimeSpan to its typed
            // overload.
            return (T)LoadGeneric<T>(cont, path, def);
        }

        public static T LoadEnum<T>(IValueContainer cont, string path, T def) where T:struct
        {
            // Falls back to def when the value is missing or is not a member name of T.
            T ret = def;
            LoadEnum(cont, path, ref ret);
            return ret;
        }
    }

}
