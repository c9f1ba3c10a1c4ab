/*
 * Reads the semicolon-separated file named by the only argument, using its first line as header,
 * maps each later line by column name onto a Tool, writes the tools back to standard output as
 * CSV, and records the row count in an INI file beside the executable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using de.BrileTia.Core.IO;
using de.BrileTia.Core.Mapper;

namespace LSExample
{
    public class Tool : MappableObject
    {
        [Mappable, PrimaryKey]
        public int Id { get; set; }

        [Mappable]
        public string Name { get; set; }

        [Mappable]
        public string Version { get; set; }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono LSExample.exe file.csv");
                return 1;
            }

            var tools = new List<Tool>();
            using (var reader = new StreamReader(args[0]))
            {
                List<string> header = CSVUtility.ReadNextCSVLine(reader, ';');
                foreach (var line in new CSVLineEnumerable(reader, ';'))
                {
                    var values = new Dictionary<string, object>();
                    // Pairs names and values by position up to the shorter of the two, so a
                    // 3-column header with a 2-value line yields 2 entries; a repeated header name
                    // makes Add throw.
                    for (int i = 0; i < header.Count && i < line.Count; i++)
                        values.Add(header[i], line[i]);
                    tools.Add(MappableObject.Map<Tool>(values));
                }
            }

            CSVWriter.Write(Console.Out, tools, ';', true);

            var ini = new AutoSaveINIReaderWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LSExample.ini"), true);
            ini.AddSetValue("Import", "Rows", tools.Count);
            Console.WriteLine("Rows: " + ini["Import"]["Rows"]);
            return 0;
        }
    }
}
