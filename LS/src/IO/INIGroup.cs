using System;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Represents a ini-file-group
    /// </summary>
    public sealed class INIGroup : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Keys are stored upper-cased, and every accessor upper-cases before lookup, so keys are
        /// case-insensitive. Enumeration yields the upper-cased form.
        /// </summary>
        internal Dictionary<string, object> internalDictionary = new Dictionary<string, object>();
        internal INIGroup(string groupName, INIReaderWriter sourceReaderWriter)
        {
            this.Name = groupName;
            this.SourceReaderWriter = sourceReaderWriter;
        }

        /// <summary>
        /// Count of keys containing in group
        /// </summary>
        public int Count
        {
            get => internalDictionary.Count;
        }

        /// <summary>
        /// GroupName
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The source ini reader
        /// </summary>
        internal INIReaderWriter SourceReaderWriter { get; private set; }

        /// <summary>
        /// Gets value for a key
        /// </summary>
        /// <param name="key">Name of the key</param>
        /// <returns>If Value not exists returning null</returns>
        public object this[string key]
        {
            get
            {
                // A null key throws here. ToUpper uses the current culture, so every path must
                // upper-case the same way.
                key = key.ToUpper();
                if (!internalDictionary.ContainsKey(key))
                    return null;
                return internalDictionary[key];
            }
        }

        /// <summary>
        /// Checks wether a key exists in this group
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(string key)
        {
            key = key.ToUpper();
            return internalDictionary.ContainsKey(key);
        }

        /// <summary>
        /// Gets the enumerator of the key value pairs in this group
        /// </summary>
        /// <returns></returns>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return this.internalDictionary.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return internalDictionary.GetEnumerator();
        }

        /// <summary>
        /// Gets a typed value from the group by the Keyname
        /// </summary>
        /// <typeparam name="T">Desired value type</typeparam>
        /// <param name="key">Keyname</param>
        /// <returns>Value or default(T), when key does not exist</returns>
        public T GetValue<T>(string key)
        {
            return GetValue<T>(key, default(T));
        }

        /// <summary>
        /// Gets a typed value from the group by the Keyname
        /// </summary>
        /// <typeparam name="T">Desired value type</typeparam>
        /// <param name="key">Keyname</param>
        /// <param name="defaultValue">The value to return in case the key is not exits.</param>
        /// <returns>Value or default(T), when key does not exist</returns>
        public T GetValue<T>(string key, T defaultValue)
        {
            key = key.ToUpper();
            if (internalDictionary.ContainsKey(key))
            {
                // Values read from a file are strings and get parsed by Convert.ChangeType, so
                // "42" gives 42 for int. A value that can't be converted throws; it does not fall
                // back to the default.
                return (T)Convert.ChangeType(internalDictionary[key], typeof(T));
            }
            // The default is returned only when the key is absent.
            return defaultValue;
        }
        /// <summary>
        /// Removes a key from this group
        /// </summary>
        /// <param name="key"></param>
        public void RemoveKey(string key)
        {
            key = key.ToUpper();
            if (internalDictionary.ContainsKey(key))
            {
                // Removing a key that is absent does nothing.
                internalDictionary.Remove(key);
            }
        }

        /// <summary>
        /// Adds a value to this group and if key override the old one
        /// </summary>
        /// <param name="key">Targetkey</param>
        /// <param name="value">Value to set</param>
        internal void AddSetValue(string key, object value)
        {
            // An existing key is overwritten, so a key repeated in the file keeps its last value.
            key = key.ToUpper();
            if (internalDictionary.ContainsKey(key))
            {
                internalDictionary[key] = value;
                return;
            }
            else
                internalDictionary.Add(key, value);
        }
    }
}
