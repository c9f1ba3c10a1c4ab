/*
 * Thin extension wrappers over System.BitConverter. The GetBytes overloads turn primitives into
 * bytes, and the Get* readers turn bytes back, either from a given start index or from index 0.
 * Byte order is the machine's own, as BitConverter.IsLittleEndian reports, so bytes produced on a
 * machine with the other order do not read back to the same value.
 */
using System;
using System.Text;

namespace de.BrileTia.Core
{
    public static class BitConverterExtension
    {
        /// <summary>
        /// Reads a single byte; any nonzero value is true.
        /// </summary>
        public static Boolean GetBool(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToBoolean(data, startIndex);
        }

        /// <summary>
        /// Each parameterless reader calls its indexed form with 0, so it reads from the start of
        /// the array.
        /// </summary>
        public static Boolean GetBool(this Byte[] data)
        {
            return data.GetBool(0);
        }

        /// <summary>
        /// Produces one byte: 1 for true, 0 for false.
        /// </summary>
        public static Byte[] GetBytes(this Boolean value)
        {
            return System.BitConverter.GetBytes(value);
        }

        /// <summary>
        /// A char gives two bytes, its UTF-16 code unit.
        /// </summary>
        public static Byte[] GetBytes(this Char value)
        {
            return System.BitConverter.GetBytes(value);
        }

        public static Byte[] GetBytes(this Int16 value)
        {
            return System.BitConverter.GetBytes(value);
        }

        public static Byte[] GetBytes(this Int32 value)
        {
            return System.BitConverter.GetBytes(value);
        }

        public static Byte[] GetBytes(this Int64 value)
        {
            return System.BitConverter.GetBytes(value);
        }

        public static Byte[] GetBytes(this UInt16 value)
        {
            return System.BitConverter.GetBytes(value);
        }

        public static Byte[] GetBytes(this UInt32 value)
        {
            return System.BitConverter.GetBytes(value);
        }

        public static Byte[] GetBytes(this UInt64 value)
        {
            return System.BitConverter.GetBytes(value);
        }

        public static Byte[] GetBytes(this Single value)
        {
            return System.BitConverter.GetBytes(value);
        }

        public static Byte[] GetBytes(this Double value)
        {
            return System.BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Reads two bytes from startIndex; BitConverter throws if fewer than two remain.
        /// </summary>
        public static Char GetChar(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToChar(data, startIndex);
        }

        public static Char GetChar(this Byte[] data)
        {
            return data.GetChar(0);
        }

        /// <summary>
        /// Needs eight bytes from startIndex.
        /// </summary>
        public static Double GetDouble(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToDouble(data, startIndex);
        }

        public static Double GetDouble(this Byte[] data)
        {
            return data.GetDouble(0);
        }

        /// <summary>
        /// Reads four bytes as a Single.
        /// </summary>
        public static Single GetFloat(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToSingle(data, startIndex);
        }

        public static Single GetFloat(this Byte[] data)
        {
            return data.GetFloat(0);
        }

        /// <summary>
        /// Reads four bytes as a signed Int32; e.g. on a little-endian machine {1,0,0,0} gives 1
        /// and {255,255,255,255} gives -1.
        /// </summary>
        public static Int32 GetInt(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToInt32(data, startIndex);
        }

        public static Int32 GetInt(this Byte[] data)
        {
            return data.GetInt(0);
        }

        /// <summary>
        /// Needs eight bytes from startIndex.
        /// </summary>
        public static Int64 GetLong(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToInt64(data, startIndex);
        }

        public static Int64 GetLong(this Byte[] data)
        {
            return data.GetLong(0);
        }

        /// <summary>
        /// Needs two bytes from startIndex.
        /// </summary>
        public static Int16 GetShort(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToInt16(data, startIndex);
        }

        public static Int16 GetShort(this Byte[] data)
        {
            return data.GetShort(0);
        }

        public static UInt32 GetUInt(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToUInt32(data, startIndex);
        }

        public static UInt32 GetUInt(this Byte[] data)
        {
            return data.GetUInt(0);
        }

        public static UInt64 GetULong(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToUInt64(data, startIndex);
        }

        public static UInt64 GetULong(this Byte[] data)
        {
            return data.GetULong(0);
        }

        public static UInt16 GetUShort(this Byte[] data, Int32 startIndex)
        {
            return System.BitConverter.ToUInt16(data, startIndex);
        }

        public static UInt16 GetUShort(this Byte[] data)
        {
            return data.GetUShort(0);
        }
    }
}
