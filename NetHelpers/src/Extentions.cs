/*
 * Helpers for dictionaries and for reading Description or DisplayName attributes from enum values,
 * with the value's name as fallback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NetHelpers
{
    public static class DictionaryExt
    {
        /// <summary>
        ///     Atomic GetOrAdd operator. Concurrent dictionary GetOrAdd is not threadsafe atomic
        /// </summary>
        public static TValue GetOrAddAtomic<TKey,TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, System.Func<TKey, TValue> value_factory)
        {
            TValue result;
            // Fast path without the lock. The second TryGetValue inside the DbgLock block on the
            // dictionary catches a key added between the two checks, so value_factory runs only
            // when the key is still absent there.
            if (dictionary.TryGetValue(key, out result)) return result;
            using (new TORBEVIA.Core.DbgLock(dictionary))
            {
                if (!dictionary.TryGetValue(key, out result))
                {
                    result = value_factory(key);
                    dictionary.TryAdd(key, result);
                }
            }
            return result;
        }

        public static bool TryGetAndRemove<T1,T2>(this Dictionary<T1, T2> dictionary, T1 key, out T2 deleted)
        {
            // An absent key returns false with default in deleted; otherwise the method returns
            // the result of Remove, with the removed value in deleted.
            if (!dictionary.TryGetValue(key, out deleted)) return false;
            return dictionary.Remove(key);
        }
    }

    public static class EnumToAttributeExtension
    {
        public static string GetDescription(this Enum enm)
        {
            DescriptionAttribute attribute = GetSingleAttribute<DescriptionAttribute>(enm);
            // A missing attribute or empty text falls back to the enum name, e.g. Color.Red gives
            // Red.
            string description = (null != attribute && !string.IsNullOrEmpty(attribute.Description)) ? attribute.Description : enm.ToString();
            return description;
        }

        public static string GetDisplayName(this Enum enm)
        {
            DisplayNameAttribute attribute = GetSingleAttribute<DisplayNameAttribute>(enm);
            string description = (null != attribute && !string.IsNullOrEmpty(attribute.DisplayName)) ? attribute.DisplayName : enm.ToString();
            return description;
        }

        private static T GetSingleAttribute<T>(Enum enm) where T : Attribute
        {
            // Reads the field named by enm.ToString() and returns its T attribute or null;
            // SingleOrDefault throws if the field has more than one.
            T attribute = (T)enm.GetType()
                            .GetField(enm.ToString())
                            .GetCustomAttributes(typeof(T), false)
                            .SingleOrDefault();
            return attribute;
        }
    }
}
