using System;
using System.Collections.Generic;
using System.IO;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Writes single values into a ini file on disk, the way the Windows profile API does
    /// </summary>
    public class WindowsIniFile
    {
        private readonly string file;

        /// <summary>
        /// Creates a new instance of WindowsIniFile
        /// </summary>
        /// <param name="file">The ini file</param>
        public WindowsIniFile(string file)
        {
            this.file = file;
        }

        /// <summary>
        /// Updates or adds the key in the group of the file and keeps the other lines; creates the group or the file when missing
        /// </summary>
        public void WriteValue(string group, string key, string value)
        {
            // The whole file is read and rewritten on every call.
            var lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
            int insertAt = -1;
            bool inGroup = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                {
                    // Stops at the next header after the target group, so only its first
                    // occurrence is edited.
                    if (inGroup)
                        break;
                    // The group name is compared case-insensitively against the trimmed line.
                    inGroup = string.Equals(line, "[" + group + "]", StringComparison.OrdinalIgnoreCase);
                    if (inGroup)
                        insertAt = i + 1;
                }
                else if (inGroup && line.Length > 0)
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        // The replaced line takes the key spelling passed in and loses its
                        // indentation.
                        lines[i] = key + "=" + value;
                        File.WriteAllLines(file, lines);
                        return;
                    }
                    // Tracks the last non-empty line of the group, so a new key goes before the
                    // blank lines that follow it.
                    insertAt = i + 1;
                }
            }
            if (insertAt < 0)
            {
                // If the group is missing, it is appended at the end together with the key.
                lines.Add("[" + group + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, key + "=" + value);
            File.WriteAllLines(file, lines);
        }
    }
}
