/*
 * Shows a MessageBox owned by the application's active window, or by the main window if none is
 * active. The call is marshalled to the UI thread with Dispatcher.Invoke, so a caller on a worker
 * thread blocks until the user answers and then gets the result.
 */
using System.Linq;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs
{
    /// <summary>
    /// Meldungen, vom aktiven Fenster der Anwendung besessen; darf aus jedem Thread gerufen werden
    /// </summary>
    public static class MetroMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image, WindowStartupLocation startupLocation = WindowStartupLocation.CenterOwner)
        {
            var app = Application.Current;
            // Without a WPF Application the box has no owner and is shown on the calling thread.
            if (app == null)
                return MessageBox.Show(text, caption, button, image);
            return app.Dispatcher.Invoke(() =>
            {
                Window owner = app.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? app.MainWindow;
                // Any startupLocation other than CenterOwner drops the owner, as does the case
                // where no window exists.
                if (owner == null || startupLocation != WindowStartupLocation.CenterOwner)
                    return MessageBox.Show(text, caption, button, image);
                return MessageBox.Show(owner, text, caption, button, image);
            });
        }
    }
}
