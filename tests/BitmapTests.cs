/*
 * Checks that ChangeColor paints fully opaque pixels with the given colour and leaves the alpha of
 * translucent and transparent pixels unchanged.
 */
using System.Drawing;
using de.BrileTia.Core;
using Xunit;

namespace LS.Tests
{
    public class BitmapTests
    {
        [Fact]
        public void ChangeColorPaintsOnlyOpaquePixels()
        {
            using (var bitmap = new Bitmap(3, 2))
            {
                bitmap.SetPixel(0, 0, Color.FromArgb(255, 1, 2, 3));
                bitmap.SetPixel(2, 1, Color.FromArgb(255, 4, 5, 6));
                // This pixel has alpha 100. Only its alpha is asserted afterwards, and it must
                // still be 100.
                bitmap.SetPixel(1, 1, Color.FromArgb(100, 7, 8, 9));
                bitmap.ChangeColor(Color.Red);
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(2, 1).ToArgb());
                Assert.Equal(100, bitmap.GetPixel(1, 1).A);
                // Pixel (1,0) was never set, so it keeps the new bitmap's alpha of 0.
                Assert.Equal(0, bitmap.GetPixel(1, 0).A);
            }
        }
    }
}
