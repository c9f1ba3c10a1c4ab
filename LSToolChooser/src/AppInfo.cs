/*
 * Describes one launchable file and is used both as a list item and as an XML cache record. Name
 * and Path are stored as attributes and the icon as base64 IconData, while the stream, image and
 * running flag exist only at run time. IconStream is the one source of the icon: setting it resets
 * the image, which is then rebuilt on the next read. OpenCommand starts the file on a worker task
 * and sets IsExecuting while it starts.
 */
using System;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using de.BrileTia.Core;
using de.BrileTia.Core.Threading;
using de.BrileTia.Core.UI;

namespace ToolChooser
{
    [Serializable]
    public class AppInfo : NotifyBase
    {
        private ImageSource _IconSource;
        private MemoryStream _IconStream;
        private bool _IsExecuting;
        private RelayICommand _OpenCommand;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor when it reads the cache.
        /// </summary>
        public AppInfo()
        {
        }

        public AppInfo(string file)
        {
            this.Path = file;
            // The display name is the file name without its extension. For example,
            // C:\Tools\Git.lnk is shown as Git.
            this.Name = System.IO.Path.GetFileNameWithoutExtension(file);
        }

        public string IconData
        {
            get
            {
                if (this.IconStream == null)
                    return null;
                // GetBuffer can be longer than the data written, so only Length bytes are encoded.
                return Convert.ToBase64String(this.IconStream.GetBuffer(), 0, (int) this.IconStream.Length);
            }
            set
            {
                if (value == null)
                {
                    this.IconStream = null;
                    return;
                }
                this.IconStream = new MemoryStream(Convert.FromBase64String(value));
            }
        }

        [XmlIgnore]
        public ImageSource IconSource
        {
            get
            {
                // Built only once per stream. OnLoad reads the whole stream during EndInit, so the
                // image no longer depends on the stream after that.
                if (this._IconSource == null && this.IconStream != null)
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = this.IconStream;
                    image.EndInit();
                    this._IconSource = image;
                }
                return this._IconSource;
            }
            set
            {
                this._IconSource = value;
                RaisePropertyChanged("IconSource");
            }
        }

        [XmlIgnore]
        public MemoryStream IconStream
        {
            get { return this._IconStream; }
            set
            {
                this._IconStream = value;
                RaisePropertyChanged("IconStream");
                // Clearing the cached image makes the next IconSource read decode the new stream
                // and notifies bindings.
                this.IconSource = null;
            }
        }

        [XmlIgnore]
        public bool IsExecuting
        {
            get { return this._IsExecuting; }
            set
            {
                this._IsExecuting = value;
                RaisePropertyChanged("IsExecuting");
            }
        }

        [XmlAttribute]
        public string Name { get; set; }

        public ICommand OpenCommand
        {
            get
            {
                if (this._OpenCommand == null)
                {
                    this._OpenCommand = new RelayICommand(p =>
                                                          {
                                                              // Taken before Task.Run, while still on the thread
                                                              // that ran the command. Inside the task,
                                                              // CurrentDispatcher would belong to the worker
                                                              // thread.
                                                              var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                                                              System.Threading.Tasks.Task.Run(() =>
                                                                                              {
                                                                                                  dispatcher.Invoke(() => this.IsExecuting = true);
                                                                                                  try
                                                                                                  {
                                                                                                      // Waits until the started program is ready for
                                                                                                      // input, so IsExecuting covers its start-up. Any
                                                                                                      // exception, including one from a null process when
                                                                                                      // the shell opens a .lnk or .url file, is ignored,
                                                                                                      // so the flag is always reset.
                                                                                                      System.Diagnostics.Process.Start(this.Path).WaitForInputIdle();
                                                                                                  }
                                                                                                  catch (Exception)
                                                                                                  {
                                                                                                  }
                                                                                                  dispatcher.Invoke(() => this.IsExecuting = false);
                                                                                              });
                                                          });
                }

                return this._OpenCommand;
            }
        }

        [XmlAttribute]
        public string Path { get; set; }
    }
}
