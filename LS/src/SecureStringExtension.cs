/*
 * Converts between plain strings and SecureString, and passes null through in both directions.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace de.BrileTia.Core
{
    public static class SecureStringExtension
    {
        public static SecureString ToSecureString(this string source)
        {
            if (source == null)
                return null;
            unsafe
            {
                // Pinning keeps the string from moving while SecureString copies its characters.
                fixed (char* ptr = source)
                    return new SecureString(ptr, source.Length);
            }
        }

        public static string ToUnsecureString(this SecureString source)
        {
            if (source == null)
                return null;
            IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(source);
            string result = Marshal.PtrToStringUni(ptr);
            // Zeroes the unmanaged copy before freeing it, so only the managed result keeps the
            // text.
            Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            return result;
        }
    }
}
