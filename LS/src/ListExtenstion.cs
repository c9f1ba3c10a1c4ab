using System;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.Core
{
    /// <summary>
    /// Erweiterungsmethoden von Listen
    /// </summary>
    public static class ListExtenstions
    {
        /// <summary>
        ///  Erstellt eine SubListe
        /// </summary>
        public static List<T> SubList<T>(this IList<T> source, int start, int length)
        {
            List<T> list = new List<T>();
            // Copies indices start to start+length-1. Out-of-range indices throw from the indexer,
            // and a length of 0 gives an empty list.
            for (int i = start; i < start + length; i++)
                list.Add(source[i]);
            return list;
        }

        /// <summary>
        ///  Erstellt eine SubListe
        /// </summary>
        public static List<T> SubList<T>(this IList<T> source, int length)
        {
            // Returns the first length items.
            return source.SubList(0, length);
        }
        /// <summary>
        /// Entfernt leere Strings, von der Liste
        /// </summary>
        /// <param name="front">Nur die vordere Seite cleanen</param>
        /// <param name="back">Nur die hintere Seite cleanen</param>
        public static void Trim(this IList<string> source, bool front = true, bool back = true)
        {
            source.Trim((s) => string.IsNullOrEmpty(s), front, back);
        }

        /// <summary>
        /// Mit Hilfe des Predicaten werden evntl leere Daten vorne und/oder hinten aus einer Liste entfernt.
        /// </summary>
        public static void Trim<T>(this IList<T> source, Predicate<T> isEmpty, bool front = true, bool back = true)
        {
            // The front pass removes at index 0 until a non-empty item is found. An all-empty list
            // ends up empty, and the back pass then does nothing.
            if(front)
                while(source.Count > 0)
                {
                    if (!isEmpty(source[0]))
                        break;
                    source.RemoveAt(0);
                }
            if(back)
            for (int i = source.Count - 1; i >= 0; i--)
            {
                if (!isEmpty(source[i]))
                    break;
                source.RemoveAt(i);
            }
        }

        public static bool TryGet<T>(this IList<T> source, int index, out T res)
        {
            // Only the upper bound is checked; a negative index reaches the indexer and throws.
            if (index >= source.Count)
            {
                res = default(T);
                return false;
            }
            res = source[index];
            return true;
        }

        /// <summary>
        /// Setzt den Wert am angegebenen Index.
        /// Wenn fill gesetzt ist, wird die Liste bis zum Index mit Default-Werten aufgefüllt;
        /// dazu muss die Liste editierbar sein.
        /// </summary>
        public static bool TrySet<T>(this IList<T> source, int index, T val, bool fill = false)
        {
            if (fill)
            {
                // Pads with default(T), e.g. a count of 2 and index 4 adds three defaults, giving
                // a count of 5.
                while (index >= source.Count)
                    source.Add(default(T));
            }
            else
            {
                if (index >= source.Count)
                    return false;
            }

            source[index] = val;
            return true;
        }
    }
}
