using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core
{
    public static class IntPtrExtension
    {
        /// <summary>
        /// Counts bytes up to the first zero, looking at most maxSize bytes, and returns maxSize if
        /// there is none. The pointer must be readable for that range.
        /// </summary>
        public static unsafe int StrLen(this IntPtr pointer, int maxSize)
        {
            byte* ptr = (byte*)pointer.ToPointer();
            for (int i = 0; i < maxSize; i++)
            {
                if (ptr[i] == 0)
                    return i;
            }
            return maxSize;
        }

        /// <summary>
        /// Erzeugt einen IntPtr, der auf einen neu allozierten Speicherbereich in der Größe der Struktur T zeigt,
        /// und kopiert die Struktur dort hinein.
        /// </summary>
        public static IntPtr ToIntPtr<T>(this T struc) where T : struct
        {
            // The caller owns this memory and must release it with Marshal.FreeHGlobal.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(struc));
            try
            {
                // fDeleteOld is false because the block is freshly allocated and holds nothing to
                // release.
                Marshal.StructureToPtr(struc, ptr, false);
            }
            catch (Exception)
            {
                // Frees the block before rethrowing, so a failed copy leaves no allocation behind.
                Marshal.FreeHGlobal(ptr);
                throw;
            }
            return ptr;
        }

        /// <summary>
        /// Konvertiert einen IntPtr zu einem Structur T.
        /// Der angegeben struct muss dabei exakt die Länge haben, oder es kann im Absturz enden.
        /// </summary>
        public static T ToStruct<T>(this IntPtr ptr) where T : struct
        {
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        }
    }
}
