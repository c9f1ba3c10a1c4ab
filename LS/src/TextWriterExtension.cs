using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using de.BrileTia.Core.Text;

namespace de.BrileTia.Core
{
    public static class TextWriterExtension
    {
        /// <summary>
        /// Just like string.join
        /// </summary>
        public static void Join<T>(this TextWriter writer, IEnumerable<T> list, string seperator, Func<T, string> toString)
        {
            // Unlike the StringBuilder Join, the list comes before the separator, so swapping the
            // two string-like arguments won't compile the same way.
            JoinHelper.Join<T>(list, () => writer.Write(seperator), (t) => writer.Write(toString(t)));
        }

        /// <summary>
        /// Hilfreich für das pretty print von xml
        /// </summary>
        public static void WriteIndents(this TextWriter writer, int level, string chars)
        {
            // Unlike the StringBuilder version there is no early return or capacity step. Level 0
            // or below writes nothing.
            for (int i = 0; i < level; i++)
                writer.Write(chars);
        }

        /// <summary>
        /// Untility function zum pretty print von xml
        /// </summary>
        public static void WriteIndents(this TextWriter writer, int level)
        {
            writer.WriteIndents(level, "\t");
        }

    }
}
