using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using de.BrileTia.Core.Text;

namespace de.BrileTia.Core
{
    public static class StringBuilderExtension
    {


        /// <summary>
        /// Appends a byte array as hex string to the string builder.
        /// </summary>
        public static void AppendByteArrayAsHexString(this StringBuilder sb, byte[] arr, int length)
        {
            // Only the first length bytes are written, so length must not exceed arr.Length.
            for (int i = 0; i < length; i++)
                sb.Append(ByteExtension.ToHexString(arr[i]));
        }

        /// <summary>
        /// Appends a byte array as hex string to the string builder.
        /// </summary>
        public static void AppendByteArrayAsHexString(this StringBuilder sb, byte[] arr)
        {
            sb.AppendByteArrayAsHexString(arr, arr.Length);
        }


        /// <summary>
        /// Just like string.join
        /// </summary>
        public static void Join<T>(this StringBuilder sb, string seperator, IEnumerable<T> list, Func<T, string> toString)
        {
            // Both callbacks append straight to sb. Where separators go is decided by JoinHelper.
            JoinHelper.Join<T>(list, () => sb.Append(seperator), (t) => sb.Append(toString(t)));
        }

        /// <summary>
        /// Just like string.join
        /// </summary>
        public static void Join<T>(this StringBuilder sb, string seperator, IEnumerable<T> list)
        {
            // Items are rendered with ToString, so a null item throws.
            sb.Join(seperator, list, (i) => i.ToString());
        }

        /// <summary>
        /// Hilfreich für das pretty print von xml
        /// </summary>
        public static void WriteIndents(this StringBuilder sb, int level, string chars)
        {
            // Level 0 returns before touching the capacity.
            if (level == 0)
                return;
            sb.EnsureCapacity(sb.Capacity + level * chars.Length);
            // Example: level 3 with "\t" appends three tabs.
            for (int i = 0; i < level; i++)
                sb.Append(chars);
        }

        /// <summary>
        /// Untility function zum pretty print von xml
        /// </summary>
        public static void WriteIndents(this StringBuilder sb, int level)
        {
            sb.WriteIndents(level, "\t");
        }
    }
}
