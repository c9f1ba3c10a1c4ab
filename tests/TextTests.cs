/*
 * Checks the text helpers. These cover natural-order string comparison, number and hex parsing,
 * string extensions, Excel column names, and Join helpers that place separators only between
 * items. Each assertion states one edge case, such as stopping at the first invalid character or
 * clamping to a length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using de.BrileTia.Core;
using de.BrileTia.Core.Data;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.Parser;
using de.BrileTia.Core.Text;
using Xunit;

namespace LS.Tests
{
    public class TextTests
    {
        public class Limited : MappableObject
        {
            [Mappable(MaxStringLength = 3)]
            public string Short { get; set; }

            [Mappable]
            public string Long { get; set; }
        }

        [Fact]
        public void SortsInNaturalOrder()
        {
            var list = new List<string> { "10 b", "2 a", "x", "2 0", "a" };
            list.Sort(AdvancedStringComparer.Instance);
            // Leading numbers compare by value, so "2 a" sorts before "10 b".
            Assert.Equal(new[] { "a", "x", "2 0", "2 a", "10 b" }, list);

            // The proxy compares the string its delegate returns. Against an object that is
            // neither a string nor a proxy it returns 1, and it converts implicitly to that
            // string.
            var proxy = new AdvancedStringComparerProxy(() => "9");
            Assert.True(proxy.CompareTo("10") < 0);
            Assert.True(proxy.CompareTo((object)new AdvancedStringComparerProxy(() => "8")) > 0);
            Assert.Equal(1, proxy.CompareTo((object)5));
            string s = proxy;
            Assert.Equal("9", s);
        }

        [Fact]
        public void ParserHelpersParseNumbersAndHex()
        {
            // Reads a leading signed number and ignores the text after it; input that does not
            // start with a number fails.
            Assert.True(ParserHelpers.TryParseNumer("-42x", out long number));
            Assert.Equal(-42, number);
            Assert.False(ParserHelpers.TryParseNumer("x1", out number));
            // Hex parsing ignores case and stops at the first non-hex character, so "1aF!" gives
            // 0x1AF.
            Assert.True(ParserHelpers.TryParseHexString("1aF!", out ulong hex));
            Assert.Equal(0x1AFUL, hex);
            Assert.False(ParserHelpers.TryParseHexString("g", out hex));
            int index = 2;
            // Starting at index 2, ParseNumber reads "34" and leaves the index at 4, just past the
            // digits.
            Assert.Equal(34, ParserHelpers.ParseNumber("ab34cd", ref index));
            Assert.Equal(4, index);
            Assert.Equal(11, ParserHelpers.GetHexCharValue('B'));
            Assert.Null(ParserHelpers.GetHexCharValue('z'));
            Assert.True(ParserHelpers.IsAlphaNumeric('7'));
            Assert.False(ParserHelpers.IsAlpha('7'));
            Assert.True(ParserHelpers.IsIn('b', 'a', 'b'));
        }

        [Fact]
        public void StringExtensionRules()
        {
            // Add appends the character the given number of times. SafeSubstring does not throw
            // when the length runs past the end.
            Assert.Equal("ab--", "ab".Add('-', 2));
            Assert.Equal("abc", "abcdef".ClampStringLength(3));
            Assert.Equal("ab", "ab".SafeSubstring(5));
            var limited = new Limited();
            // Uses the named property's MaxStringLength. A property without one leaves the text
            // unchanged, and an unknown name throws a NullReferenceException.
            Assert.Equal("abc", "abcdef".ClampStringLengthToMappableMaxLength(limited, nameof(Limited.Short)));
            Assert.Equal("abcdef", "abcdef".ClampStringLengthToMappableMaxLength(limited, nameof(Limited.Long)));
            Assert.Throws<NullReferenceException>(() => "a".ClampStringLengthToMappableMaxLength(limited, "Missing"));
            Assert.True("Hello".Contains("ELL", StringComparison.OrdinalIgnoreCase));
            Assert.True("Hello".Contains(new[] { "x", "lo" }, StringComparison.Ordinal));
            Assert.Equal(2, "hello".CountChar('l'));
            Assert.Equal(2, "hello".CountChars()['l']);
            // Two lines that each end in a newline count as 2, so the trailing break adds no empty
            // line.
            Assert.Equal(2, ("a" + Environment.NewLine + "b" + Environment.NewLine).CountLines());
            Assert.True("file.EXE".EndsWith(StringComparison.OrdinalIgnoreCase, ".lnk", ".exe"));
            // Returns the index just after the given occurrence: the third comma sits at 5, so the
            // result is 6. With fewer occurrences it returns -1.
            Assert.Equal(6, "a,b,c,d".IndexXOf(",", 3));
            Assert.Equal(-1, "a,b".IndexXOf(",", 2));
            Assert.True("max.mustermann@example.de".IsMail());
            Assert.False("max@".IsMail());
            // An ftp address is rejected, while an https one is accepted.
            Assert.True("https://example.de/x".IsWebAdresse());
            Assert.False("ftp://example.de".IsWebAdresse());
            Assert.Equal(3, new[] { "a", "abc", "" }.MaxLength());
            // Each run of whitespace becomes one space; leading whitespace is dropped, while
            // trailing whitespace stays as a single space.
            Assert.Equal("abc d ", "  abc \t\n d  ".ReplaceWhiteSpaceCharsWithSpace());
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", "abc".GetMD5().ToHexString());
        }

        [Fact]
        public void ExcelColumnNames()
        {
            // Array indexes start at 0 and Excel indexes at 1. 702 is 26 × 26 + 26, the last
            // two-letter column "ZZ", so 703 becomes "AAA".
            Assert.Equal("A", Excel.ExcelColoumnFromArrayIndex(0));
            Assert.Equal("Z", Excel.ExcelColoumnFromArrayIndex(25));
            Assert.Equal("AA", Excel.ExcelColoumnFromArrayIndex(26));
            Assert.Equal("ZZ", Excel.ExcelColoumnFromExcelIndex(702));
            Assert.Equal("AAA", Excel.ExcelColoumnFromExcelIndex(703));
            // Names are read without regard to case, and a digit in the name throws.
            Assert.Equal(702u, Excel.ExcelColoumnToExcelIndex("zz"));
            Assert.Equal(26, Excel.ExcelColoumnToArrayIndex("AA"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Excel.ExcelColoumnFromExcelIndex(0));
            Assert.Throws<ArgumentException>(() => Excel.ExcelColoumnToExcelIndex("A1"));
        }

        [Fact]
        public void JoinsWithSeperators()
        {
            var parts = new List<string>();
            // The separator action runs only between items, so an empty sequence triggers neither
            // action.
            new[] { 1, 2, 3 }.Join(() => parts.Add("|"), i => parts.Add(i.ToString()));
            Assert.Equal(new[] { "1", "|", "2", "|", "3" }, parts);
            new int[0].Join(() => parts.Add("|"), i => parts.Add("never"));
            Assert.Equal(5, parts.Count);

            var sb = new StringBuilder();
            sb.Join(", ", new[] { 1, 2 });
            sb.Join("", new[] { "x" }, s => "<" + s + ">");
            // No separator is placed between two Join calls on the same builder, so "<x>" follows
            // "1, 2" directly.
            Assert.Equal("1, 2<x>", sb.ToString());
            var writer = new StringWriter();
            writer.Join(new[] { "a", "b" }, ";", s => s.ToUpper());
            writer.WriteIndents(2, "-");
            Assert.Equal("A;B--", writer.ToString());
        }
    }
}
