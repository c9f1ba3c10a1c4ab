using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using de.BrileTia.Core.Text;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Provides csv utility data manipulation and file reading
    /// </summary>
    public class CSVUtility
    {        
        /// <summary>
        /// Escapes a csv string
        /// </summary>
        /// <param name="str">The string that can be contains double quotes or the seperator character, or have newlines .</param>
        /// <param name="seperator">Provides the character to use as a field sepeartor.</param>
        /// <returns>A string that use double quotes and replace them.</returns>
        public static string Escape(string str, char seperator)
        {
            return Escape(str, seperator, false);
        }

        /// <summary>
        /// Escapes a csv string
        /// </summary>
        /// <param name="str">The string that can be contains double quotes or the seperator character, or have newlines .</param>
        /// <param name="seperator">Provides the character to use as a field sepeartor.</param>
        /// <param name="forceStartEndEscape">Force to use double quotes for the entire string</param>
        /// <returns>A string that use double quotes and replace them.</returns>
        public static unsafe string Escape(string str, char seperator, bool forceStartEndEscape)
        {
            // Null stays null. An empty string stays empty, or becomes "\"\"" when forced.
            if (str == null)
                return null;
            // A quarter extra is reserved for added quotes.
            var builder = new StringBuilder(str.Length + (str.Length / 4));
            fixed (char* c = str)
            {
                char* cstart = c;
                char* chighest = c + str.Length;
                char ch;
                bool appendDoubleQuote = false;
                if(forceStartEndEscape)
                {
                    builder.Append('"');
                    appendDoubleQuote = true;
                }

                while (cstart < chighest)
                {
                    ch = *cstart;
                    cstart++;
                    if (!appendDoubleQuote)
                    {
                        if (ch == '\r' || ch == '\n' || ch == seperator || ch == '"')
                        {
                            // Quoting starts at the first CR, LF, separator or quote. Earlier
                            // characters hold no quote, so nothing before them needs doubling.
                            builder.Insert(0, '"');
                            appendDoubleQuote = true;
                        }
                    }
                    if (appendDoubleQuote)
                    {
                        // Once quoted, every quote is doubled: with ',' the text a"b,c becomes
                        // "a""b,c".
                        if (ch == '"')
                        {
                            builder.Append('"');
                        }
                    }
                    builder.Append(ch);
                }
                if (appendDoubleQuote)
                {
                    builder.Append('"');
                }
            }
            return builder.ToString();
        }
        /// <summary>
        /// Reads the next csv line from the reader stream and remove all csv escaping markups
        /// </summary>
        /// <param name="reader">csv stream</param>
        /// <param name="seperator">The character used as a seperator in the csv file.</param>
        /// <returns>A list of strings with all cells. All strings will be unescaped.</returns>
        public static unsafe List<string> ReadNextCSVLine(TextReader reader, char seperator)
        {
            List<string> segments = new List<string>();
            StringBuilder builder = new StringBuilder(1024);
            string line;
            // True at the start of a cell, and only there does a quote open quoted mode.
            bool isfirst = true;
            bool isnativeQuote = false;
            char ch;
            // A quoted cell may contain line breaks, so more lines are read until the quote is
            // closed.
            while ((line = reader.ReadLine()) != null)
            {
                fixed (char* lstart = line)
                {
                    char* cstart = lstart;
                    char* chighest = lstart + line.Length;
                    while (chighest > cstart)
                    {
                        ch = *cstart;
                        cstart++;
                        if (ch == '"')
                        {
                            if (!isnativeQuote && isfirst)
                            {
                                isnativeQuote = true;
                            }
                            else
                            {
                                // At the end of a line this reads the string's terminating '\0'
                                // inside the fixed block, which is never a quote.
                                if (*cstart == '"')//doubled quotes
                                {
                                    builder.Append('"');
                                    cstart++;
                                }
                                else if (!isnativeQuote)
                                {
                                    // A quote inside an unquoted cell is kept as it is.
                                    builder.Append('"');
                                }
                                else
                                {
                                    // Closing quote. Text up to the next separator still belongs
                                    // to this cell.
                                    isnativeQuote = false;//switch of
                                }
                            }
                        }
                        else
                        {
                            isfirst = ch == seperator;
                            if (ch == seperator && !isnativeQuote)
                            {
                                segments.Add(builder.ToString());
                                builder.Clear();
                            }
                            else
                            {
                                builder.Append(ch);
                            }
                        }
                    }
                }
                // The line ended outside quotes, so the record is complete.
                if (!isnativeQuote)
                    break;
                // The line break inside quotes belongs to the cell. AppendLine adds
                // Environment.NewLine, whatever break the input used.
                builder.AppendLine();
            }
            // Null only at end of input with nothing collected. An empty line gives one empty
            // cell.
            if (line == null && builder.Length == 0)
                return null;
            segments.Add(builder.ToString());
            return segments;
        }

        /// <summary>
        /// Splits a single csv string into its unescaped cells.
        /// </summary>
        /// <param name="source">The csv string</param>
        /// <param name="seperator">The character used as a seperator.</param>
        /// <returns>A list of strings with all cells.</returns>
        public static List<string> SplitCSV(string source, char seperator)
        {
            List<string> output = new List<string>();

            var builder = new StringBuilder(source.Length / 2);
            bool isnativeQuote = false;
            unsafe
            {
                fixed (char* c = source)
                {
                    char* cstart = c;
                    char* chighest = c + source.Length;
                    while (chighest > cstart)
                    {
                        char ch = *cstart;
                        cstart++;
                        if (ch == '"')
                        {
                            // Unlike ReadNextCSVLine, a quote opens quoted mode only while the
                            // current cell is still empty. A null source throws.
                            if (!isnativeQuote && builder.Length == 0)
                            {
                                isnativeQuote = true;
                            }
                            else
                            {
                                // At the end of the string this reads the terminating '\0', never
                                // a quote.
                                if(*cstart == '"')
                                {
                                    builder.Append('"');
                                    cstart++;
                                }
                                else if(!isnativeQuote)
                                {
                                    builder.Append('"');
                                }
                                else
                                {
                                    isnativeQuote = false;
                                }
                            }
                        }
                        else
                        {
                            if (ch == seperator && !isnativeQuote)
                            {
                                output.Add(builder.ToString());
                                builder.Clear();
                            }
                            else
                            {
                                builder.Append(ch);
                            }
                        }
                    }
                    // The last cell is always added: "" gives one empty cell, and "a," gives "a"
                    // and "".
                    output.Add(builder.ToString());
                }
            }
            return output;
        }
        /// <summary>
        /// Converts a List of cell strings into a csv string and escape each segment.
        /// </summary>
        /// <param name="line">A list of string data</param>
        /// <param name="seperator">The character to use as the seperator, as used in other methods.</param>
        /// <returns>A csv line</returns>
        public static string ToCSVLine(List<string> line, char seperator)
        {
            // Reserves about 100 characters per cell.
            StringBuilder sb = new StringBuilder(line.Count * 100);
            // Each cell is escaped with the same separator, so cells containing it are quoted.
            line.Join(() => sb.Append(seperator), str => sb.Append(Escape(str, seperator)));
            return sb.ToString();
        }
        /// <summary>
        /// Joins a list of strings with the seperator and write this to the TextWriter stream. Also escapes the string.
        /// </summary>
        /// <param name="writer">Provides a stream to write</param>
        /// <param name="line">Provides a list of string data</param>
        /// <param name="seperator">Provides the sepeartor to be written on Join</param>
        public static void WriteCSVLine(TextWriter writer, List<string> line, char seperator)
        {
            line.Join(() => writer.Write(seperator), str => writer.Write(Escape(str, seperator)));
            // Ends the record with the writer's NewLine.
            writer.WriteLine();
        }
    }
}
