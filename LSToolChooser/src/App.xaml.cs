/*
 * Keeps a single running instance of a launcher that lists the programs, shortcuts and web links
 * found in a folder. Main either hands an open request to an instance that is already running or
 * starts the app. OnStartup works out the cache path, starts loading the list in the background
 * and opens the window. The background load shows the cached list first, then rescans the folder,
 * loads icons and rewrites the cache. TryShutdownApp is called both when the window closes and
 * when loading ends, so the process exits only after both have happened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Serialization;
using de.BrileTia.Core;
using de.BrileTia.Core.Threading;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs;

namespace ToolChooser
{
    public partial class App
    {
        /// <summary>
        /// Message sent through the mutex to ask the running instance to show its window.
        /// </summary>
        public const string AppMutexOpenMainWindowCommand = "OpenMainWindow";

        public App()
        {
            MainViewModel = new MainViewModel(Dispatcher);
        }

        public static AppMutex AppMutex { get; private set; }
        public static string CacheFileLocation { get; private set; }
        internal MainViewModel MainViewModel { get; }

        /// <summary>
        /// Runs on a worker thread, so each view model flag change is marshalled to the UI
        /// dispatcher.
        /// </summary>
        public void LoadAppList()
        {
            try
            {
                Dispatcher.Invoke(() => MainViewModel.IsLoading = true);
                // If a cache was read, the list is already visible, so only the refresh flag stays
                // set while the folder is rescanned.
                if (LoadCacheFile())
                {
                    Dispatcher.Invoke(() =>
                                      {
                                          MainViewModel.IsLoading = false;
                                          MainViewModel.RefreshingCacheIsLoading = true;
                                      });
                }
                else
                {
                    Dispatcher.Invoke(() => MainViewModel.RefreshingCacheIsLoading = false);
                }
                this.RefreshCache();
            }
            catch (Exception ex)
            {
                // Any failure from reading, scanning or writing ends up here and is shown to the
                // user instead of ending the worker thread.
                MetroMessageBox.Show(ex.ToDetailedString(), "Fehler", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                // Clearing both flags before TryShutdownApp lets a window closed mid-load still
                // end the process once loading is done.
                Dispatcher.Invoke(() =>
                                  {
                                      MainViewModel.IsLoading = false;
                                      MainViewModel.RefreshingCacheIsLoading = false;
                                      this.TryShutdownApp();
                                  });
            }
        }

        public void LoadAppListAsync()
        {
            Task.Run(() => this.LoadAppList());
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // The shortcut built by AddLinkCommand ends the folder with a backslash and a quote,
            // so the raw value can keep a trailing quote. For example, dir=C:\Tools\" gives
            // C:\Tools\, and the cache file becomes C:\Tools\apps.cache.
            string path = CommandLineArgument.GetRawParameterValue("dir", Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName)));
            if (path.EndsWith("\""))
            {
                path = path.Substring(0, path.Length - 1);
            }

            CacheFileLocation = Path.Combine(path, "apps.cache");

            // CacheFileLocation must be set first, because the load reads it on another thread.
            LoadAppListAsync();
            base.OnStartup(e);
            this.OpenMainWindow();
        }

        /// <summary>
        /// Mutex requests can arrive off the UI thread, so the window is opened through the
        /// dispatcher.
        /// </summary>
        private static void AppMutex_OpenRequest(object sender, string e)
        {
            if (e == AppMutexOpenMainWindowCommand)
            {
                Current.Dispatcher.Invoke(() => ((App)Current).OpenMainWindow());
            }
        }

        [STAThread]
        private static void Main(string[] args)
        {
            // A second launch only forwards the open command and returns, so just one instance
            // owns the list and the cache.
            AppMutex = AppMutex.Get("LSToolChooserMutex");
            if (AppMutex.Exists)
            {
                AppMutex.SendOpenCommand(AppMutexOpenMainWindowCommand);
                return;
            }

            AppMutex.OpenRequest += AppMutex_OpenRequest;

            var application = new App();
            application.InitializeComponent();
            application.Run();
        }

        /// <summary>
        /// Returns false when the discardappcache command is given, when no cache exists, or when
        /// reading fails for any reason. A false result makes LoadAppList treat the cache as
        /// missing and rely only on the rescan.
        /// </summary>
        private bool LoadCacheFile()
        {
            if (CommandLineArgument.CommandLineArgsContainCommand("discardappcache"))
                return false;
            try
            {
                if (!File.Exists(CacheFileLocation))
                    return false;

                using (var stream = File.OpenRead(CacheFileLocation))
                {
                    var ser = new XmlSerializer(typeof (List<AppInfo>));
                    var xmlapps = (List<AppInfo>) ser.Deserialize(stream);
                    // Entries are sorted by Name only here; entries added later by RefreshCache go
                    // to the end.
                    this.MainViewModel.Apps = new ObservableCollection<AppInfo>(xmlapps.OrderBy(i => i.Name));
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the file's associated icon as PNG bytes. Position is reset to 0 so the stream can
        /// be read from the start. Assigning IconStream also clears any IconSource already built
        /// from an older stream.
        /// </summary>
        private void LoadIcon(AppInfo inf)
        {
            Icon icon = Icon.ExtractAssociatedIcon(inf.Path);
            MemoryStream ms = new MemoryStream();
            using (var i = icon.ToBitmap())
            {
                i.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            }
            icon.Dispose();
            ms.Position = 0;
            inf.IconStream = ms;
        }

        private void OpenMainWindow()
        {
            // After the Closed handler sets MainWindow to null, this test fails and a fresh window
            // is built on the next open request.
            if (!(MainWindow is MainWindow))
            {
                MainWindow = new MainWindow(this.MainViewModel);
                MainWindow.Closed += (s, e) =>
                                     {
                                         MainWindow = null;
                                         this.TryShutdownApp();
                                     };
                MainWindow.Show();
            }
            MainWindow.Activate();
        }

        /// <summary>
        /// Scans the cache file's folder and all its subfolders, comparing paths without regard to
        /// case. For example, if the cache holds A.exe and B.lnk and the disk holds A.exe and
        /// C.url, C.url is added and B.lnk is removed. After that, icons are loaded for every
        /// remaining entry and the cache is rewritten.
        /// </summary>
        private void RefreshCache()
        {
            string dir = Path.GetDirectoryName(App.CacheFileLocation);
            var cachedFiles = new List<string>();
            foreach (var file in Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories))
            {
                string ufile = file.ToUpper();
                if (ufile.EndsWith(".EXE") ||
                    ufile.EndsWith(".LNK") ||
                    ufile.EndsWith(".URL"))
                {
                    // Skips the chooser's own executables so it does not list itself.
                    if (ufile.EndsWith("CHOOSERAPP.EXE") || ufile.EndsWith("LSTOOLCHOOSER.EXE"))
                        continue;

                    if (!this.MainViewModel.Apps.Contains(a => a.Path.ToUpper() == ufile))
                    {
                        this.Dispatcher.Invoke(() => this.MainViewModel.Apps.Add(new AppInfo(file)));
                    }
                    cachedFiles.Add(file);
                }
            }

            // Walking backwards means RemoveAt never shifts an index that has not been checked
            // yet. The copy into index keeps each lambda tied to its own position.
            for (int i = this.MainViewModel.Apps.Count - 1; i >= 0; i--)
            {
                int index = i;
                if (!cachedFiles.Contains(file => file.ToUpper() == this.MainViewModel.Apps[index].Path.ToUpper()))
                {
                    this.Dispatcher.Invoke(() => this.MainViewModel.Apps.RemoveAt(index));
                }
            }

            Parallel.ForEach(this.MainViewModel.Apps, this.LoadIcon);

            WriteCache();
        }

        /// <summary>
        /// Shuts down only when no window is open and neither loading flag is set.
        /// </summary>
        private void TryShutdownApp()
        {
            if (MainWindow == null && !MainViewModel.IsLoading && !MainViewModel.RefreshingCacheIsLoading)
            {
                base.Shutdown();
            }
        }

        /// <summary>
        /// FileMode.Create overwrites the old cache. The list copy is written, including each icon
        /// through the IconData property.
        /// </summary>
        private void WriteCache()
        {
            using (var file = File.Open(CacheFileLocation, FileMode.Create))
            {
                var ser = new XmlSerializer(typeof (List<AppInfo>));
                ser.Serialize(file, new List<AppInfo>(this.MainViewModel.Apps));
            }
        }
    }
}
