/*
 * Round-trips objects through BinaryFormatter in memory: BinarySerialize writes an object graph to
 * a byte array, and BinaryDeserialize reads one back and casts it to T.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace de.BrileTia.Core
{
    public static class BinaryFormatterExtension
    {
        public static T BinaryDeserialize<T>(this byte[] source)
        {
            using (var ms = new MemoryStream(source))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The cast throws InvalidCastException if the stored graph is not a T.
                return (T)formatter.Deserialize(ms);
            }
        }

        public static byte[] BinarySerialize(this Object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                return ms.ToArray();
            }
        }
    }
}
