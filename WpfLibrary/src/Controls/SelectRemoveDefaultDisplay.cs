/*
 * Shows content alongside three optional commands, for clear, default and select, which share one
 * CommandParemeter. Each command property has a change callback that keeps a matching read-only
 * Has flag in step with whether a command is set. Bindings in the control's style can therefore
 * test for a command with a plain boolean. The flags can be written only through their private
 * keys or the protected setters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace de.BrileTia.Metro.Controls
{
    public class SelectRemoveDefaultDisplay : ContentControl
    {
        public static readonly DependencyProperty ClearCommandProperty = DependencyProperty.Register(nameof(ClearCommand), typeof(ICommand), typeof(SelectRemoveDefaultDisplay), new PropertyMetadata(null, ClearCommandPropertyChanged));

        public static readonly DependencyProperty CommandParemeterProperty = DependencyProperty.Register(nameof(CommandParemeter), typeof(object), typeof(SelectRemoveDefaultDisplay));

        public static readonly DependencyProperty DefaultCommandProperty = DependencyProperty.Register(nameof(DefaultCommand), typeof(ICommand), typeof(SelectRemoveDefaultDisplay), new PropertyMetadata(null, DefaultCommandPropertyChanged));

        /// <summary>
        /// These three are filled in the static constructor, after their keys below have been
        /// created; static fields initialize in textual order, so an inline initializer here would
        /// read null keys.
        /// </summary>
        public static readonly DependencyProperty HasClearCommandProperty;

        public static readonly DependencyProperty HasDefaultCommandProperty;

        public static readonly DependencyProperty HasSelectCommandProperty;

        public static readonly DependencyProperty SelectCommandProperty = DependencyProperty.Register(nameof(SelectCommand), typeof(ICommand), typeof(SelectRemoveDefaultDisplay), new PropertyMetadata(null, SelectCommandPropertyChanged));

        /// <summary>
        /// Private keys: code outside this class and its subclasses can read the flags but not set
        /// them, so they change only when the matching command does.
        /// </summary>
        private static readonly DependencyPropertyKey HasClearCommandPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasClearCommand), typeof(bool), typeof(SelectRemoveDefaultDisplay), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        private static readonly DependencyPropertyKey HasDefaultCommandPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasDefaultCommand), typeof(bool), typeof(SelectRemoveDefaultDisplay), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        private static readonly DependencyPropertyKey HasSelectCommandPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasSelectCommand), typeof(bool), typeof(SelectRemoveDefaultDisplay), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        static SelectRemoveDefaultDisplay()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectRemoveDefaultDisplay), new FrameworkPropertyMetadata(typeof(SelectRemoveDefaultDisplay)));
            HasClearCommandProperty = HasClearCommandPropertyKey.DependencyProperty;
            HasDefaultCommandProperty = HasDefaultCommandPropertyKey.DependencyProperty;
            HasSelectCommandProperty = HasSelectCommandPropertyKey.DependencyProperty;
        }

        public ICommand ClearCommand
        {
            get => GetValue(ClearCommandProperty) as ICommand;
            set => SetValue(ClearCommandProperty, value);
        }

        public object CommandParemeter
        {
            get => GetValue(CommandParemeterProperty);
            set => SetValue(CommandParemeterProperty, value);
        }

        public ICommand DefaultCommand
        {
            get => GetValue(DefaultCommandProperty) as ICommand;
            set => SetValue(DefaultCommandProperty, value);
        }

        public bool HasClearCommand
        {
            get => (bool)GetValue(HasClearCommandProperty);
            protected set => SetValue(HasClearCommandPropertyKey, value);
        }

        public bool HasDefaultCommand
        {
            get => (bool)GetValue(HasDefaultCommandProperty);
            protected set => SetValue(HasDefaultCommandPropertyKey, value);
        }

        public bool HasSelectCommand
        {
            get => (bool)GetValue(HasSelectCommandProperty);
            protected set => SetValue(HasSelectCommandPropertyKey, value);
        }

        public ICommand SelectCommand
        {
            get => GetValue(SelectCommandProperty) as ICommand;
            set => SetValue(SelectCommandProperty, value);
        }

        /// <summary>
        /// Fires only when the value actually changes, so the flag starts false to match the null
        /// default. Setting a command makes HasClearCommand true, and setting it back to null makes
        /// it false again.
        /// </summary>
        private static void ClearCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(HasClearCommandPropertyKey, e.NewValue != null);
        }

        /// <summary>
        /// Same rule for DefaultCommand and HasDefaultCommand.
        /// </summary>
        private static void DefaultCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(HasDefaultCommandPropertyKey, e.NewValue != null);
        }

        /// <summary>
        /// Same rule for SelectCommand and HasSelectCommand.
        /// </summary>
        private static void SelectCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(HasSelectCommandPropertyKey, e.NewValue != null);
        }
    }
}
