using System.Collections.Generic;
using System.IO;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Reads the groups and keys of a ini file; set values are saved to the file by Write()
    /// </summary>
    public class INIReaderWriter
    {
        /// <summary>
        /// Group names are stored upper-cased. INIGroup.Name keeps the spelling of the first
        /// occurrence.
        /// </summary>
        internal Dictionary<string, INIGroup> internalDictionary = new Dictionary<string, INIGroup>();
        private readonly string file;

        /// <summary>
        /// Create a new instance of INIReaderWriter
        /// </summary>
        /// <param name="file">Set the path for reading and writing operations</param>
        /// <param name="readoninit">If true the init method which reads all data from ini file, will be executed.</param>
        public INIReaderWriter(string file, bool readoninit)
        {
            this.file = file;
            if (readoninit)
                Init();
        }

        /// <summary>
        /// Gets a group by its name
        /// </summary>
        /// <returns>If the group not exists returning null</returns>
        public INIGroup this[string group]
        {
            get
            {
                // An unknown group returns null, not an empty group.
                internalDictionary.TryGetValue(group.ToUpper(), out INIGroup grp);
                return grp;
            }
        }

        /// <summary>
        /// Add or set a value
        /// </summary>
        /// <param name="group">Define the destionation group and create a group if not exists before</param>
        /// <param name="key">Key to search in group</param>
        /// <param name="value">Set a new value for this key</param>
        public virtual void AddSetValue(string group, string key, object value)
        {
            GetOrAddGroup(group).AddSetValue(key, value);
        }

        /// <summary>
        /// Saves all groups to the file
        /// </summary>
        public void Write()
        {
            // Rewrites the whole file from memory. Comments and lines outside groups are not kept,
            // keys come out upper-cased, and values are written with ToString.
            using (var writer = new StreamWriter(file))
            {
                foreach (var grp in internalDictionary.Values)
                {
                    writer.WriteLine("[" + grp.Name + "]");
                    foreach (var item in grp)
                        writer.WriteLine(item.Key + "=" + item.Value);
                }
            }
        }

        private void Init()
        {
            // A missing file leaves the reader empty; Write creates it later.
            if (!File.Exists(file))
                return;
            string group = null;
            foreach (var raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                // A header only sets the current group. The group exists only once it has a key,
                // and lines before the first header are ignored.
                if (line.StartsWith("[") && line.EndsWith("]"))
                    group = line.Substring(1, line.Length - 2);
                else if (group != null && eq > 0 && !line.StartsWith(";"))
                    GetOrAddGroup(group).AddSetValue(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
            }
        }

        private INIGroup GetOrAddGroup(string group)
        {
            // The group is created on first use, under its upper-cased name.
            if (!internalDictionary.TryGetValue(group.ToUpper(), out INIGroup grp))
            {
                grp = new INIGroup(group, this);
                internalDictionary.Add(group.ToUpper(), grp);
            }
            return grp;
        }
    }
}
