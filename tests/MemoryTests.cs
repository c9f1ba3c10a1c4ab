/*
 * Checks the byte-level helpers. These cover hex formatting, round trips between primitives and
 * byte arrays, clamping to a byte, and Unix timestamps. Binary serialization, SecureString
 * conversion and stream reading are checked too. Unmanaged memory is handled through CStringBuffer
 * and struct marshalling. Most checks are round trips, so the encode and decode sides must stay in
 * step.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using de.BrileTia.Core;
using de.BrileTia.Core.PInvoke;
using Xunit;

namespace LS.Tests
{
    public class MemoryTests
    {
        /// <summary>
        /// Sequential layout makes marshalling copy the fields in their declared order to and from
        /// unmanaged memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Pair
        {
            public int A;
            public long B;
        }

        [Serializable]
        public class Payload
        {
            public string Text;
        }

        [Fact]
        public void HexStringsAndByteConversions()
        {
            // Hex output uses two upper-case digits per byte.
            Assert.Equal("00FF0A", new byte[] { 0, 255, 10 }.ToHexString());
            Assert.Equal("7F", ((byte)127).ToHexString());
            Assert.Equal(-5, (-5).GetBytes().GetInt());
            Assert.Equal(1234567890123L, 1234567890123L.GetBytes().GetLong());
            Assert.Equal((short)-2, ((short)-2).GetBytes().GetShort());
            Assert.Equal(2.5, 2.5.GetBytes().GetDouble());
            Assert.Equal(1.5f, 1.5f.GetBytes().GetFloat());
            Assert.Equal('ü', 'ü'.GetBytes().GetChar());
            Assert.True(true.GetBytes().GetBool());
            // Reading starts at offset 1; the bytes 7, 0, 0, 0 give 7, so the low byte comes
            // first.
            Assert.Equal(7u, new byte[] { 0, 7, 0, 0, 0 }.GetUInt(1));
            // Results saturate: 250 + 10 gives 255, negative values give 0, and ToClampedByte
            // rounds 2.6 to 3.
            Assert.Equal((byte)255, ((byte)250).AddClamp(10));
            Assert.Equal((byte)0, (-3).ClampByte());
            Assert.Equal((byte)255, ulong.MaxValue.ClampByte());
            Assert.Equal((byte)255, 300.7.ToClampedByte());
            Assert.Equal((byte)3, 2.6.ToClampedByte());
            Assert.True(new byte[] { 1, 2 }.IsEqualTo(new byte[] { 1, 2 }));
            Assert.False(new byte[] { 1, 2 }.IsEqualTo(new byte[] { 1 }));
            Assert.Equal("äb", Encoding.UTF8.GetBytes("äb").GetString());
            Assert.Equal(DateTimeExtenstion.Epoch.AddSeconds(86400), 86400.DateTimeFromUnixTimeStamp());
            // The UTC and local forms of the same instant give the same stamp of 86400, one day
            // after the epoch.
            Assert.Equal(86400, new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToUnixTimeStamp());
            Assert.Equal(86400, new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToLocalTime().ToUnixTimeStamp());
        }

        [Fact]
        public void SerializationSecureStringsAndStreams()
        {
            var copy = new Payload { Text = "hallo" }.BinarySerialize().BinaryDeserialize<Payload>();
            Assert.Equal("hallo", copy.Text);

            Assert.Equal("geheim", "geheim".ToSecureString().ToUnsecureString());
            Assert.Null(((string)null).ToSecureString());

            var data = new byte[3000];
            new Random(1).NextBytes(data);
            var stream = new MemoryStream(data);
            // One byte is read first, which shows that ReadAllBytes returns only what follows the
            // current position; the fixed seed keeps the 3000 bytes repeatable.
            stream.ReadByte();
            Assert.Equal(data.SubArray(1), stream.ReadAllBytes());
        }

        [Fact]
        public void UnmanagedBuffersAndPointers()
        {
            using (var buffer = new CStringBuffer("abc"))
            {
                // Size counts the terminating zero, so "abc" takes 4; StrLen stops at its limit,
                // so a limit of 2 gives 2.
                Assert.Equal(4, buffer.Size);
                Assert.Equal("abc", buffer.ToString());
                Assert.Equal(3, buffer.Pointer.StrLen(10));
                Assert.Equal(2, buffer.Pointer.StrLen(2));
            }
            // A buffer of size 4 keeps three characters plus the terminator.
            using (var buffer = new CStringBuffer("abcdef", 4))
            {
                Assert.Equal("abc", buffer.ToString());
            }

            // The caller owns the unmanaged memory, which is released with Marshal.FreeHGlobal in
            // the finally block.
            IntPtr ptr = new Pair { A = 1, B = 2 }.ToIntPtr();
            try
            {
                Pair back = ptr.ToStruct<Pair>();
                Assert.Equal(1, back.A);
                Assert.Equal(2, back.B);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }
    }
}
