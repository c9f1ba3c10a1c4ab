/*
 * Saves a filter's settings as an opaque object and restores them from one.
 */
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs
{
    public interface IAuswahlInfoFilterSettings
    {
        object GetSettings();

        void RestoreSettings(object obj);
    }
}
