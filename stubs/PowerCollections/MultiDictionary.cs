// Stand-in for Wintellect Power Collections' MultiDictionary<TKey, TValue> (the library is not served by a package registry).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// A dictionary of several values per key. Count is the number of keys; indexing a key that has
    /// no values gives an empty collection; setting a key replaces its values.
    /// </summary>
    [Serializable]
    public class MultiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, ICollection<TValue>>>
    {
        private readonly bool allowDuplicateValues;
        private readonly Dictionary<TKey, List<TValue>> map = new Dictionary<TKey, List<TValue>>();

        public MultiDictionary(bool allowDuplicateValues)
        {
            this.allowDuplicateValues = allowDuplicateValues;
        }

        public int Count { get { return map.Count; } }

        public ICollection<TKey> Keys { get { return map.Keys; } }

        public ICollection<TValue> this[TKey key]
        {
            get
            {
                List<TValue> values;
                return map.TryGetValue(key, out values) ? (ICollection<TValue>)values.AsReadOnly() : new TValue[0];
            }
            set
            {
                map.Remove(key);
                AddMany(key, value);
            }
        }

        public void Add(TKey key, TValue value)
        {
            List<TValue> values;
            if (!map.TryGetValue(key, out values))
                map[key] = values = new List<TValue>();
            if (allowDuplicateValues || !values.Contains(value))
                values.Add(value);
        }

        public void AddMany(TKey key, IEnumerable<TValue> values)
        {
            foreach (TValue value in values)
                Add(key, value);
        }

        public bool Remove(TKey key) { return map.Remove(key); }

        public bool Remove(TKey key, TValue value)
        {
            List<TValue> values;
            if (!map.TryGetValue(key, out values) || !values.Remove(value))
                return false;
            if (values.Count == 0)
                map.Remove(key);
            return true;
        }

        public bool ContainsKey(TKey key) { return map.ContainsKey(key); }

        public bool Contains(TKey key, TValue value)
        {
            List<TValue> values;
            return map.TryGetValue(key, out values) && values.Contains(value);
        }

        public void Clear() { map.Clear(); }

        public IEnumerator<KeyValuePair<TKey, ICollection<TValue>>> GetEnumerator()
        {
            foreach (var pair in map)
                yield return new KeyValuePair<TKey, ICollection<TValue>>(pair.Key, pair.Value.AsReadOnly());
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
