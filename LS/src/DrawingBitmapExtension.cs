/*
 * Recolors a bitmap through LockBitmap between LockBits and UnlockBits: each pixel with alpha 255
 * gets the given color, and all other pixels are left as they are.
 */
using de.BrileTia.Core.Drawing;
using System.Drawing;

namespace de.BrileTia.Core
{
    public static class DrawingBitmapExtension
    {
		public static void ChangeColor(this Bitmap bitmap, Color color)
		{
			LockBitmap source = new LockBitmap(bitmap);
			source.LockBits();
			for (int y = 0; y < source.Height; y++)
			{
				for (int x = 0; x < source.Width; x++)
				{
					if (source.GetPixel(x, y).A == 255)
					{
						source.SetPixel(x, y, color);
					}
				}
			}
			source.UnlockBits();
		}
    }
}
