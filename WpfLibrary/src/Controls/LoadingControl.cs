/*
 * Wraps content and decides whether it should show as loading. Value asks for the loading state,
 * and IsNotLoadingAtDesignTime can suppress it inside a designer. Both feed one callback that
 * recomputes the read-only ActualValue. BlurChild and ProgressRingPadding are plain stored
 * settings with no logic here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using de.BrileTia.UI;

namespace de.BrileTia.Metro.Controls
{
    /// <summary>
    /// Adds a progress ring to an element
    /// </summary>
    public class LoadingControl : ContentControl
    {
        /// <summary>
        /// Filled in the static constructor: static field initializers run in textual order, and
        /// the key it reads is declared further down, so an inline initializer would read a null
        /// key.
        /// </summary>
        public static readonly DependencyProperty ActualValueProperty;
        public static readonly DependencyProperty BlurChildProperty = DependencyProperty.Register(nameof(BlurChild), typeof(bool), typeof(LoadingControl), new PropertyMetadata(true));
        public static readonly DependencyProperty IsNotLoadingAtDesignTimeProperty = DependencyProperty.Register(nameof(IsNotLoadingAtDesignTime), typeof(bool), typeof(LoadingControl), new PropertyMetadata(true, ActualValueValidationChangedCallback));
        public static readonly DependencyProperty ProgressRingPaddingProperty = DependencyProperty.Register(nameof(ProgressRingPadding), typeof(Thickness), typeof(LoadingControl), new PropertyMetadata(new Thickness(5)));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(bool), typeof(LoadingControl), new PropertyMetadata(false, ActualValueValidationChangedCallback));
        /// <summary>
        /// Protected key, so derived controls can still write ActualValue while outside code can
        /// only read it.
        /// </summary>
        protected static readonly DependencyPropertyKey ActualValuePropertyKey = DependencyProperty.RegisterReadOnly(nameof(ActualValue), typeof(bool), typeof(LoadingControl), new PropertyMetadata(false));
        static LoadingControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LoadingControl), new FrameworkPropertyMetadata(typeof(LoadingControl)));
            ActualValueProperty = ActualValuePropertyKey.DependencyProperty;

        }

        public bool ActualValue
        {
            get => (bool)GetValue(ActualValueProperty);
            protected set => SetValue(ActualValuePropertyKey, value);
        }

        public bool BlurChild
        {
            get => (bool)GetValue(BlurChildProperty);
            set => SetValue(BlurChildProperty, value);
        }

        /// <summary>
        /// Normally the loading control is activated at design time, this overwrites that
        /// </summary>
        public bool IsNotLoadingAtDesignTime
        {
            get => (bool)GetValue(IsNotLoadingAtDesignTimeProperty);
            set => SetValue(IsNotLoadingAtDesignTimeProperty, value);
        }

        public Thickness ProgressRingPadding
        {
            get => (Thickness)GetValue(ProgressRingPaddingProperty);
            set => SetValue(ProgressRingPaddingProperty, value);
        }

        public bool Value
        {
            get => (bool)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Reduces to Value &amp;&amp; (!IsNotLoadingAtDesignTime || not in design mode). With
        /// Value true and the flag true, the result is false in a designer and true at run time;
        /// with Value false it is always false. It runs only when one of the two inputs changes;
        /// with the defaults (Value false, flag true) it does not run, and ActualValue keeps its
        /// default false.
        /// </summary>
        private static void ActualValueValidationChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LoadingControl control = (LoadingControl)d;
            control.ActualValue = (control.Value && !control.IsNotLoadingAtDesignTime) || (control.Value && (control.IsNotLoadingAtDesignTime && !control.IsInDesignMode()));

        }
    }
}
