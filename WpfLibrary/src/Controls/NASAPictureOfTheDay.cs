/*
 * Fetches the NASA astronomy picture of the day once per control and exposes it as the read-only
 * ImageResult. OnInitialized starts Load on a worker thread, which downloads the JSON description
 * and the image bytes. Load then switches to the UI thread to build the bitmap and publish the
 * result. ImageResult stays null until loading ends, then holds either the image with title and
 * author or only the exception that stopped it.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;

namespace de.BrileTia.Metro.Controls
{
    public class NASAPictureOfTheDay : Control
    {
        /// <summary>
        /// Assigned in the static constructor because its key is declared later and static
        /// initializers run in textual order.
        /// </summary>
        public static readonly DependencyProperty ImageResultProperty;

        public static readonly DependencyProperty ShowErrorsProperty = DependencyProperty.Register(nameof(ShowErrors), typeof(bool), typeof(NASAPictureOfTheDay), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowProgressRingProperty = DependencyProperty.Register(nameof(ShowProgressRing), typeof(bool), typeof(NASAPictureOfTheDay), new PropertyMetadata(true));

        private static readonly DependencyPropertyKey ImageResultPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ImageResult), typeof(Result), typeof(NASAPictureOfTheDay), new PropertyMetadata(null));

        static NASAPictureOfTheDay()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(NASAPictureOfTheDay), new FrameworkPropertyMetadata(typeof(NASAPictureOfTheDay)));
            ImageResultProperty = ImageResultPropertyKey.DependencyProperty;

            // Process-wide setting for connections made through ServicePointManager; it is applied
            // once, when this type is first used, and replaces whatever protocols were set before.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public Result ImageResult
        {
            get => (Result)GetValue(ImageResultProperty);
            private set => SetValue(ImageResultPropertyKey, value);
        }

        public bool ShowErrors
        {
            get => (bool)GetValue(ShowErrorsProperty);
            set => SetValue(ShowErrorsProperty, value);
        }

        public bool ShowProgressRing
        {
            get => (bool)GetValue(ShowProgressRingProperty);
            set => SetValue(ShowProgressRingProperty, value);
        }

        /// <summary>
        /// Built only inside this assembly, since its constructor and setters are internal.
        /// </summary>
        public class Result
        {
            internal Result()
            {
            }

            public string Author { get; internal set; }
            public Exception Exception { get; internal set; }
            public ImageSource Image { get; internal set; }
            public string Title { get; internal set; }
        }

        /// <summary>
        /// The download starts without being awaited, so the control appears before the picture
        /// does.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Task.Run(() => Load());
        }

        private void Load()
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    string json = wc.DownloadString("https://api.nasa.gov/planetary/apod?api_key=YOUR_NASA_API_KEY");
                    JObject jsonOb = JObject.Parse(json);
                    Result res = new Result() { Author = (string)jsonOb["copyright"], Title = (string)jsonOb["title"] };
                    // A missing url field makes this line throw; the catch block receives it and
                    // reports it through Exception.
                    byte[] imgData = wc.DownloadData(jsonOb["url"].Value<string>());
                    MemoryStream ms = new MemoryStream(imgData);
                    // The bitmap is created and the property is set on the UI thread, where the
                    // control uses them; the worker blocks until the UI thread has run this.
                    Dispatcher.Invoke(() =>
                    {
                        BitmapImage img = new BitmapImage();
                        img.BeginInit();
                        img.StreamSource = ms;
                        img.EndInit();
                        res.Image = img;
                        ImageResult = res;
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure from the network, parsing or image decoding replaces the result with
                // one holding only the exception.
                Dispatcher.Invoke(() =>
                {
                    ImageResult = new Result() { Exception = ex };
                });
            }
        }
    }
}
