namespace de.BrileTia.UI
{
    /// <summary>
    /// Findet einen Text zu einem Schlüssel
    /// </summary>
    public interface IFindString
    {
        /// <summary>
        /// Returns the text for the key; CSVImportWindow uses it for the header of the
        /// alwaysOverride column.
        /// </summary>
        string FindString(string key);
    }
}
