/*
 * Copies the rest of a stream into a byte array by reading it in 1024-byte chunks.
 */
using System.IO;
using System.Linq;

namespace de.BrileTia.Core
{
    public static class StreamExtension
    {

        /// <summary>
        /// Reads all bytes from current position until the end.
        /// </summary>
        public static byte[] ReadAllBytes(this Stream stream)
        {
            byte[] buffer = new byte[1024];
            int current = 0;
            using (MemoryStream mem = new MemoryStream())
            {
                // A zero return marks the end. For example, 2500 bytes are read as 1024, 1024, 452
                // and then 0, and the empty final write adds nothing.
                do
                {
                    current = stream.Read(buffer, 0, buffer.Length);
                    mem.Write(buffer, 0, current);
                } while (current > 0);
                return mem.ToArray();
            }
        }

    }
}
