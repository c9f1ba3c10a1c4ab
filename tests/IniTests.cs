/*
 * Tests the INI reader and writer against a temporary file that each test instance creates and
 * Dispose deletes. Group and key lookups ignore case, while the stored names keep their spelling.
 * Values are read as typed results through GetValue, with a default for missing keys. The plain
 * class changes only memory until Write is called. The auto-save class rewrites the file on each
 * AddSetValue and keeps comments, blank lines and order.
 */
using System;
using System.IO;
using de.BrileTia.Core.IO;
using Xunit;

namespace LS.Tests
{
    public class IniTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own file.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        public void Dispose() => File.Delete(file);

        [Fact]
        public void ReadsSetsAndWritesGroups()
        {
            // The line "Name=Tool=1" is split at the first '=' only, and spaces around '=' are
            // trimmed, as "Count = 3" shows.
            File.WriteAllLines(file, new[] { "; comment", "[Main]", "Count = 3", "Name=Tool=1", "", "[Other]", "flag=true" });
            var ini = new INIReaderWriter(file, true);
            INIGroup main = ini["main"];
            Assert.Equal("Main", main.Name);
            Assert.Equal(2, main.Count);
            Assert.Equal(3, main.GetValue<int>("count"));
            Assert.Equal("Tool=1", main["NAME"]);
            Assert.True(ini["Other"].GetValue<bool>("Flag"));
            Assert.Equal(42, main.GetValue("missing", 42));
            Assert.Null(main["missing"]);
            Assert.Null(ini["none"]);
            main.RemoveKey("name");
            Assert.False(main.ContainsKey("Name"));

            ini.AddSetValue("New", "key", 5);
            ini.AddSetValue("main", "count", 4);
            // The file still has its seven original lines, because AddSetValue and RemoveKey
            // change only memory until Write is called.
            Assert.Equal(7, File.ReadAllLines(file).Length);
            ini.Write();

            var again = new INIReaderWriter(file, true);
            Assert.Equal(4, again["MAIN"].GetValue<int>("Count"));
            Assert.Equal(5, again["new"].GetValue<long>("KEY"));
            Assert.True(again["other"].GetValue<bool>("flag"));
            Assert.False(again["main"].ContainsKey("name"));
            // Passing false yields no groups for the same file.
            Assert.Null(new INIReaderWriter(file, false)["main"]);
        }

        [Fact]
        public void AutoSaveWritesEachSetIntoTheFile()
        {
            File.Delete(file);
            var ini = new AutoSaveINIReaderWriter(file);
            ini.AddSetValue("Import", "Rows", 3);
            // The auto-save class writes new group and key names in upper case.
            Assert.Equal(new[] { "[IMPORT]", "ROWS=3" }, File.ReadAllLines(file));

            File.WriteAllLines(file, new[] { "; keep", "[IMPORT]", "rows=1", "Other=x", "", "[Last]", "a=b" });
            ini = new AutoSaveINIReaderWriter(file, true);
            Assert.Equal("1", ini["import"]["rows"]);
            ini.AddSetValue("import", "rows", 9);
            ini.AddSetValue("import", "added", 1);
            ini.AddSetValue("last", "c", "d");
            ini.AddSetValue("Fresh", "k", "v");
            // An existing key keeps its position but its name is written in upper case. New keys
            // go at the end of their group, before the blank line, and a new group is appended at
            // the end of the file.
            Assert.Equal(new[] { "; keep", "[IMPORT]", "ROWS=9", "Other=x", "ADDED=1", "", "[Last]", "a=b", "C=d", "[FRESH]", "K=v" }, File.ReadAllLines(file));
            // After a set, the indexer returns the stored int 9, not the string read from the
            // file.
            Assert.Equal(9, ini["IMPORT"]["ROWS"]);
        }
    }
}
