using System.Windows.Controls;

namespace de.BrileTia.UI.Controls
{
    /// <summary>
    /// Shows an input element
    /// </summary>
    public class InputLabel : ContentControl
    {
    }
}
