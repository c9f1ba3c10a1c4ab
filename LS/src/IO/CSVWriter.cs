using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Provides a CSV Writer for a TextWriter that can write a list of MappableObjects in a CSV format
    /// </summary>
    public static class CSVWriter
    {
        /// <summary>
        /// Writes a list of objects in CSV to a TextWriter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="writer">Provides a TextWriter to write csv data which is split by the seperator and escaped</param>
        /// <param name="list">Provides a list of MappableObjects</param>
        /// <param name="seperator">Provides a the seperator to be written between the cell data</param>
        /// <param name="writeHeader">If true the field name will be written to the first row.</param>
        public static void Write<T>(TextWriter writer, IEnumerable<T> list, char seperator, bool writeHeader) where T: IMappable
        {
            // Writing the header creates an instance of T, so T then needs a public parameterless
            // constructor.
            if (writeHeader)
                WriteHeader<T>(writer, seperator);
            foreach (var item in list)
            {
                // A null value becomes an empty cell. Each cell is escaped against the separator,
                // so cells may contain it.
                writer.Join(item.GetValues(true), seperator.ToString(), i => CSVUtility.Escape(i.Value?.ToString() ?? string.Empty, seperator));
                writer.WriteLine();
            }
        }

        private static void WriteHeader<T>(TextWriter writer, char seperator) where T: IMappable
        {
            // The header takes its keys from a fresh instance, so they line up with the rows only
            // if GetValues(true) returns keys in the same order for every instance.
            T obj = (T)Activator.CreateInstance(typeof(T));
            var items = obj.GetValues(true);
            writer.Join(items, seperator.ToString(), i => i.Key);
            writer.WriteLine();
        }
    }
}
