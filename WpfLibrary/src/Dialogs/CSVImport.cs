using System;
using System.Collections.Generic;
using System.Windows.Threading;
using de.BrileTia.UI;
using static System.Globalization.CultureInfo;

namespace de.BrileTia.Metro.Dialogs
{
    /// <summary>
    /// Ordered by severity; the import window sorts descending on this value so errors come first.
    /// </summary>
    public enum CSVImportErrorType
    {
        Information,
        Warning,
        Error,
    }

    /// <summary>
    /// Ein Fehler, eine Warnung oder eine Information zur Zuordnung eines Imports
    /// </summary>
    public class CSVImportError
    {
        public CSVImportError(CSVImportErrorType type, string message)
        {
            Type = type;
            Message = message;
        }

        public string Message { get; }

        public CSVImportErrorType Type { get; }
    }

    /// <summary>
    /// Einstellungen eines Zielfeldes
    /// </summary>
    public class CSVImportMetadata
    {
        public bool AlwaysOverrideField { get; set; }
    }

    /// <summary>
    /// Eine Zuordnung einer Spalte zu einem Zielfeld in einer .lsiemap-Datei
    /// </summary>
    public class CSVImportMapFileItem
    {
        public int ID { get; set; }

        public CSVImportMetadata Metadata { get; set; }

        public string Target { get; set; }
    }

    /// <summary>
    /// Beschreibt einen CSV-Import: die Zielfelder und den Import einer Zeile
    /// </summary>
    public abstract class CSVImportDialog
    {
        public char DefaultSeparator { get; set; } = ';';

        public string OpenFileDialogFilter { get; set; } = "CSV|*.csv|*.*|*.*";

        /// <summary>
        /// When set, ImportRow is called from several threads at once and rows arrive in no fixed
        /// order.
        /// </summary>
        public bool ParallelImport { get; set; }

        public bool ShowAlwaysOverrideFieldColoumn { get; set; }

        /// <summary>
        /// Die Einstellungen je Zielfeld des laufenden Imports
        /// </summary>
        protected Dictionary<string, CSVImportMetadata> Metadata { get; private set; }

        /// <summary>
        /// Die Zielfelder
        /// </summary>
        public abstract CSVTargetField[] GetFieldList();

        /// <summary>
        /// Called even when the import throws, with succeeded false; a cancelled import still
        /// passes true, so check progressDialog.IsCanceled.
        /// </summary>
        public virtual void PostImport(string fileName, Dispatcher dispatcher, ProgressDialog progressDialog, bool succeeded)
        {
        }

        /// <summary>
        /// Called on the worker thread before the first row; metadata is keyed by target field key.
        /// Overrides must call the base so Metadata is set.
        /// </summary>
        public virtual void PrepareImport(string fileName, Dispatcher dispatcher, Dictionary<string, CSVImportMetadata> metadata)
        {
            Metadata = metadata;
        }

        /// <summary>
        /// Öffnet das Import-Fenster
        /// </summary>
        public bool? ShowDialog()
        {
            return new CSVImportWindow(this).ShowDialog();
        }

        /// <summary>
        /// Prüft die Zuordnung von Quellfeld zu Zielfeld (null: nicht zugeordnet)
        /// </summary>
        public virtual void Validate(List<CSVImportError> errors, List<KeyValuePair<string, CSVTargetField>> mappings)
        {
            // Maps each target key to the first source field using it; every further source on the
            // same target adds one error, e.g. A, B and C on one target give two.
            var sources = new Dictionary<string, string>();
            foreach (var mapping in mappings)
            {
                if (mapping.Value == null)
                    continue;
                if (sources.TryGetValue(mapping.Value.Key, out string other))
                    errors.Add(new CSVImportError(CSVImportErrorType.Error, $"Die Quellfelder \"{other}\" und \"{mapping.Key}\" sind beide dem Zielfeld \"{mapping.Value.Name}\" zugeordnet."));
                else
                    sources.Add(mapping.Value.Key, mapping.Key);
            }
        }

        internal void InternalImportRow(Dictionary<string, object> row)
        {
            ImportRow(row);
        }

        internal void InternalPrepareCell(Dictionary<string, object> row, CSVTargetField target, ref object value)
        {
            // Empty cells and values that are not strings become null without conversion.
            if (string.IsNullOrEmpty(value as string))
            {
                value = null;
                return;
            }
            // Nullable targets convert to their underlying type, e.g. int? to int. Parsing uses
            // the current culture, so "1,5" is 1.5 under German settings; text that does not parse
            // throws and aborts the import.
            Type type = Nullable.GetUnderlyingType(target.TargetType) ?? target.TargetType;
            value = Convert.ChangeType(value, type, CurrentCulture);
        }

        /// <summary>
        /// Importiert eine Zeile: Zielfeld und Wert
        /// </summary>
        protected abstract void ImportRow(Dictionary<string, object> row);
    }
}
