using System;
using System.Collections;
using System.Collections.Generic;
using de.BrileTia.Core.Collection;

namespace de.BrileTia.Core
{
    public static class IEnumerableExtension
    {
        /// <summary>
        /// Returns true, if the enumerable is empty
        /// </summary>
        public static bool IsEmpty(this IEnumerable enumerable)
        {
            // Null counts as empty.
            if (enumerable == null)
                return true;
            // Returns at the first element, so at most one element is ever pulled.
            foreach (var o in enumerable)
                return false;
            return true;
        }

        /// <summary>
        /// Sets the eleemnts of the IEnumerable to a array starting at the offset index.
        /// </summary>
        public static void SetToArray<T>(this IEnumerable<T> source, T[] arr, int startoffset)
        {
            if (startoffset < 0)
                throw new ArgumentOutOfRangeException(nameof(startoffset));
            using (var iter = source.GetEnumerator())
            {
                // Stops when either the source or the array runs out, and dropped elements raise
                // no error. Example: 5 items, array of 4, offset 2 fills only slots 2 and 3.
                for (int i = startoffset; iter.MoveNext() && (i < arr.Length); i++)
                    arr[i] = iter.Current;
            }
        }

        /// <summary>
        /// Returns a enumerable wrapper on top of a IEnumerable with a count
        /// </summary>
        public static CountEnumerable<T> ToCountEnumerable<T>(this IEnumerable<T> enumerable)
        {
            return new CountEnumerable<T>(enumerable);
        }
    }
}
