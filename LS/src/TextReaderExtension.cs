/*
 * Hands a TextReader to TextReaderLineEnumerable without reading from it here.
 */
using System.IO;
using de.BrileTia.Core.IO;

namespace de.BrileTia.Core
{
    public static class TextReaderExtension
    {
        public static TextReaderLineEnumerable GetLineEnumerable(this TextReader reader)
        {
            return new TextReaderLineEnumerable(reader);
        }
    }
}
