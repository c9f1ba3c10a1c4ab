/*
 * Adds items to any ICollection, either one at a time skipping null or from a sequence. The
 * IEnumerable overload gets an enumerator, passes it to the IEnumerator overload and disposes it
 * afterward.
 */
using System.Collections.Generic;

namespace de.BrileTia.Core
{
    public static class ICollectionExtension
    {
        public static void AddIfNotNull<T>(this ICollection<T> list, T item)
        {
            if (item != null)
            {
                list.Add(item);
            }
        }

        public static void AddRange<T>(this ICollection<T> targed, IEnumerable<T> toAdd)
        {
            using (var enumerator = toAdd.GetEnumerator())
            {
                targed.AddRange(enumerator);
            }
        }

        public static void AddRange<T>(this ICollection<T> targed, IEnumerator<T> toAdd)
        {
            // Continues from the enumerator's current position and leaves it exhausted without
            // disposing it.
            while (toAdd.MoveNext())
            {
                targed.Add(toAdd.Current);
            }
        }
    }
}
