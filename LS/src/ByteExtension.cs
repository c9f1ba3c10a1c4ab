/*
 * Byte helpers: saturating conversions of wider values into 0..255, byte-array decoding and
 * comparison, and hex formatting. Single bytes are formatted through a 256-entry string table that
 * the static constructor fills once.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace de.BrileTia.Core
{
    public static class ByteExtension
    {
        /// <summary>
        /// Entry i holds byte i as BitConverter.ToString formats it, two uppercase hex digits; e.g.
        /// 10 maps to "0A".
        /// </summary>
        private static readonly string[] toHexStringLookUpTable;

        static ByteExtension()
        {
            toHexStringLookUpTable = new string[256];
            for (int i = 0; i < toHexStringLookUpTable.Length; i++)
            {
                toHexStringLookUpTable[i] = BitConverter.ToString(new Byte[] { (Byte)i });
            }
        }

        /// <summary>
        /// The sum is computed as Int32 so it cannot wrap before clamping; e.g. 250 + 10 gives 255,
        /// and 5 + (-10) gives 0.
        /// </summary>
        public static Byte AddClamp(this Byte srcval, Int32 add)
        {
            return ClampByte(srcval + add);
        }

        public static Byte ClampByte(this Int32 val)
        {
            return ClampByte((Int64)val);
        }

        public static Byte ClampByte(this UInt64 val)
        {
            // Capping at 255 first keeps a huge UInt64 from turning negative in the Int64 cast.
            return ClampByte((Int64)Math.Min(val, Byte.MaxValue));
        }

        public static Byte ClampByte(this UInt32 val)
        {
            return ClampByte((Int64)val);
        }

        public static Byte ClampByte(this Char val)
        {
            return ClampByte((Int64)val);
        }

        /// <summary>
        /// Every other ClampByte overload ends here.
        /// </summary>
        public static Byte ClampByte(this Int64 val)
        {
            if (val > Byte.MaxValue)
                return Byte.MaxValue;
            if (val < Byte.MinValue)
                return Byte.MinValue;
            return (Byte)val;
        }

        /// <summary>
        /// Decodes as UTF-8.
        /// </summary>
        public static String GetString(this Byte[] sender)
        {
            return sender.GetString(Encoding.UTF8);
        }

        public static String GetString(this Byte[] sender, Encoding encoding)
        {
            return encoding.GetString(sender);
        }

        /// <summary>
        /// A length mismatch returns false before any element is compared; a null array on either
        /// side throws.
        /// </summary>
        public static Boolean IsEqualTo(this Byte[] sender, Byte[] check)
        {
            var actual_length = sender.Length;
            if (actual_length != check.Length)
                return false;

            for (var i = 0; i < actual_length; i++)
                if (sender[i] != check[i])
                    return false;

            return true;
        }

        public static String ToHexString(this Byte[] sender)
        {
            var sb = new StringBuilder(sender.Length * 2);
            sb.AppendByteArrayAsHexString(sender);
            return sb.ToString();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static String ToHexString(this Byte b)
        {
            return toHexStringLookUpTable[b];
        }
    }
}
