/*
 * Shows a loading overlay over an adorned element: the constructor builds an outer Border that
 * holds a Grid with an empty Border and a centred ProgressRing, and hands it to the base presenter
 * as Content. The ring's size follows the inner Border's height. The outer Border takes its
 * Background and Padding from this adorner's own dependency properties through bindings, so
 * changing those later restyles the overlay.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using de.BrileTia.UI;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Adorner
{
    public class LoadingAdorner : AdornerContentPresenter
    {
        public LoadingAdorner(UIElement element) : base(element)
        {
            Grid grid = new Grid();

            // Empty placeholder that stretches to fill the grid; its ActualHeight is the measure
            // the ring's size is taken from.
            var bdGrundeinstellungen = new Border();
            grid.Children.Add(bdGrundeinstellungen);

            var progress = new ProgressRing() 
            {
                MinHeight = 0,
                MinWidth = 0,
                MaxHeight = 60,
                MaxWidth = 60,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };

            // Width and Height both follow the placeholder's ActualHeight, which keeps the ring
            // square. MaxHeight and MaxWidth take precedence, so with 200 pixels of height the
            // ring stays 60 by 60, and with 30 pixels it is 30 by 30.
            Binding b = new Binding("ActualHeight")
            {
                Source = bdGrundeinstellungen
            };
            progress.SetBinding(WidthProperty, b);
            progress.SetBinding(HeightProperty, b);

            grid.Children.Add(progress);

            Border bdOuter = new Border()
            {
                Child = grid
            };
            bdOuter.SetBinding(Border.BackgroundProperty, new Binding("Background") { Source = this });
            bdOuter.SetBinding(Border.PaddingProperty, new Binding("Padding") { Source = this });
            Content = bdOuter;
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Defaults to black at alpha 80 of 255, a dimmed, see-through veil over the element.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(
            nameof(Background), typeof(Brush), typeof(LoadingAdorner), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(80, 0, 0, 0))));

        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(
            nameof(Padding), typeof(Thickness), typeof(LoadingAdorner), new PropertyMetadata(new Thickness(5)));
    }
}
