/*
 * Provides a control for choosing a date range; its look comes from a style looked up by its type.
 * The start and end selections bind two-way by default. A change to either one raises
 * SelectedDateChanged with both current values packed into a DateRangeEventArgs. The display start
 * and end are plain stored values with no change handling.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.Metro.Controls
{
    /// <summary>
    /// Immutable snapshot of the range as it stood when the event was raised; either end may be
    /// null.
    /// </summary>
    public class DateRangeEventArgs
    {
        public DateRangeEventArgs(DateTime? start, DateTime? end)
        {
            Start = start;
            End = end;
        }

        public DateTime? Start { get; }
        public DateTime? End { get; }
    }

    public class DateRangePicker : Control
    {
        public static readonly DependencyProperty DisplayDateEndProperty = DependencyProperty.Register(nameof(DisplayDateEnd), typeof(DateTime?), typeof(DateRangePicker));

        public static readonly DependencyProperty DisplayDateStartProperty = DependencyProperty.Register(nameof(DisplayDateStart), typeof(DateTime?), typeof(DateRangePicker));

        /// <summary>
        /// Both selection properties share one change callback, so the event does not say which
        /// side changed.
        /// </summary>
        public static readonly DependencyProperty SelectedEndDateProperty =
            DependencyProperty.Register(nameof(SelectedEndDate), typeof(DateTime?), typeof(DateRangePicker), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SelectedDateProperty_Changed));
        public static readonly DependencyProperty SelectedStartDateProperty =
            DependencyProperty.Register(nameof(SelectedStartDate), typeof(DateTime?), typeof(DateRangePicker), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SelectedDateProperty_Changed));

        /// <summary>
        /// Overriding the default style key makes WPF look up a style keyed to this type instead of
        /// the Control base style.
        /// </summary>
        static DateRangePicker()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DateRangePicker), new FrameworkPropertyMetadata(typeof(DateRangePicker)));
        }

        public event EventHandler<DateRangeEventArgs> SelectedDateChanged;

        public DateTime? DisplayDateEnd
        {
            get => (DateTime?)GetValue(DisplayDateEndProperty);
            set => SetValue(DisplayDateEndProperty, value);
        }

        public DateTime? DisplayDateStart
        {
            get => (DateTime?)GetValue(DisplayDateStartProperty);
            set => SetValue(DisplayDateStartProperty, value);
        }

        public DateTime? SelectedEndDate
        {
            get => (DateTime?)GetValue(SelectedEndDateProperty);
            set => SetValue(SelectedEndDateProperty, value);
        }

        public DateTime? SelectedStartDate
        {
            get => (DateTime?)GetValue(SelectedStartDateProperty);
            set => SetValue(SelectedStartDateProperty, value);
        }

        /// <summary>
        /// Runs after the new value is stored, so the args carry the new value of the changed side
        /// and the current value of the other. Setting start while end is still null gives (start,
        /// null), and setting both in turn raises the event twice. No order between start and end
        /// is checked.
        /// </summary>
        private static void SelectedDateProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateRangePicker pm = (DateRangePicker)d;
            pm.SelectedDateChanged?.Invoke(pm, new DateRangeEventArgs(pm.SelectedStartDate, pm.SelectedEndDate));
        }
    }
}
