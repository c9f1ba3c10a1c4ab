/*
 * Progress window built in code: a progress bar with a cancel button below it. Max, Value and
 * IsIndeterminate store their value in a field, so the getters never touch the UI, and then push
 * it to the bar through a synchronous Dispatcher.Invoke. Cancelling only sets IsCanceled, which
 * the working code has to poll.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.Metro.Dialogs
{
    /// <summary>
    /// Zeigt den Fortschritt einer Arbeit; Max, Value und IsIndeterminate dürfen aus jedem Thread gesetzt werden
    /// </summary>
    public class ProgressDialog : Window
    {
        private readonly ProgressBar bar = new ProgressBar { Height = 20, Margin = new Thickness(10) };
        private readonly Button cancelButton = new Button { Content = "Abbrechen", Margin = new Thickness(10, 0, 10, 10), Padding = new Thickness(10, 2, 10, 2), HorizontalAlignment = HorizontalAlignment.Right };
        private bool isIndeterminate;
        private long max;
        private long value;

        public ProgressDialog()
        {
            Width = 350;
            // The width is fixed and the height follows the content, so collapsing the cancel
            // button makes the window shorter.
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            CanCancel = false;
            cancelButton.Click += (s, e) =>
            {
                // Disabling the button makes cancelling a one-time action; IsCanceled is never set
                // back to false.
                IsCanceled = true;
                cancelButton.IsEnabled = false;
            };
            Content = new StackPanel { Children = { bar, cancelButton } };
        }

        public bool CanCancel
        {
            get => cancelButton.Visibility == Visibility.Visible;
            set => cancelButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        public bool IsCanceled { get; private set; }

        public bool IsIndeterminate
        {
            get => isIndeterminate;
            set
            {
                isIndeterminate = value;
                // Invoke blocks the setting thread until the UI thread has applied the value, so
                // frequent updates slow the work down. ProgressHelper.GetIdealUpdateDistance
                // spaces them out: for Max 50000 it gives 500, which means about one update per
                // percent.
                Dispatcher.Invoke(() => bar.IsIndeterminate = value);
            }
        }

        public long Max
        {
            get => max;
            set
            {
                max = value;
                // Maximum is a double, so long values above 2^53 lose precision.
                Dispatcher.Invoke(() => bar.Maximum = value);
            }
        }

        public bool SaveWindowStates { get; set; }

        public long Value
        {
            get => value;
            set
            {
                // The parameter named value hides the field, so the field has to be written
                // through this.
                this.value = value;
                Dispatcher.Invoke(() => bar.Value = value);
            }
        }
    }
}
