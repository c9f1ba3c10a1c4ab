/*
 * Shows a CSV import dialog that expects a string Name and a double Version field, collects every
 * row the dialog passes to ImportRow, and then shows the number of collected rows in a message
 * box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using de.BrileTia.Metro.Dialogs;

namespace CSVImportExample
{
    /// <summary>
    /// Imports tools with a name and a version and collects the rows.
    /// </summary>
    public class ToolImport : CSVImportDialog
    {
        public List<Dictionary<string, object>> Rows { get; } = new List<Dictionary<string, object>>();

        public override CSVTargetField[] GetFieldList()
        {
            return new[] { new CSVTargetField("Name", typeof(string)), new CSVTargetField("Version", typeof(double)) };
        }

        protected override void ImportRow(Dictionary<string, object> row)
        {
            // Adds under a lock on the list itself, so ImportRow calls arriving from different
            // threads cannot interleave their Add calls.
            lock (Rows)
                Rows.Add(row);
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new Application();
            var import = new ToolImport();
            import.ShowDialog();
            MetroMessageBox.Show(import.Rows.Count + " Zeilen importiert", "CSV-Import", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
