using System;
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings the time-slot views share: the hours shown, the time interval, the
    /// working days, the time ruler and the view header.
    /// </summary>
    public class SchedulerTimeSlotView : Element, IThemeElement
    {
        #region Events

        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region Bindable Properties

        /// <summary>
        /// The BindableProperty for the <see cref="StartHour"/> property.
        /// </summary>
        public static readonly BindableProperty StartHourProperty =
            BindableProperty.Create(nameof(StartHour), typeof(double), typeof(SchedulerTimeSlotView), 0d, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimeSlotView)?.RaisePropertyChanged(nameof(StartHour), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="EndHour"/> property.
        /// </summary>
        public static readonly BindableProperty EndHourProperty =
            BindableProperty.Create(nameof(EndHour), typeof(double), typeof(SchedulerTimeSlotView), 24d, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimeSlotView)?.RaisePropertyChanged(nameof(EndHour), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="TimeInterval"/> property.
        /// </summary>
        public static readonly BindableProperty TimeIntervalProperty =
            BindableProperty.Create(nameof(TimeInterval), typeof(TimeSpan), typeof(SchedulerTimeSlotView), TimeSpan.FromMinutes(60), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimeSlotView)?.RaisePropertyChanged(nameof(TimeInterval), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="NumberOfVisibleDays"/> property.
        /// </summary>
        public static readonly BindableProperty NumberOfVisibleDaysProperty =
            BindableProperty.Create(nameof(NumberOfVisibleDays), typeof(int), typeof(SchedulerTimeSlotView), -1, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimeSlotView)?.RaisePropertyChanged(nameof(NumberOfVisibleDays), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="NonWorkingDays"/> property.
        /// </summary>
        public static readonly BindableProperty NonWorkingDaysProperty =
            BindableProperty.Create(nameof(NonWorkingDays), typeof(SchedulerWeekDays), typeof(SchedulerTimeSlotView), SchedulerWeekDays.Saturday | SchedulerWeekDays.Sunday, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimeSlotView)?.RaisePropertyChanged(nameof(NonWorkingDays), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="HideNonWorkingDays"/> property.
        /// </summary>
        public static readonly BindableProperty HideNonWorkingDaysProperty =
            BindableProperty.Create(nameof(HideNonWorkingDays), typeof(bool), typeof(SchedulerTimeSlotView), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimeSlotView)?.RaisePropertyChanged(nameof(HideNonWorkingDays), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="ShowCurrentTimeIndicator"/> property.
        /// </summary>
        public static readonly BindableProperty ShowCurrentTimeIndicatorProperty =
            BindableProperty.Create(nameof(ShowCurrentTimeIndicator), typeof(bool), typeof(SchedulerTimeSlotView), true, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimeSlotView)?.RaisePropertyChanged(nameof(ShowCurrentTimeIndicator), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="TimeRulerTextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty TimeRulerTextStyleProperty =
            BindableProperty.Create(nameof(TimeRulerTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerTimeSlotView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnChildChanged(bindable, nameof(TimeRulerTextStyle), oldValue, newValue),
                defaultValueCreator: bindable => new SchedulerTextStyle() { FontSize = 12, TextColor = Color.FromArgb("#49454F") });

        /// <summary>
        /// The BindableProperty for the <see cref="ViewHeaderSettings"/> property.
        /// </summary>
        public static readonly BindableProperty ViewHeaderSettingsProperty =
            BindableProperty.Create(nameof(ViewHeaderSettings), typeof(SchedulerViewHeaderSettings), typeof(SchedulerTimeSlotView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnChildChanged(bindable, nameof(ViewHeaderSettings), oldValue, newValue),
                defaultValueCreator: bindable => new SchedulerViewHeaderSettings());

        /// <summary>
        /// The BindableProperty for the <see cref="TimeRegions"/> property.
        /// </summary>
        public static readonly BindableProperty TimeRegionsProperty =
            BindableProperty.Create(nameof(TimeRegions), typeof(ObservableCollection<SchedulerTimeRegion>), typeof(SchedulerTimeSlotView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimeSlotView)?.RaisePropertyChanged(nameof(TimeRegions), oldValue));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the first hour shown.
        /// </summary>
        public double StartHour
        {
            get => (double)GetValue(StartHourProperty);
            set => SetValue(StartHourProperty, value);
        }

        /// <summary>
        /// Gets or sets the hour the view ends at.
        /// </summary>
        public double EndHour
        {
            get => (double)GetValue(EndHourProperty);
            set => SetValue(EndHourProperty, value);
        }

        /// <summary>
        /// Gets or sets the length of one time slot.
        /// </summary>
        public TimeSpan TimeInterval
        {
            get => (TimeSpan)GetValue(TimeIntervalProperty);
            set => SetValue(TimeIntervalProperty, value);
        }

        /// <summary>
        /// Gets or sets the number of days shown; -1 shows the view's own number of days.
        /// </summary>
        public int NumberOfVisibleDays
        {
            get => (int)GetValue(NumberOfVisibleDaysProperty);
            set => SetValue(NumberOfVisibleDaysProperty, value);
        }

        /// <summary>
        /// Gets or sets the days that are not working days.
        /// </summary>
        public SchedulerWeekDays NonWorkingDays
        {
            get => (SchedulerWeekDays)GetValue(NonWorkingDaysProperty);
            set => SetValue(NonWorkingDaysProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the timeline month view hides the non-working days.
        /// </summary>
        public bool HideNonWorkingDays
        {
            get => (bool)GetValue(HideNonWorkingDaysProperty);
            set => SetValue(HideNonWorkingDaysProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a line marks the current time.
        /// </summary>
        public bool ShowCurrentTimeIndicator
        {
            get => (bool)GetValue(ShowCurrentTimeIndicatorProperty);
            set => SetValue(ShowCurrentTimeIndicatorProperty, value);
        }

        /// <summary>
        /// Gets or sets the text style of the time ruler.
        /// </summary>
        public SchedulerTextStyle TimeRulerTextStyle
        {
            get => (SchedulerTextStyle)GetValue(TimeRulerTextStyleProperty);
            set => SetValue(TimeRulerTextStyleProperty, value);
        }

        /// <summary>
        /// Gets or sets the settings of the view header.
        /// </summary>
        public SchedulerViewHeaderSettings ViewHeaderSettings
        {
            get => (SchedulerViewHeaderSettings)GetValue(ViewHeaderSettingsProperty);
            set => SetValue(ViewHeaderSettingsProperty, value);
        }

        /// <summary>
        /// Gets or sets the time regions marked in the view.
        /// </summary>
        public ObservableCollection<SchedulerTimeRegion> TimeRegions
        {
            get => (ObservableCollection<SchedulerTimeRegion>)GetValue(TimeRegionsProperty);
            set => SetValue(TimeRegionsProperty, value);
        }

        #endregion

        #region Interface members

        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion

        #region Methods

        internal void RaisePropertyChanged(string propertyName, object? oldValue = null)
        {
            SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        private static void OnChildChanged(BindableObject bindable, string propertyName, object? oldValue, object? newValue)
        {
            if (oldValue != null)
                ((Element)oldValue).Parent = null;
            if (newValue != null)
                ((Element)newValue).Parent = bindable as SchedulerTimeSlotView;
            (bindable as SchedulerTimeSlotView)?.RaisePropertyChanged(propertyName, oldValue);
        }

        #endregion
    }

    /// <summary>
    /// Represents the settings of the timeline views.
    /// </summary>
    public class SchedulerTimelineView : SchedulerTimeSlotView
    {
        /// <summary>
        /// The BindableProperty for the <see cref="TimeIntervalWidth"/> property.
        /// </summary>
        public static readonly BindableProperty TimeIntervalWidthProperty =
            BindableProperty.Create(nameof(TimeIntervalWidth), typeof(double), typeof(SchedulerTimelineView), 50d, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimelineView)?.RaisePropertyChanged(nameof(TimeIntervalWidth), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="TimeRulerHeight"/> property.
        /// </summary>
        public static readonly BindableProperty TimeRulerHeightProperty =
            BindableProperty.Create(nameof(TimeRulerHeight), typeof(double), typeof(SchedulerTimelineView), 40d, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerTimelineView)?.RaisePropertyChanged(nameof(TimeRulerHeight), oldValue));

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerTimelineView"/> class.
        /// </summary>
        public SchedulerTimelineView()
        {
            this.InitializeThemeResources("SfSchedulerTheme");
            // The default settings bypass the change handler, so their parent is set here.
            ViewHeaderSettings.Parent = this;
            TimeRulerTextStyle.Parent = this;
        }

        /// <summary>
        /// Gets or sets the width of one time slot.
        /// </summary>
        public double TimeIntervalWidth
        {
            get => (double)GetValue(TimeIntervalWidthProperty);
            set => SetValue(TimeIntervalWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the height of the time ruler.
        /// </summary>
        public double TimeRulerHeight
        {
            get => (double)GetValue(TimeRulerHeightProperty);
            set => SetValue(TimeRulerHeightProperty, value);
        }
    }

    /// <summary>
    /// Represents a span of time marked in the time-slot views.
    /// </summary>
    public class SchedulerTimeRegion
    {
        /// <summary>
        /// Gets or sets the start of the region.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the end of the region.
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets the start of the region in the scheduler's time zone.
        /// </summary>
        internal DateTime ActualStartTime { get; set; }

        /// <summary>
        /// Gets or sets the end of the region in the scheduler's time zone.
        /// </summary>
        internal DateTime ActualEndTime { get; set; }
    }
}
