/*
 * Drives a WPF dialog that maps the columns of a delimited text file onto target fields supplied
 * by a CSVImportDialog, then imports the rows. The window creates CSVImportWindowViewModel, which
 * reads the file's first lines in the background to build one MapElement per column and counts the
 * lines. It also validates the current mapping through the dialog and saves or loads mappings as
 * XML map files. Changing the file name or separator discards the column list so it reloads.
 * Changing any column's target discards the cached errors so they are computed again on the next
 * read. Running the import passes each row through Dialog.PrepareImport, InternalPrepareCell,
 * InternalImportRow and PostImport on a worker task while a modal progress dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using de.BrileTia.Core;
using de.BrileTia.Core.IO;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.UITutorial;
using Microsoft.Win32;

namespace de.BrileTia.Metro.Dialogs {
    /// <summary>
    /// Interaction logic for CSVImportWindow.xaml
    /// </summary>
    partial class CSVImportWindow : DialogWindowBase {
        /// <summary>
        /// Created after InitializeComponent and also used as the DataContext, so every binding in
        /// the XAML resolves against it.
        /// </summary>
        CSVImportWindowViewModel vModel;

        public CSVImportWindow(CSVImportDialog dialog) : base(dialog) {
            InitializeComponent();
            // The optional column is added in code because it depends on a per-dialog flag. Each
            // cell is a CheckBox bound two-way to Metadata.AlwaysOverrideField of its row's
            // MapElement.
            if(dialog.ShowAlwaysOverrideFieldColoumn) {
                var alwaysOverrideCol = new GridViewColumn();
                alwaysOverrideCol.Header = ((IFindString)ResourceLoader).FindString("alwaysOverride");
                var alwaysOverrideFEfac = new FrameworkElementFactory(typeof(CheckBox));
                alwaysOverrideFEfac.SetBinding(CheckBox.IsCheckedProperty, new Binding("Metadata.AlwaysOverrideField"));
                alwaysOverrideCol.CellTemplate = new DataTemplate() { VisualTree = alwaysOverrideFEfac };
                gridView.Columns.Add(alwaysOverrideCol);
            }
            vModel = new CSVImportWindowViewModel(dialog, this);
            DataContext = vModel;
        }

        /// <summary>
        /// Fills the error list with one sample entry of each type so the tutorial step has
        /// something to point at.
        /// </summary>
        private void TutStep5Error_Enter(object sender, TutorialEventStep e) {
            vModel.Errors = new List<CSVImportError> {
                new CSVImportError(CSVImportErrorType.Information, "Info"),
                new CSVImportError(CSVImportErrorType.Warning, "Warning"),
                new CSVImportError(CSVImportErrorType.Error, "Error"),
            };
        }

        private void TutStep5Error_Exit(object sender, TutorialEventStep e) {
            // Setting null does not leave the list empty: the Errors getter recomputes through
            // Validate on the next read whenever HeaderFields is not null.
            vModel.Errors = null;
        }
    }

    class CSVImportWindowViewModel : NotifyBase {
        /// <summary>
        /// One row of the mapping grid, one per source column. All rows of a file share the same
        /// AllElements array, which includes the row itself.
        /// </summary>
        public class MapElement : NotifyBase {
            CSVImportMetadata _Metadata;

            string _SourceField;

            string _TargetField;

            string _Value;

            /// <summary>
            /// The array passed in is the one the caller is still filling. It is complete by the
            /// time any TargetField setter iterates it.
            /// </summary>
            public MapElement(MapElement[] allElements, string excelColName) {
                AllElements = allElements;
                ColoumnName = excelColName;
            }

            /// <summary>
            /// Raised after every TargetField assignment, even when the value is unchanged. The
            /// view model uses it to throw away cached validation results.
            /// </summary>
            public event EventHandler TargetChanged;

            public MapElement[] AllElements { get; }

            public string ColoumnName { get; }

            /// <summary>
            /// Created on first read, so bindings such as Metadata.AlwaysOverrideField never see
            /// null, even for rows without a loaded map.
            /// </summary>
            public CSVImportMetadata Metadata {
                get { return _Metadata ?? (_Metadata = new CSVImportMetadata()); }
                set {
                    _Metadata = value;
                    RaisePropertyChanged("Metadata");
                }
            }

            public string SourceField {
                get { return _SourceField; }
                set {
                    _SourceField = value;
                    RaisePropertyChanged("SourceField");
                }
            }

            /// <summary>
            /// The property change is raised on every sibling, not only on this row, so any row
            /// whose display depends on the others' choices refreshes too.
            /// </summary>
            public string TargetField {
                get { return _TargetField; }
                set {
                    _TargetField = value;
                    for(int i = 0; i < AllElements.Length; i++) {
                        AllElements[i].RaisePropertyChanged("TargetField");
                    }
                    TargetChanged?.Invoke(this, EventArgs.Empty);
                }
            }

            public string Value {
                get { return _Value; }
                set {
                    _Value = value;
                    RaisePropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Placeholder target with null key, name and type, meaning "not mapped". It sorts nowhere;
        /// TargetFields puts it at index 0 by hand.
        /// </summary>
        private class EmptyTargetField : CSVTargetField {
            public EmptyTargetField() : base(null, null, null) {
            }
        }

        /// <summary>
        /// File dialog filter for mapping files written by SaveMapCommand and read by
        /// LoadMapCommand.
        /// </summary>
        private const string MapFileFilter = "Map|*.lsiemap";

        RelayICommand _ChangeFileNameCommand;

        List<CSVImportError> _Errors;

        RelayICommand _ExecuteCommand;

        string _FileName;

        MapElement[] _HeaderFields;

        /// <summary>
        /// True while the background task in the HeaderFields getter is reading the file.
        /// </summary>
        bool _HeaderFieldsLoading;

        bool _IsImporting;

        /// <summary>
        /// Total number of lines in the file, header included. It is null after a read failure and
        /// is used to space out progress updates.
        /// </summary>
        int? _LineCount;

        RelayICommand _LoadMapCommand;

        RelayICommand _SaveMapCommand;

        /// <summary>
        /// Null until first read, when it takes Dialog.DefaultSeparator.
        /// </summary>
        char? _SeparatorChar;

        CSVTargetField[] _TargetFields;

        public CSVImportWindowViewModel(CSVImportDialog dialog, CSVImportWindow window) {
            Dialog = dialog;
            Window = window;
        }

        public ICommand ChangeFileNameCommand {
            get {
                return _ChangeFileNameCommand ?? (_ChangeFileNameCommand = new RelayICommand(
                    p => {
                        OpenFileDialog dlg = new OpenFileDialog() { Filter = Dialog.OpenFileDialogFilter };
                        if(dlg.ShowDialog() == true) {
                            FileName = dlg.FileName;
                        }
                    })
                );
            }
        }

        public CSVImportDialog Dialog { get; }

        public List<CSVImportError> Errors {
            get {
                // Validation runs lazily: null means "stale", and the setter raises change
                // notifications so bindings read again and trigger this path.
                if(_Errors == null && HeaderFields != null) {
                    _Errors = Validate();
                }
                return _Errors;
            }
            set {
                _Errors = value;
                RaisePropertyChanged("Errors");
                RaisePropertyChanged("HasErrors");
            }
        }

        /// <summary>
        /// The command is enabled only while at least one column has a non-empty target. When no
        /// file is loaded, the count falls back to 0.
        /// </summary>
        public ICommand ExecuteCommand {
            get {
                return _ExecuteCommand ?? (_ExecuteCommand = new RelayICommand(
                    p => (HeaderFields?.Count(i => !string.IsNullOrEmpty(i.TargetField)) ?? 0) > 0,
                    async p => {
                        var errors = new List<CSVImportError>();
                        var warnings = new List<CSVImportError>();
                        // Information entries are dropped. Warning entries only ask for
                        // confirmation. Every other type blocks the import.
                        foreach(var error in Validate()) {
                            if(error.Type == CSVImportErrorType.Warning) {
                                warnings.Add(error);
                            } else if(error.Type != CSVImportErrorType.Information) {
                                errors.Add(error);
                            }

                        }
                        if(errors.Count > 0) {
                            string message = string.Join(Environment.NewLine, errors.Select(i => i.Message));
                            MetroMessageBox.Show(
                                    message,
                                    Window.TryFindResource("error")?.ToString(),
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Error,
                                    WindowStartupLocation.CenterOwner
                                );
                            return;
                        }
                        // Any answer other than OK, including closing the box, cancels the import
                        // before anything is prepared.
                        if(warnings.Count > 0) {
                            string warningString = string.Join(Environment.NewLine, warnings.Select(i => i.Message));
                            if(MetroMessageBox.Show(
                                warningString,
                                Window.TryFindResource("warning")?.ToString(),
                                MessageBoxButton.OKCancel,
                                MessageBoxImage.Warning,
                                WindowStartupLocation.CenterOwner
                            ) != MessageBoxResult.OK) {
                                return;
                            }
                        }

                        ProgressDialog pd = new ProgressDialog() {
                            Title = Window.TryFindResource("import").ToString(),
                            CanCancel = true,
                            IsIndeterminate = true,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner,
                            SaveWindowStates = false
                        };
                        // Captured here on the UI thread so the worker task can marshal message
                        // boxes and the progress dialog's Close back to it.
                        var dispatcher = Dispatcher.CurrentDispatcher;
                        IsImporting = true;
                        var task = Task.Run(() => {
                            try {
                                bool importSucceded = false;
                                try {
                                    // Keyed by target field. Two columns mapped to the same target
                                    // make Add throw, which ends in the outer catch and its error
                                    // box.
                                    Dictionary<string, CSVImportMetadata> metadata = new Dictionary<string, CSVImportMetadata>();
                                    for(int i = 0; i < HeaderFields.Length; i++) {
                                        if(!string.IsNullOrEmpty(HeaderFields[i].TargetField)) {
                                            metadata.Add(HeaderFields[i].TargetField, HeaderFields[i].Metadata);
                                        }
                                    }
                                    Dialog.PrepareImport(FileName, dispatcher, metadata);
                                    using(var reader = OepnCurrentFile()) {
                                        // Progress is measured in bytes: Max is the file length
                                        // and Value is the stream position, so it advances even
                                        // without a line count.
                                        pd.Max = reader.BaseStream.Length;
                                        // With a known line count, the progress value is written
                                        // only every N lines, as chosen by ProgressHelper. Without
                                        // one, it is written after every line.
                                        long updateProgressEveryXElements = LineCount.HasValue ? ProgressHelper.GetIdealUpdateDistance(LineCount.Value) : 1;

                                        // Lookup from key to target field, built once so the
                                        // per-cell lookup is a dictionary hit. The "not mapped"
                                        // placeholder is left out because its key is null.
                                        var targetFieldsLUT = new Dictionary<string, CSVTargetField>();
                                        for(var i = 0; i < TargetFields.Length; i++) {
                                            if(TargetFields[i] is EmptyTargetField) continue;
                                            targetFieldsLUT.Add(TargetFields[i].Key, TargetFields[i]);
                                        }
                                        int lineIndex = 0;
                                        if(FileHasHeader) {
                                            // Reads and discards the header line, so the first
                                            // imported row is the first data line.
                                            CSVUtility.ReadNextCSVLine(reader, SeparatorChar);
                                        }

                                        dispatcher.Invoke(() => {
                                            pd.IsIndeterminate = false;
                                        });
                                        // Handles one parsed line. Cells are taken by column
                                        // position, and columns beyond the end of a short line are
                                        // simply absent from the row. Each mapped value then goes
                                        // through InternalPrepareCell, which may replace it and
                                        // can see the whole unprepared row. The prepared copy goes
                                        // to InternalImportRow.
                                        Action<List<string>> inner = line => {
                                            Dictionary<string, object> row = new Dictionary<string, object>();
                                            for(int i = 0; i < HeaderFields.Length; i++) {
                                                if(!string.IsNullOrEmpty(HeaderFields[i].TargetField) && line.Count > i) {
                                                    row.Add(HeaderFields[i].TargetField, line[i]);
                                                }
                                            }
                                            Dictionary<string, object> row2 = new Dictionary<string, object>();
                                            foreach(var cell in row) {
                                                object value = cell.Value;
                                                CSVTargetField target = targetFieldsLUT[cell.Key];
                                                Dialog.InternalPrepareCell(row, target, ref value);
                                                row2.Add(cell.Key, value);
                                            }
                                            Dialog.InternalImportRow(row2);
                                            if(System.Threading.Interlocked.Increment(ref lineIndex) % updateProgressEveryXElements == 0) {
                                                pd.Value = reader.BaseStream.Position;
                                            }
                                        };
                                        if(Dialog.ParallelImport) {
                                            Parallel.ForEach(new CSVLineEnumerable(reader, SeparatorChar),
                                                (line, state) => {
                                                    inner(line);
                                                    // Break stops new iterations from starting, but
                                                    // iterations already running in parallel still
                                                    // finish their lines.
                                                    if(pd.IsCanceled) state.Break();
                                                });
                                        } else {
                                            foreach(var line in new CSVLineEnumerable(reader, SeparatorChar)) {
                                                inner(line);
                                                if(pd.IsCanceled) {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // Also reached after a cancel, because both loops exit
                                    // normally. A canceled import is therefore reported to
                                    // PostImport as succeeded.
                                    pd.IsIndeterminate = true;
                                    importSucceded = true;
                                } finally {
                                    // Runs even when the import threw, with importSucceded false.
                                    // An exception here, or from the import, is shown by the catch
                                    // below.
                                    Dialog.PostImport(FileName, dispatcher, pd, importSucceded);
                                }
                            } catch(Exception ex) {
                                dispatcher.Invoke(() => {
                                    MetroMessageBox.Show(ex.ToDetailedString(), Window.TryFindResource("error")?.ToString(), MessageBoxButton.OK, MessageBoxImage.Error, WindowStartupLocation.CenterOwner);
                                });
                            } finally {
                                // Closing the progress dialog on the UI thread ends the modal
                                // ShowDialog below, which is what lets IsImporting be reset.
                                dispatcher.Invoke(() => {
                                    pd.Close();
                                });
                            }
                        });
                        // Blocks the UI thread modally while the worker task runs. Cancel sets
                        // pd.IsCanceled, and the loops poll it after each line.
                        pd.ShowDialog();
                        IsImporting = false;
                    })
                );
            }
        }

        public bool FileHasHeader {
            get { return _FileHasHeader; }
            set {
                _FileHasHeader = value;
                RaisePropertyChanged("FileHasHeader");
            }
        }

        /// <summary>
        /// Defaults to true. When it is false, the first line is still shown as column labels but
        /// gets no sample value, and it is imported as data.
        /// </summary>
        private bool _FileHasHeader = true;
        public string FileName {
            get { 
                return _FileName; 
            }
            set {
                _FileName = value;
                RaisePropertyChanged("FileName");
                // Forces HeaderFields to reload from the new file on its next read.
                HeaderFields = null;
            }
        }

        public bool HasErrors {
            get {
                return Errors != null && Errors.Count > 0;
            }
        }

        public MapElement[] HeaderFields {
            get {
                // Returns an empty array at once and fills it asynchronously. Storing the empty
                // array first keeps repeated reads during loading from starting more tasks.
                // HeaderFields stays null until a file name is set.
                if(_HeaderFields == null && !string.IsNullOrWhiteSpace(FileName)) {
                    _HeaderFields = new MapElement[0];
                    Task.Run(() => {
                        HeaderFieldsLoading = true;
                        try {
                            using(var reader = OepnCurrentFile()) {
                                int lineCount = 0;
                                List<string> headerStrings = CSVUtility.ReadNextCSVLine(reader, SeparatorChar);
                                // The second line serves as a preview of sample values, and only
                                // when the first line is a header.
                                List<string> valueStrings = FileHasHeader ? CSVUtility.ReadNextCSVLine(reader, SeparatorChar) : null;
                                if(headerStrings != null) {
                                    headerStrings.Trim(false, true);
                                    if(valueStrings != null) {
                                        valueStrings.Trim(false, true);
                                    }
                                    MapElement[] headerFields = new MapElement[headerStrings.Count];
                                    for(int i = 0; i < headerFields.Length; i++) {
                                        // Each column gets a spreadsheet-style name from its
                                        // 1-based position, so column 0 is "A" and column 27 is
                                        // "AB".
                                        headerFields[i] = new MapElement(headerFields, SpaltenIndexZuName(i + 1)) { SourceField = headerStrings[i] };
                                        headerFields[i].TargetChanged += MapElement_TargetChanged;
                                        if(valueStrings != null && i < valueStrings.Count) {
                                            headerFields[i].Value = (valueStrings[i] ?? string.Empty).ReplaceWhiteSpaceCharsWithSpace();
                                        }
                                    }
                                    // Goes through the setter, so the grid refreshes and the
                                    // errors are recomputed for the new columns.
                                    HeaderFields = headerFields;
                                    // Counts the first line. The value line is counted next and
                                    // the rest in the loop, so LineCount covers every line of the
                                    // file. An empty file leaves the empty array and a count of 0.
                                    lineCount++;
                                }
                                if(valueStrings != null) {
                                    lineCount++;
                                }
                                while(CSVUtility.ReadNextCSVLine(reader, SeparatorChar) != null) {
                                    lineCount++;
                                }
                                LineCount = lineCount;
                            }
                        } catch(Exception ex) {
                            LineCount = null;
                            HeaderFields = new MapElement[0];
                            // The message box has to be raised on the UI thread because this code
                            // runs on a pool thread.
                            Window.Dispatcher.Invoke(() => MetroMessageBox.Show(ex.ToString(), Window.TryFindResource("error")?.ToString(), MessageBoxButton.OK, MessageBoxImage.Information, WindowStartupLocation.CenterOwner));
                        }
                        HeaderFieldsLoading = false;
                    });
                }
                return _HeaderFields;
            }
            set {
                _HeaderFields = value;
                RaisePropertyChanged("HeaderFields");
                // Any change of columns makes the old validation results stale.
                Errors = null;
            }
        }

        public bool HeaderFieldsLoading {
            get { return _HeaderFieldsLoading; }
            private set {
                _HeaderFieldsLoading = value;
                RaisePropertyChanged("HeaderFieldsLoading");
            }
        }

        public bool IsImporting {
            get { return _IsImporting; }
            set {
                _IsImporting = value;
                RaisePropertyChanged("IsImporting");
            }
        }

        public int? LineCount {
            get { return _LineCount; }
            set {
                _LineCount = value;
                RaisePropertyChanged("LineCount");
            }
        }

        public ICommand LoadMapCommand {
            get {
                return _LoadMapCommand ?? (_LoadMapCommand = new RelayICommand(p => {
                    OpenFileDialog dlg = new OpenFileDialog { Filter = MapFileFilter };
                    // Only the user's OK continues. Cancel or closing the dialog returns without
                    // changes.
                    if(dlg.ShowDialog() != true) return;
                    try {
                        using(FileStream fileStream = System.IO.File.OpenRead(dlg.FileName))
                        using(XmlReader xmlReader = XmlReader.Create(fileStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) {
                            XmlSerializer ser = new XmlSerializer(typeof(List<CSVImportMapFileItem>));
                            var data = (List<CSVImportMapFileItem>)ser.Deserialize(xmlReader);
                            // Entries are matched to columns by their position ID. IDs beyond the
                            // current column count are ignored, and columns without an entry keep
                            // their settings. When no file is loaded, HeaderFields is null, the
                            // loop throws, and the catch shows the error.
                            for(int i = 0; i < HeaderFields.Length; i++) {
                                var item = data.FindItem(e => e.ID == i);
                                if(item != null) {
                                    // Metadata is applied even when the stored target does not
                                    // exist for this dialog. The target is set only when a field
                                    // with that key exists, so unknown keys leave the current
                                    // choice unchanged.
                                    HeaderFields[i].Metadata = item.Metadata;
                                    var target = TargetFields.FindItem(e => e.Key == item.Target);
                                    if(target != null) {
                                        HeaderFields[i].TargetField = item.Target;
                                    }
                                }
                            }
                        }
                    } catch(Exception ex) {
                        MetroMessageBox.Show(ex.ToString(), Window.TryFindResource("error")?.ToString(), MessageBoxButton.OK, MessageBoxImage.Error, WindowStartupLocation.CenterOwner);
                    }
                }));
            }
        }

        public ICommand SaveMapCommand {
            get {
                return _SaveMapCommand ?? (_SaveMapCommand = new RelayICommand(
                    p => {
                        SaveFileDialog dlg = new SaveFileDialog { Filter = MapFileFilter };
                        if(dlg.ShowDialog() != true) return;
                        try {
                            using(
                                FileStream fileStream = System.IO.File.Open(dlg.FileName, FileMode.Create)
                            ) {
                                List<CSVImportMapFileItem> data = new List<CSVImportMapFileItem>();
                                for(int i = 0; i < HeaderFields.Length; i++) {
                                    // Unmapped columns are written too, with a null Target, so
                                    // loading the map can clear a column back to "not mapped".
                                    data.Add(new CSVImportMapFileItem {
                                        ID = i,
                                        Target = HeaderFields[i].TargetField,
                                        Metadata = HeaderFields[i].Metadata
                                    });
                                }
                                XmlSerializer ser = new XmlSerializer(data.GetType());
                                ser.Serialize(fileStream, data);
                            }
                        } catch(Exception ex) {
                            MetroMessageBox.Show(ex.ToString(), Window.TryFindResource("error")?.ToString(), MessageBoxButton.OK, MessageBoxImage.Error, WindowStartupLocation.CenterOwner);
                        }
                    })
                );
            }
        }

        public char SeparatorChar {
            get {
                if(!_SeparatorChar.HasValue) {
                    // Taken lazily so the dialog's default applies until the user types another
                    // character.
                    _SeparatorChar = Dialog.DefaultSeparator;
                }
                return _SeparatorChar.Value;
            }
            set {
                _SeparatorChar = value;
                RaisePropertyChanged("SeparatorChar");
                RaisePropertyChanged("SeparatorCharString");
                // A new separator changes how lines split, so the columns are read again.
                HeaderFields = null;
            }
        }

        public string SeparatorCharString {
            get {
                return SeparatorChar.ToString();
            }
            set {
                // Only the first character counts: typing ";," uses ';'. An empty or null entry
                // falls back to the dialog default.
                if(value != null && value.Length > 0) {
                    SeparatorChar = value[0];
                } else {
                    SeparatorChar = Dialog.DefaultSeparator;
                }
            }
        }

        public CSVTargetField[] TargetFields {
            get {
                if(_TargetFields == null) {
                    CSVTargetField[] fieldList = Dialog.GetFieldList();
                    // Sorted by CSVTargetField.CompareTo, before the placeholder is added, so the
                    // "not mapped" entry always stays first in the list.
                    Array.Sort(fieldList);
                    _TargetFields = new CSVTargetField[fieldList.Length + 1];
                    _TargetFields[0] = new EmptyTargetField();
                    Array.Copy(fieldList, 0, _TargetFields, 1, fieldList.Length);
                }
                return _TargetFields;
            }
        }

        public CSVImportWindow Window { get; }

        /// <summary>
        /// Converts a 1-based column index to letters in bijective base 26. 1 gives "A" and 26
        /// gives "Z". For 27, (27-1)%26 = 0 gives "A", and (27-0)/26 = 1 gives a second "A", so the
        /// result is "AA". For 53, the steps give "A" and then "B", so the result is "BA". An index
        /// of 0 or less gives an empty string.
        /// </summary>
        public string SpaltenIndexZuName(int index) {
            StringBuilder result = new StringBuilder(10);
            while(index > 0) {
                int next = (index - 1) % 26;
                // 65 is the character code of 'A', so next runs 0 to 25 over 'A' to 'Z'.
                result.Insert(0, (char)(65 + next));
                index = (index - next) / 26;
            }
            return result.ToString();
        }

        private void MapElement_TargetChanged(object sender, EventArgs e) {
            Errors = null;
        }

        /// <summary>
        /// The caller owns the returned reader and disposes it. FileShare.Read lets other readers
        /// open the file at the same time.
        /// </summary>
        private StreamReader OepnCurrentFile() {
            if(string.IsNullOrWhiteSpace(FileName)) throw new InvalidOperationException("filename not set");
            return new StreamReader(File.Open(FileName, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding.Default);
        }

        List<CSVImportError> Validate() {
            var result = new List<CSVImportError>();
            // With no columns there is nothing to check, so the result is an empty list and
            // HasErrors is false.
            if(HeaderFields == null || HeaderFields.Length == 0) return result;

            List<KeyValuePair<string, CSVTargetField>> fieldMappings = new List<KeyValuePair<string, CSVTargetField>>();
            for(int i = 0; i < HeaderFields.Length; i++) {
                // Unmapped columns have a null TargetField, which matches the placeholder's null
                // key. They are then passed on as a null target.
                var target = TargetFields.FindItem(e => e.Key == HeaderFields[i].TargetField);
                if(target is EmptyTargetField) target = null;
                fieldMappings.Add(new KeyValuePair<string, CSVTargetField>(HeaderFields[i].SourceField, target));
            }
            try {
                Dialog.Validate(result, fieldMappings);
            } catch(Exception ex) {
                // A failure inside the dialog's own validation becomes a single warning, so the
                // user can still confirm and import.
                return new CSVImportError(CSVImportErrorType.Warning, ex.ToString()).ToOneElementList();
            }
            // Sorted by descending enum value of the error type, which groups entries of the same
            // type together.
            return new List<CSVImportError>(result.OrderByDescending(e => e.Type));
        }
    }

    /// <summary>
    /// Describes one importable field. Key identifies it in mappings, map files and row
    /// dictionaries, while Name is the display text.
    /// </summary>
    public class CSVTargetField : IComparable {
        /// <summary>
        /// Uses the key as the display name too.
        /// </summary>
        public CSVTargetField(string key, Type targetType) : this(key, key, targetType) { }

        public CSVTargetField(string name, string key, Type targetType) {
            Name = name;
            Key = key;
            TargetType = targetType;
        }

        public string Key { get; }

        public string Name { get; }

        public Type TargetType { get; }

        /// <summary>
        /// Orders by Key using string.CompareTo, which is culture-sensitive. A field with a null
        /// Key, or a non-field argument, always reports itself as smaller.
        /// </summary>
        public int CompareTo(object obj) {
            if(obj is CSVTargetField other && Key != null) {
                return Key.CompareTo(other.Key);
            } else {
                return -1;
            }
        }
    }
}
