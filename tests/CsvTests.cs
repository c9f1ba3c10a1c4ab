using System.Collections.Generic;
using System.IO;
using de.BrileTia.Core.IO;
using Xunit;

namespace LS.Tests
{
    public class CsvTests
    {
        [Fact]
        public void ReadsQuotedFieldsOverSeveralLines()
        {
            var reader = new StringReader("a;\"b;c\";\"say \"\"hi\"\"\"\n\"two\nlines\";x\n");
            var lines = new List<List<string>>(new CSVLineEnumerable(reader, ';'));
            Assert.Equal(new[] { "a", "b;c", "say \"hi\"" }, lines[0]);
            Assert.Equal(new[] { "two" + System.Environment.NewLine + "lines", "x" }, lines[1]);
            Assert.Equal(2, lines.Count);
        }
    }
}
