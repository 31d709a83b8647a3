/*
 * Adds an extension that stores a value under a key whether or not the key is already present.
 */
namespace BriraVik.NewDesign.Utils.Collections
{
    using System.Collections.Generic;

    public static class DictionaryExtention
    {
        #region Public Methods and Operators

        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary,
                                                     TKey key, TValue value)
        {
            // An existing key is overwritten instead of making Dictionary.Add throw on the
            // duplicate.
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = value;
            }
            else
            {
                dictionary.Add(key, value);
            }
        }

        #endregion
    }
}
