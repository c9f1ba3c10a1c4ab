/*
 * Window bound to the shared view model that repositions itself when activated or resized and
 * closes when it loses focus, unless AllowExit is false. App then ends the process once loading
 * has also finished.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core.Windows;
using de.BrileTia.UI;

namespace ToolChooser
{
    internal partial class MainWindow
    {
        private readonly MainViewModel vModel;

        public MainWindow(MainViewModel vm)
        {
            this.InitializeComponent();
            this.vModel = vm;
            this.DataContext = vm;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            this.CenterWindowOnCursor();
            this.MoveEverytingOnScreen();
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // False while AddLinkCommand has dialogs open, so their focus change does not close
            // the window.
            if (this.vModel.AllowExit)
            {
                this.Close();
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.MoveEverytingOnScreen();
        }
    }
}
