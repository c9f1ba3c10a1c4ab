/*
 * Converts a double to a byte by saturating at 0 and 255 and rounding values in between; e.g.
 * 254.6 gives 255.
 */
using System;

namespace de.BrileTia.Core
{
    public static class DoubleExtension
    {
        public static byte ToClampedByte(this double value)
        {
            if (value > Byte.MaxValue)
                return Byte.MaxValue;
            if (value < Byte.MinValue)
                return Byte.MinValue;

            return (byte)Math.Round(value);
        }
    }
}
