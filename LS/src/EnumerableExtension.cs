/*
 * Linear search helpers over generic and non-generic sequences. Contains and FindItem stop at the
 * first match, FindItems yields matches lazily, and IsEmpty checks only whether a first element
 * exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.Core
{
    public static class EnumerableExtension
    {
        public static Boolean Contains<T>(this IEnumerable<T> enumerable, Func<T, Boolean> filter)
        {
            foreach (T item in enumerable)
                if (filter(item))
                    return true;

            return false;
        }

        public static Boolean Contains(this IEnumerable enumerable, Func<Object, Boolean> filter)
        {
            foreach (Object item in enumerable)
                if (filter(item))
                    return true;

            return false;
        }

        public static T FindItem<T>(this IEnumerable<T> enumerable, Func<T, Boolean> filter)
        {
            foreach (T item in enumerable)
                if (filter(item))
                    return item;

            // A miss returns default(T), which cannot be told apart from a found item equal to
            // default.
            return default(T);
        }

        public static IEnumerable<T> FindItems<T>(this IEnumerable<T> enumerable, Func<T, Boolean> filter)
        {
            // Deferred: the filter runs only as the result is enumerated, and again on every
            // enumeration.
            foreach (T item in enumerable)
                if (filter(item))
                    yield return item;
        }

        public static Boolean IsEmpty(this IEnumerable enumerable)
        {
            // Reads at most one element, so a lazy or endless sequence is not walked.
            foreach (Object item in enumerable)
                return false;

            return true;
        }

        public static Boolean IsEmpty<T>(this IEnumerable<T> enumerable)
        {
            foreach (T item in enumerable)
                return false;

            return true;
        }
    }
}
