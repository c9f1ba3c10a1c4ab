using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Provides a enumerator for CSVLineEnumerable
    /// </summary>
    public class CSVLineEnumerator : IEnumerator<List<string>>
    {
        /// <summary>
        /// Creates a new instance of CSVLineEnumerator
        /// </summary>
        /// <param name="reader">Provides data stream to reade a line</param>
        /// <param name="seperator">Provides the character to use as a field sepeartor</param>
        public CSVLineEnumerator(TextReader reader, char seperator)
        {
            // Dispose does not close the reader; the caller that supplied it stays responsible for
            // it.
            Reader = reader;
            Seperator = seperator;
        }
        /// <inheritdoc />
        public List<string> Current { get; private set; }
        /// <inheritdoc />
        object IEnumerator.Current { get => Current; }
        /// <summary>
        /// Gets the reader which reads the actual position in the file stream.
        /// </summary>
        public TextReader Reader { get; }
        /// <summary>
        /// Gets the seperator as character
        /// </summary>
        public char Seperator { get; }
        /// <inheritdoc />
        public void Dispose()
        {
            
        }

        /// <inheritdoc />
        public bool MoveNext()
        {
            // A null from ReadNextCSVLine ends the enumeration. Current then stays null after
            // MoveNext has returned false.
            Current = CSVUtility.ReadNextCSVLine(Reader, Seperator);
            return Current != null;
        }

        /// <inheritdoc />
        public void Reset()
        {
            // A TextReader only reads forward, so there is no earlier position to return to.
            throw new NotSupportedException();
        }
    }
}
