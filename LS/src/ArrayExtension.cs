/*
 * Array helpers that append, resize, insert and slice by copying into a newly allocated array with
 * Array.Copy. GetOrDefault is the exception: it reads one element with a bounds check and returns
 * default(T) when the index is out of range.
 */
using System;

namespace de.BrileTia.Core
{
    public static class ArrayExtension
    {
        public static T[] Add<T>(this T[] source, params T[] toAdd)
        {
            // With nothing to add, the source instance itself is returned rather than a copy.
            if (toAdd == null ||
                toAdd.Length == 0)
                return source;

            var result = new T[source.Length + toAdd.Length];

            Array.Copy(source, result, source.Length);
            Array.Copy(toAdd, 0, result, source.Length, toAdd.Length);

            return result;
        }

        public static T[] ChangeLength<T>(this T[] source, int length)
        {
            if (length < 0)
                throw new ArgumentOutOfRangeException();

            var result = new T[length];

            // The copy count is capped at the source length, so growing keeps every element and
            // leaves the tail default; e.g. [1,2] resized to 4 gives [1,2,0,0], and to 1 gives
            // [1].
            if(length > source.Length)
                length = source.Length;

            Array.Copy(source, result, length);
            return result;
        }

        public static T GetOrDefault<T>(this T[] source, int index)
        {
            if (index >= 0 && index < source.Length)
                return source[index];

            return default(T);
        }

        public static T[] Insert<T>(this T[] source, T[] data, int index)
        {
            var arr = new T[source.Length + data.Length];
            // Copies the prefix before index, then data, then the remainder shifted right by
            // data.Length; e.g. inserting [9] into [1,2,3] at 1 gives [1,9,2,3].
            Array.Copy(source, arr, index);
            Array.Copy(data, 0, arr, index, data.Length);
            Array.Copy(source, index, arr, index + data.Length, source.Length - index);
            return arr;
        }

        public static T[] SubArray<T>(this T[] source, int start)
        {
            // Takes everything from start to the end, so start equal to the length yields an empty
            // array.
            var length = source.Length - start;
            return source.SubArray(start, length);
        }

        public static T[] SubArray<T>(this T[] source, int start, int length)
        {
            var dest = new T[length];
            Array.Copy(source, start, dest, 0, length);
            return dest;
        }
    }
}
