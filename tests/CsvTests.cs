/*
 * Checks the CSV reader, splitter, escaper and writer against one quoting rule. A field that holds
 * the separator, a quote or a line break is wrapped in quotes, and any inner quotes are doubled.
 * The reader pulls from a TextReader and continues a quoted field across physical lines. Output
 * from the writer is read back in to show that both directions agree. CSVWriter is tested with
 * mappable rows to show the header taken from the mapped property names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using de.BrileTia.Core;
using de.BrileTia.Core.IO;
using de.BrileTia.Core.Mapper;
using Xunit;

namespace LS.Tests
{
    public class CsvTests
    {
        public class Row : MappableObject
        {
            [Mappable, PrimaryKey]
            public int Id { get; set; }

            [Mappable]
            public string Name { get; set; }
        }

        [Fact]
        public void ReadsQuotedFieldsOverSeveralLines()
        {
            // The first field of the second record spans a line break, which the reader rebuilds
            // with Environment.NewLine. A quote inside an unquoted field stays literal (x"y).
            var reader = new StringReader("a;\"b;c\";\"say \"\"hi\"\"\"\n\"two\nlines\";x\"y\n");
            var lines = new List<List<string>>(new CSVLineEnumerable(reader, ';'));
            Assert.Equal(new[] { "a", "b;c", "say \"hi\"" }, lines[0]);
            Assert.Equal(new[] { "two" + Environment.NewLine + "lines", "x\"y" }, lines[1]);
            Assert.Equal(2, lines.Count);
            // An exhausted reader returns null rather than an empty list.
            Assert.Null(CSVUtility.ReadNextCSVLine(reader, ';'));
            // A quote left open at the end of the input yields the rest of the text, including the
            // line break, instead of failing.
            Assert.Equal(new[] { "a", "open" + Environment.NewLine }, CSVUtility.ReadNextCSVLine(new StringReader("a;\"open\n"), ';'));
        }

        [Fact]
        public void SplitsEscapesAndWritesLines()
        {
            // A trailing separator yields an empty final field.
            Assert.Equal(new[] { "a", "b,c", "q\"q", "" }, CSVUtility.SplitCSV("a,\"b,c\",\"q\"\"q\",", ','));
            Assert.Equal("plain", CSVUtility.Escape("plain", ';'));
            Assert.Equal("\"a;b\"", "a;b".EscapeCSV(';'));
            Assert.Equal("\"say \"\"hi\"\"\"", CSVUtility.Escape("say \"hi\"", ';'));
            Assert.Equal("\"line\nbreak\"", CSVUtility.Escape("line\nbreak", ';'));
            // The third argument forces quoting even for plain text, while null input gives null
            // back.
            Assert.Equal("\"x\"", CSVUtility.Escape("x", ';', true));
            Assert.Null(CSVUtility.Escape(null, ';'));

            var line = new List<string> { "a", "b;c", "d" };
            Assert.Equal("a;\"b;c\";d", CSVUtility.ToCSVLine(line, ';'));
            var writer = new StringWriter();
            CSVUtility.WriteCSVLine(writer, line, ';');
            Assert.Equal("a;\"b;c\";d" + Environment.NewLine, writer.ToString());
            Assert.Equal(line, CSVUtility.ReadNextCSVLine(new StringReader(writer.ToString()), ';'));
        }

        [Fact]
        public void CSVWriterWritesMappableObjectsUnderTheirHeader()
        {
            var writer = new StringWriter();
            // With the flag set, the first line is the header of property names. A null Name is
            // written as an empty field. Every line ends with a newline, which leaves an empty
            // last element after splitting.
            CSVWriter.Write(writer, new[] { new Row { Id = 1, Name = "a;b" }, new Row { Id = 2, Name = null } }, ';', true);
            var lines = writer.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal(new[] { "Id;Name", "1;\"a;b\"", "2;", "" }, lines);
        }
    }
}
