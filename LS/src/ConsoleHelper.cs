/*
 * Blanks the current console row by writing spaces across the whole window width, then leaves the
 * cursor at the start of that row.
 */
using System;
using System.Linq;
using System.Text;

namespace de.BrileTia.Core
{
    public static class ConsoleHelper
    {
        public static void ClearCurrentRow()
        {
            Console.CursorLeft = 0;

            var builder = new StringBuilder(Console.WindowWidth + 1);
            builder.Append(' ', Console.WindowWidth);
            Console.Write(builder.ToString());

            Console.CursorLeft = 0;
            // A full width of spaces wraps the cursor onto the next row, so this steps back up to
            // the cleared row.
            Console.CursorTop--;
        }
    }
}
