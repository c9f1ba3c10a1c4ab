using System;
using System.Linq;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// A INI-Reader that saves all written data to a file automatically after Set()
    /// </summary>
    /// <remarks>
    /// So this reader/writer works a bit slower, because after setting a value into this object, the data will be also saved to file.
    /// <para/>
    /// Normally, if you call Set() for some operations, the performance of the operations will be not affected, because the reader will save the data to the ini only after calling the method Write().
    /// </remarks>
    public sealed  class AutoSaveINIReaderWriter : INIReaderWriter
    {
        /// <summary>
        /// Writes each changed value straight to the file, separate from the base class buffering
        /// that waits for Write().
        /// </summary>
        private WindowsIniFile winIniFile;

        /// <summary>
        /// Create new instance of AutoSaveINIReaderWriter
        /// </summary>
        /// <param name="file">Set the path for writing operations</param>
        public AutoSaveINIReaderWriter(string file) : this(file, false)
        {

        }

        /// <summary>
        /// Create a new instance of AutoSaveINIReaderWriter with support of a directly initial read
        /// </summary>
        /// <param name="file">Set the path for writing operations</param>
        /// <param name="readoninit">If true the init method which reads all data from ini file, will be executed.</param>
        public AutoSaveINIReaderWriter(string file, bool readoninit) : base(file, readoninit)
        {
            winIniFile = new WindowsIniFile(file);
        }

        /// <summary>
        /// Add or set a value
        /// </summary>
        /// <param name="group">Define the destionation group and create a group if not exists before</param>
        /// <param name="key">Key to search in group</param>
        /// <param name="value">Set a new value for this key if its exists before otherwise a new key will be created with some new value</param>
        public override void AddSetValue(string group, string key, object value)
        {
            // Group and key are upper-cased before both the lookup and the file write, so "Main"
            // and "main" reach the same entry in memory and in the file.
            group = group.ToUpper();
            key = key.ToUpper();
            INIGroup grp;
            bool success = false;
            if (!internalDictionary.ContainsKey(group))
            {
                grp = new INIGroup(group, this);
                internalDictionary.Add(group, grp);
            }
            else
            {
                grp = internalDictionary[group];
            }
            if(grp.internalDictionary.ContainsKey(key))
            {
                // This compares object references, so only a new key or a different object
                // instance leads to a file write. An equal value in a separate boxed instance
                // still counts as a change.
                if (success =  (grp.internalDictionary[key] != value))
                {
                    grp.internalDictionary[key] = value;
                }
            }
            else
            {
                grp.internalDictionary.Add(key, value);
                success = true;
            }
            if(success)
            {
                // value must not be null here, because the file receives value.ToString().
                winIniFile.WriteValue(group, key, value.ToString());
            }
        }
    }
}
