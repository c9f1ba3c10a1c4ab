/*
 * Gives fast per-pixel access to a Bitmap by copying its locked pixels into a managed byte array.
 * Call LockBits first; GetPixel and SetPixel then read and write only that array, and UnlockBits
 * copies the array back and releases the lock. The array is packed with no row padding, but the
 * locked memory may have a wider Stride, so both copy loops work row by row.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Drawing
{
    /// <summary>
    /// Locks the bits of a bitmap for fast pixel access; the changes are written back on UnlockBits.
    /// </summary>
    public class LockBitmap
    {
        private readonly Bitmap source;
        private BitmapData data;
        private byte[] pixels;

        public LockBitmap(Bitmap source)
        {
            this.source = source;
        }

        public int Height => source.Height;

        public int Width => source.Width;

        public Color GetPixel(int x, int y)
        {
            // Pixel (x,y) starts at byte (y*Width+x)*4. For example, with width 3, pixel (2,1)
            // starts at (1*3+2)*4 = 20. The bytes are stored in B,G,R,A order, so FromArgb reads
            // them back from i+3 down to i.
            int i = (y * Width + x) * 4;
            return Color.FromArgb(pixels[i + 3], pixels[i + 2], pixels[i + 1], pixels[i]);
        }

        public void LockBits()
        {
            // The bits are always locked as Format32bppArgb, whatever the source format, so the
            // four-bytes-per-pixel layout holds. Until this runs, pixels is null and GetPixel and
            // SetPixel throw.
            data = source.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            pixels = new byte[Width * Height * 4];
            for (int y = 0; y < Height; y++)
                Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * Width * 4, Width * 4);
        }

        public void SetPixel(int x, int y, Color color)
        {
            int i = (y * Width + x) * 4;
            pixels[i] = color.B;
            pixels[i + 1] = color.G;
            pixels[i + 2] = color.R;
            pixels[i + 3] = color.A;
        }

        public void UnlockBits()
        {
            // SetPixel changes reach the bitmap only through this copy back. Each row is written
            // at Scan0 plus y*Stride, so any padding at the end of a row is left as it is.
            for (int y = 0; y < Height; y++)
                Marshal.Copy(pixels, y * Width * 4, data.Scan0 + y * data.Stride, Width * 4);
            source.UnlockBits(data);
        }
    }
}
