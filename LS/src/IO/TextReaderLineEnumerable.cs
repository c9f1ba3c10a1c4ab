using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Provides a enumerable for the lines of a TextReader
    /// </summary>
    public class TextReaderLineEnumerable : IEnumerable<string>
    {
        /// <summary>
        /// Creates a new instance of TextReaderLineEnumerable
        /// </summary>
        /// <param name="reader">Provides the lines</param>
        public TextReaderLineEnumerable(TextReader reader)
        {
            // The reader is not disposed here; the caller keeps ownership.
            Reader = reader;
        }

        /// <summary>
        /// Provides the lines
        /// </summary>
        public TextReader Reader { get; }

        /// <summary>
        /// Gets the enumerator, which reads the next line on each step
        /// </summary>
        public IEnumerator<string> GetEnumerator()
        {
            string line;
            // Reading is lazy and continues from the reader's position. A second enumeration
            // yields only the lines that are left, or none once the reader is at the end.
            while ((line = Reader.ReadLine()) != null)
                yield return line;
        }
        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
