/*
 * Owns a block of unmanaged memory that holds a zero-terminated ASCII string for native calls. The
 * constructors size the block either from the string plus one terminator byte or from an explicit
 * size, then copy the string in and zero the bytes after it. ToString copies back as many bytes as
 * StrLen reports for Pointer and Size. Dispose, or else the finalizer, frees the block.
 */
using System;
using System.Text;

namespace de.BrileTia.Core.PInvoke
{
  public class CStringBuffer : IDisposable
  {
    public CStringBuffer(string str) : this(str, Encoding.ASCII.GetByteCount(str) + 1)
    {

    }
    public CStringBuffer(int size) : this(null, size)
    {

    }

    public unsafe CStringBuffer(string str, int size)
    {
      byte[] strBytes = str == null ? null : Encoding.ASCII.GetBytes(str);
      
      Size = size;

      Pointer = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

      // With no string, nothing is copied, and the block keeps its content as allocated, without
      // zeroing.
      if (strBytes != null)
      {
        int preSize = Math.Min(strBytes.Length, size);
        System.Runtime.InteropServices.Marshal.Copy(strBytes, 0, Pointer, preSize);
        // When the string fills the whole buffer, the last copied byte is overwritten so the text
        // stays terminated; for example, "abcd" with size 4 holds "abc" plus a zero.
        if (preSize == size)
        {
          preSize--;
        }
        var postSize = size - preSize;

        sbyte* p = (sbyte*)((byte*)Pointer.ToPointer() + preSize);

        for (int i = 0; i < postSize; i++)
        {
          p[i] = 0;
        }
      }
    }

    /// <summary>
    /// Exposes the raw pointer for unsafe native calls; it points at freed memory after Dispose.
    /// </summary>
    public static unsafe implicit operator byte*(CStringBuffer buff)
    {
      return ((byte*)buff.Pointer.ToPointer());
    }

    public IntPtr Pointer { get; }
    public int Size { get; }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    public override string ToString()
    {
      var len = Pointer.StrLen(Size);
      byte[] buffer = new byte[len];
      System.Runtime.InteropServices.Marshal.Copy(Pointer, buffer, 0, len);
      return Encoding.ASCII.GetString(buffer);
    }

    #region IDisposable Support
    private bool disposedValue = false;
    
    ~CStringBuffer()
    {
      Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
      // The flag turns a second Dispose, or a later finalizer run, into a no-op, so the block is
      // freed at most once.
      if (!disposedValue)
      {
        System.Runtime.InteropServices.Marshal.FreeHGlobal(Pointer);
        disposedValue = true;
      }
    }
    #endregion
  }
}
