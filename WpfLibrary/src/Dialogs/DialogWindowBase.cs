/*
 * Base window for dialogs that supplies German UI texts as resources. The nested dictionary is
 * merged into the window's resources, so resource lookups from the window and its children find
 * these keys. The same dictionary also answers FindString calls from code.
 */
using System.Windows;
using de.BrileTia.UI;

namespace de.BrileTia.Metro.Dialogs
{
    /// <summary>
    /// Basisfenster der Dialoge; stellt die Texte der Dialoge als Ressourcen bereit
    /// </summary>
    public class DialogWindowBase : Window
    {
        private class DialogStrings : ResourceDictionary, IFindString
        {
            public DialogStrings()
            {
                Add("fileHasHeader", "Datei hat eine Kopfzeile");
                Add("assignment", "Zuordnung");
                Add("sourceField", "Quellfeld");
                Add("value", "Wert");
                Add("targetField", "Zielfeld");
                Add("error", "Fehler");
                Add("warning", "Warnung");
                Add("saveAssignment", "Zuordnung speichern");
                Add("loadAssignment", "Zuordnung laden");
                Add("import", "Importieren");
                Add("alwaysOverride", "Immer überschreiben");
            }

            /// <summary>
            /// The cast gives null both for a missing key and for a value that is not a string.
            /// </summary>
            public string FindString(string key) => this[key] as string;
        }

        public DialogWindowBase(CSVImportDialog dialog)
        {
            // ResourceLoader has only a getter, so it can be assigned only in the constructor. It
            // is assigned before merging so that the property and the merged dictionary are the
            // same instance.
            ResourceLoader = new DialogStrings();
            Resources.MergedDictionaries.Add(ResourceLoader);
        }

        /// <summary>
        /// Die Texte des Dialogs
        /// </summary>
        protected ResourceDictionary ResourceLoader { get; }
    }
}
