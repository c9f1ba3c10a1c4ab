using de.BrileTia.UI;
using MahApps.Metro.Controls.Dialogs;
using static System.Globalization.CultureInfo;

namespace de.BrileTia.Metro.Dialogs
{
    public enum CSVImportErrorType
    {
        Information,
        Warning,
        Error,
    }

}
