/*
 * Declares a Button whose look comes from a style keyed to its type. It only stores a direction
 * from the MahApps Position enum, a secondary brush and a switch for showing that brush, with no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Controls
{
    public class OpenFlyoutButton : Button
    {
        /// <summary>
        /// No default is given, so the direction starts as the enum's zero value.
        /// </summary>
        public static readonly DependencyProperty ButtonDirectionProperty = DependencyProperty.Register(nameof(ButtonDirection), typeof(Position), typeof(OpenFlyoutButton));

        public static readonly DependencyProperty SecondaryBackgroundProperty = DependencyProperty.Register(nameof(SecondaryBackground), typeof(Brush), typeof(OpenFlyoutButton));

        public static readonly DependencyProperty ShowSecondaryBackgroundProperty = DependencyProperty.Register(nameof(ShowSecondaryBackground), typeof(bool), typeof(OpenFlyoutButton), new PropertyMetadata(false));

        static OpenFlyoutButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(OpenFlyoutButton), new FrameworkPropertyMetadata(typeof(OpenFlyoutButton)));
        }

        public Position ButtonDirection
        {
            get => (Position)GetValue(ButtonDirectionProperty);
            set => SetValue(ButtonDirectionProperty, value);
        }

        public Brush SecondaryBackground
        {
            // Reads as null when no brush has been set.
            get => GetValue(SecondaryBackgroundProperty) as Brush;
            set => SetValue(SecondaryBackgroundProperty, value);
        }

        public bool ShowSecondaryBackground
        {
            get => (bool)GetValue(ShowSecondaryBackgroundProperty);
            set => SetValue(ShowSecondaryBackgroundProperty, value);
        }
    }
}
