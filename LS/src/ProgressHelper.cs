using System;

namespace de.BrileTia.Core
{
    public static class ProgressHelper
    {
        /// <summary>
        /// How many increments pass between two redraws: about one per percent of max, at least 1.
        /// </summary>
        public static long GetIdealUpdateDistance(long max)
        {
            // Example: max 250 gives 2, and max 50 gives 1; the result is never 0.
            return Math.Max(1, max / 100);
        }
    }
}
