using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Provides a enumerator for a Stream with CSV-Lines
    /// </summary>
    public class CSVLineEnumerable : IEnumerable<List<string>>
    {
        /// <summary>
        /// Creates a new instance of CSVLineEnumerable
        /// </summary>
        /// <param name="reader">Provides methods to ReadNextCSVLine which returns a line of data</param>
        /// <param name="seperator">Provides the character to use as a field sepeartor</param>
        public CSVLineEnumerable(TextReader reader, char seperator)
        {
            // The reader is kept as given and is never disposed here; its lifetime belongs to the
            // caller.
            Reader = reader;
            Seperator = seperator;
        }

        /// <summary>
        /// Provides methods to ReadNextCSVLine which returns a line of data
        /// </summary>
        public TextReader Reader { get; }

        /// <summary>
        /// Provides the character to use as a field sepeartor
        /// </summary>
        public char Seperator { get; }

        /// <summary>
        /// Gets the enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<List<string>> GetEnumerator()
        {
            // Every enumerator wraps the same shared reader, so a second foreach continues where
            // the previous one stopped instead of starting over.
            return new CSVLineEnumerator(Reader, Seperator);
        }
        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
