/*
 * Adds entries to a Dictionary from computed values, skips entries with a null key or value, or
 * merges a second dictionary. Each path goes through Dictionary.Add, so a duplicate key throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace de.BrileTia.Core
{
    public static class DictionaryExtension
    {
        public static void Add<TKey, TValue>(this Dictionary<TKey, TValue> source, TKey key, Func<TValue> getValue)
        {
            source.Add(key, getValue());
        }

        public static void Add<TKey, TValue>(this Dictionary<TKey, TValue> source, Func<KeyValuePair<TKey, TValue>> getKeyValue)
        {
            var item = getKeyValue();
            source.Add(item.Key, item.Value);
        }

        public static void AddIfNotNull<TKey, TValue>(this Dictionary<TKey, TValue> source, TKey key, TValue value)
        {
            if (key != null && value != null)
                source.Add(key, value);
        }

        public static void AddRange<TKey, TValue>(this Dictionary<TKey, TValue> source, Dictionary<TKey, TValue> add)
        {
            // A duplicate key partway through leaves the earlier items already added.
            foreach (var item in add)
                source.Add(item.Key, item.Value);
        }
    }
}
