/*
 * Holds the state shared by App and MainWindow: the list of entries, the two loading flags, the UI
 * dispatcher and AllowExit. App fills the list and sets the flags while loading. TryShutdownApp
 * reads the flags to decide whether the process may exit. MainWindow reads AllowExit when it loses
 * focus. AddLinkCommand creates a .lnk shortcut that starts the chooser on a folder the user
 * picks. It clears AllowExit while its dialogs are open, so the focus they take does not close the
 * window.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Core.Windows;
using de.BrileTia.Metro.Dialogs;

namespace ToolChooser
{
    internal class MainViewModel : NotifyBase
    {
        private RelayICommand _AddLinkCommand;
        private ObservableCollection<AppInfo> _Apps;
        private bool _IsLoading;
        private bool _RefreshingCacheIsLoading;

        /// <summary>
        /// AllowExit starts true, so the window closes on deactivation unless a command clears it.
        /// </summary>
        public MainViewModel(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
            this.AllowExit = true;
        }

        public ICommand AddLinkCommand
        {
            get
            {
                if (this._AddLinkCommand == null)
                {
                    this._AddLinkCommand = new RelayICommand(p =>
                                                             {
                                                                 // Restored in the finally block, which also runs
                                                                 // when either dialog is cancelled.
                                                                 this.AllowExit = false;
                                                                 try
                                                                 {
                                                                     var dlg = new FolderBrowserDialog
                                                                               {
                                                                                   Description = "Chooser Ordner"
                                                                               };
                                                                     var result = dlg.ShowDialog();
                                                                     if (result != DialogResult.OK)
                                                                     {
                                                                         return;
                                                                     }
                                                                     // Only the last part of the folder path is used for
                                                                     // the default shortcut name. For example,
                                                                     // C:\Tools\Net gives "ToolChooser - Net".
                                                                     var outPutDirectory = new DirectoryInfo(dlg.SelectedPath).Name;
                                                                     var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                                                                                          {
                                                                                              Filter = "'Link|*.lnk",
                                                                                              FileName = "ToolChooser - " + outPutDirectory
                                                                                          };
                                                                     var saveResult = saveFileDialog.ShowDialog();
                                                                     if (saveResult != true)
                                                                     {
                                                                         return;
                                                                     }

                                                                     try
                                                                     {
                                                                         // The shortcut points to LSToolChooser.exe in the
                                                                         // same folder as the running executable.
                                                                         var appPath = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "LSToolChooser.exe");
                                                                         // The argument comes out as "dir=C:\Tools\Net\" with
                                                                         // the quotes included. OnStartup strips the trailing
                                                                         // quote again.
                                                                         ShellLink.Create(saveFileDialog.FileName, appPath, "\"dir=" + dlg.SelectedPath + "\\\"");
                                                                     }
                                                                     catch (Exception ex)
                                                                     {
                                                                         // Only failures while creating the shortcut are
                                                                         // shown here. Failures in the dialogs pass on to the
                                                                         // caller.
                                                                         MetroMessageBox.Show(ex.ToDetailedString(), "Error!", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                                                     }
                                                                 }
                                                                 finally
                                                                 {
                                                                     this.AllowExit = true;
                                                                 }
                                                             });
                }
                return this._AddLinkCommand;
            }
        }

        public bool AllowExit { get; internal set; }

        public ObservableCollection<AppInfo> Apps
        {
            // Created empty on first use, so RefreshCache can add to the list even when no cache
            // was loaded.
            get
            {
                if (this._Apps == null)
                {
                    this._Apps = new ObservableCollection<AppInfo>();
                }
                return this._Apps;
            }

            set
            {
                this._Apps = value;
                // Replacing the whole collection needs this notification so that bound lists
                // switch to the new instance.
                RaisePropertyChanged("Apps");
            }
        }

        /// <summary>
        /// The application's UI dispatcher, passed in by App.
        /// </summary>
        public Dispatcher Dispatcher { get; }

        /// <summary>
        /// Set while the cache file is read. TryShutdownApp will not exit while it is true.
        /// </summary>
        public bool IsLoading
        {
            get { return this._IsLoading; }

            set
            {
                this._IsLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Set while the folder is rescanned after the cached list is shown. It also keeps the
        /// process alive.
        /// </summary>
        public bool RefreshingCacheIsLoading
        {
            get { return this._RefreshingCacheIsLoading; }

            set
            {
                this._RefreshingCacheIsLoading = value;
                RaisePropertyChanged("RefreshingCacheIsLoading");
            }
        }
    }
}
