using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The bindable properties of the scheduler; their CLR wrappers stand in the other parts.
    /// </summary>
    public partial class SfScheduler
    {
        #region Bindable Properties

        /// <summary>
        /// The BindableProperty for the current view.
        /// </summary>
        public static readonly BindableProperty ViewProperty =
            BindableProperty.Create(nameof(View), typeof(SchedulerView), typeof(SfScheduler), SchedulerView.Day, BindingMode.TwoWay, propertyChanged: OnViewChanged);

        /// <summary>
        /// The BindableProperty for whether the allowed views show in the header.
        /// </summary>
        public static readonly BindableProperty ShowAllowedViewsProperty =
            BindableProperty.Create(nameof(ShowAllowedViews), typeof(bool), typeof(SfScheduler), false, BindingMode.TwoWay, propertyChanged: OnShowAllowedViewsChanged);

        /// <summary>
        /// The BindableProperty for the views the header offers.
        /// </summary>
        public static readonly BindableProperty AllowedViewsProperty =
            BindableProperty.Create(nameof(AllowedViews), typeof(SchedulerViews), typeof(SfScheduler), SchedulerViews.Default, BindingMode.TwoWay, propertyChanged: OnAllowedViewsChanged);

        /// <summary>
        /// The BindableProperty for the calendar type.
        /// </summary>
        public static readonly BindableProperty CalendarTypeProperty =
            BindableProperty.Create(nameof(CalendarType), typeof(CalendarType), typeof(SfScheduler), CalendarType.Gregorian, BindingMode.TwoWay, propertyChanged: OnCalendarTypeChanged);

        /// <summary>
        /// The BindableProperty for the first day of the week.
        /// </summary>
        public static readonly BindableProperty FirstDayOfWeekProperty =
            BindableProperty.Create(nameof(FirstDayOfWeek), typeof(DayOfWeek), typeof(SfScheduler), DayOfWeek.Sunday, BindingMode.TwoWay, propertyChanged: OnFirstDayOfWeekChanged);

        /// <summary>
        /// The BindableProperty for the text style of the appointments.
        /// </summary>
        public static readonly BindableProperty AppointmentTextStyleProperty =
            BindableProperty.Create(nameof(AppointmentTextStyle), typeof(SchedulerTextStyle), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnAppointmentTextStyleChanged, defaultValueCreator: bindable => new SchedulerTextStyle() { FontSize = 12, TextColor = Colors.White });

        /// <summary>
        /// The BindableProperty for the selected date.
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnSelectedDateChanged);

        /// <summary>
        /// The BindableProperty for the date shown.
        /// </summary>
        public static readonly BindableProperty DisplayDateProperty =
            BindableProperty.Create(nameof(DisplayDate), typeof(DateTime), typeof(SfScheduler), DateTime.Now, BindingMode.TwoWay, propertyChanged: OnDisplayDateChanged);

        /// <summary>
        /// The BindableProperty for the earliest date that can be shown.
        /// </summary>
        public static readonly BindableProperty MinimumDateTimeProperty =
            BindableProperty.Create(nameof(MinimumDateTime), typeof(DateTime), typeof(SfScheduler), DateTime.MinValue, BindingMode.TwoWay, propertyChanged: OnMinMaxDateTimeChanged);

        /// <summary>
        /// The BindableProperty for the latest date that can be shown.
        /// </summary>
        public static readonly BindableProperty MaximumDateTimeProperty =
            BindableProperty.Create(nameof(MaximumDateTime), typeof(DateTime), typeof(SfScheduler), DateTime.MaxValue, BindingMode.TwoWay, propertyChanged: OnMinMaxDateTimeChanged);

        /// <summary>
        /// The BindableProperty for the time zone of the scheduler.
        /// </summary>
        public static readonly BindableProperty TimeZoneProperty =
            BindableProperty.Create(nameof(TimeZone), typeof(TimeZoneInfo), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnTimeZoneChanged);

        /// <summary>
        /// The BindableProperty for whether the header shows the navigation arrows.
        /// </summary>
        public static readonly BindableProperty ShowNavigationArrowsProperty =
            BindableProperty.Create(nameof(ShowNavigationArrows), typeof(bool), typeof(SfScheduler), true, BindingMode.TwoWay, propertyChanged: OnHeaderButtonsChanged);

        /// <summary>
        /// The BindableProperty for whether the header shows the date picker button.
        /// </summary>
        public static readonly BindableProperty ShowDatePickerButtonProperty =
            BindableProperty.Create(nameof(ShowDatePickerButton), typeof(bool), typeof(SfScheduler), true, BindingMode.TwoWay, propertyChanged: OnHeaderButtonsChanged);

        /// <summary>
        /// The BindableProperty for whether the header shows the today button.
        /// </summary>
        public static readonly BindableProperty ShowTodayButtonProperty =
            BindableProperty.Create(nameof(ShowTodayButton), typeof(bool), typeof(SfScheduler), false, BindingMode.TwoWay, propertyChanged: OnHeaderButtonsChanged);

        /// <summary>
        /// The BindableProperty for whether a tap on a date opens its day.
        /// </summary>
        public static readonly BindableProperty AllowViewNavigationProperty =
            BindableProperty.Create(nameof(AllowViewNavigation), typeof(bool), typeof(SfScheduler), false, BindingMode.TwoWay);

        /// <summary>
        /// The BindableProperty for the brush of the cell borders.
        /// </summary>
        public static readonly BindableProperty CellBorderBrushProperty =
            BindableProperty.Create(nameof(CellBorderBrush), typeof(Brush), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnCellBorderBrushChanged);

        /// <summary>
        /// The BindableProperty for the brush that highlights today.
        /// </summary>
        public static readonly BindableProperty TodayHighlightBrushProperty =
            BindableProperty.Create(nameof(TodayHighlightBrush), typeof(Brush), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnTodayHighlightBrushChanged);

        /// <summary>
        /// The BindableProperty for the text style of today.
        /// </summary>
        public static readonly BindableProperty TodayTextStyleProperty =
            BindableProperty.Create(nameof(TodayTextStyle), typeof(SchedulerTextStyle), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnTodayTextStyleChanged, defaultValueCreator: bindable => new SchedulerTextStyle() { FontSize = 12, TextColor = Colors.White });

        /// <summary>
        /// The BindableProperty for the text style of the disabled dates.
        /// </summary>
        public static readonly BindableProperty DisabledDateTextStyleProperty =
            BindableProperty.Create(nameof(DisabledDateTextStyle), typeof(SchedulerTextStyle), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnDisabledDateStyleChanged, defaultValueCreator: bindable => new SchedulerTextStyle() { FontSize = 12, TextColor = Color.FromArgb("#611C1B1F") });

        /// <summary>
        /// The BindableProperty for the background of the disabled dates.
        /// </summary>
        public static readonly BindableProperty DisabledDateBackgroundProperty =
            BindableProperty.Create(nameof(DisabledDateBackground), typeof(Brush), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnDisabledDateStyleChanged);

        /// <summary>
        /// The BindableProperty for the background of the selected cell.
        /// </summary>
        public static readonly BindableProperty SelectedCellBackgroundProperty =
            BindableProperty.Create(nameof(SelectedCellBackground), typeof(Brush), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnSelectedCellBackgroundChanged);

        /// <summary>
        /// The BindableProperty for the source of the appointments.
        /// </summary>
        public static readonly BindableProperty AppointmentsSourceProperty =
            BindableProperty.Create(nameof(AppointmentsSource), typeof(object), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnAppointmentsSourceChanged);

        /// <summary>
        /// The BindableProperty for the settings of the day, week and work week views.
        /// </summary>
        public static readonly BindableProperty DaysViewProperty =
            BindableProperty.Create(nameof(DaysView), typeof(SchedulerDaysView), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnDayViewSettingsChanged, defaultValueCreator: bindable => new SchedulerDaysView());

        /// <summary>
        /// The BindableProperty for the settings of the timeline views.
        /// </summary>
        public static readonly BindableProperty TimelineViewProperty =
            BindableProperty.Create(nameof(TimelineView), typeof(SchedulerTimelineView), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnTimelineViewSettingsChanged, defaultValueCreator: bindable => new SchedulerTimelineView());

        /// <summary>
        /// The BindableProperty for the settings of the month view.
        /// </summary>
        public static readonly BindableProperty MonthViewProperty =
            BindableProperty.Create(nameof(MonthView), typeof(SchedulerMonthView), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnMonthViewSettingsChanged, defaultValueCreator: bindable => new SchedulerMonthView());

        /// <summary>
        /// The BindableProperty for the settings of the agenda view.
        /// </summary>
        public static readonly BindableProperty AgendaViewProperty =
            BindableProperty.Create(nameof(AgendaView), typeof(SchedulerAgendaView), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnAgendaViewSettingsChanged, defaultValueCreator: bindable => new SchedulerAgendaView());

        /// <summary>
        /// The BindableProperty for the style of the week number.
        /// </summary>
        public static readonly BindableProperty WeekNumberStyleProperty =
            BindableProperty.Create(nameof(WeekNumberStyle), typeof(SchedulerWeekNumberStyle), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnWeekNumberStyleChanged, defaultValueCreator: bindable => new SchedulerWeekNumberStyle());

        /// <summary>
        /// The BindableProperty for whether the week number shows.
        /// </summary>
        public static readonly BindableProperty ShowWeekNumberProperty =
            BindableProperty.Create(nameof(ShowWeekNumber), typeof(bool), typeof(SfScheduler), false, BindingMode.TwoWay, propertyChanged: OnShowWeekNumberChanged);

        /// <summary>
        /// The BindableProperty for the mapping of the custom appointment properties.
        /// </summary>
        public static readonly BindableProperty AppointmentMappingProperty =
            BindableProperty.Create(nameof(AppointmentMapping), typeof(SchedulerAppointmentMapping), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnAppointmentMappingChanged);

        /// <summary>
        /// The BindableProperty for the background of the selected appointment.
        /// </summary>
        public static readonly BindableProperty SelectedAppointmentBackgroundProperty =
            BindableProperty.Create(nameof(SelectedAppointmentBackground), typeof(Brush), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnSelectedAppointmentBackgroundChanged);

        /// <summary>
        /// The BindableProperty for the settings of the header.
        /// </summary>
        public static readonly BindableProperty HeaderViewProperty =
            BindableProperty.Create(nameof(HeaderView), typeof(SchedulerHeaderView), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnHeaderSettingsChanged, defaultValueCreator: bindable => new SchedulerHeaderView());

        /// <summary>
        /// The BindableProperty for whether the busy indicator shows.
        /// </summary>
        public static readonly BindableProperty ShowBusyIndicatorProperty =
            BindableProperty.Create(nameof(ShowBusyIndicator), typeof(bool), typeof(SfScheduler), false, BindingMode.TwoWay, propertyChanged: OnShowBusyIndicatorChanged);

        /// <summary>
        /// The BindableProperty for the command run when the appointments of the visible dates are asked.
        /// </summary>
        public static readonly BindableProperty QueryAppointmentsCommandProperty =
            BindableProperty.Create(nameof(QueryAppointmentsCommand), typeof(ICommand), typeof(SfScheduler), null, BindingMode.TwoWay);

        /// <summary>
        /// The BindableProperty for the command run on a tap, with its SchedulerTappedEventArgs.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(SfScheduler), null, BindingMode.TwoWay);

        /// <summary>
        /// The BindableProperty for whether appointments can be dragged.
        /// </summary>
        public static readonly BindableProperty AllowAppointmentDragProperty =
            BindableProperty.Create(nameof(AllowAppointmentDrag), typeof(bool), typeof(SfScheduler), true, BindingMode.TwoWay);

        /// <summary>
        /// The BindableProperty for the settings of the resource view.
        /// </summary>
        public static readonly BindableProperty ResourceViewProperty =
            BindableProperty.Create(nameof(ResourceView), typeof(SchedulerResourceView), typeof(SfScheduler), null, BindingMode.TwoWay, propertyChanged: OnResourceViewSettingsChanged, defaultValueCreator: bindable => new SchedulerResourceView());

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the settings of the resource view.
        /// </summary>
        public SchedulerResourceView ResourceView
        {
            get { return (SchedulerResourceView)GetValue(ResourceViewProperty); }
            set { SetValue(ResourceViewProperty, value); }
        }


        /// <summary>
        /// Gets or sets the command run on a tap; its parameter is the <see cref="SchedulerTappedEventArgs"/>.
        /// </summary>
        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether appointments can be dragged to other dates.
        /// </summary>
        public bool AllowAppointmentDrag
        {
            get { return (bool)GetValue(AllowAppointmentDragProperty); }
            set { SetValue(AllowAppointmentDragProperty, value); }
        }

        #endregion
    }
}
