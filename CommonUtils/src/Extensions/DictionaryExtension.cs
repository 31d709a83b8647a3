/*
 * Inserts a dictionary entry or overwrites the existing one for that key; the effect matches
 * assigning through the indexer.
 */
using System.Collections.Generic;

namespace CommonUtils.Extensions
{
	public static class DictionaryExtension
	{
		public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
		{
			if (dictionary.ContainsKey(key))
			{
				dictionary[key] = value;
				return;
			}

			dictionary.Add(key, value);
		}
	}
}
