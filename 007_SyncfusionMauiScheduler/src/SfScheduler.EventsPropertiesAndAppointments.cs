#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the scheduler control that allows users to schedule and manage appointments effectively.
    /// </summary>
    /// <remarks>
    /// The scheduler control provides functionality for displaying daily, weekly, or monthly schedules. Users can see available time slots, schedule meetings with other users according to their availability, or prioritize a queue of tasks. The scheduler can be easily configured to have different functionalities and features.
    /// </remarks>
    public partial class SfScheduler : View, IContentView, IHeader, ISchedulerTouchGesture, ISchedulerCommon, IWeekHeader, IScheduler, ISchedulerViewInfo, IViewHeader, IDragAndDropInfo, IReminderInfo, IAppointmentViewInfo, IInteractionInfo, IResourceViewInfo, ISchedulerKeyListener, IResourceViewMobileInteraction, IAgendaViewInfo, IParentThemeElement, ISafeAreaView
    {
        #region Delegates

        /// <summary>
        /// Occurs when the selection is changed in the scheduler.
        /// </summary>
        public event EventHandler<SchedulerSelectionChangedEventArgs>? SelectionChanged;

        /// <summary>
        /// Occurs when the scheduler is tapped.
        /// </summary>
        public event EventHandler<SchedulerTappedEventArgs>? Tapped;

        /// <summary>
        /// Occurs when the scheduler is double tapped.
        /// </summary>
        public event EventHandler<SchedulerDoubleTappedEventArgs>? DoubleTapped;

        /// <summary>
        /// Occurs when the scheduler is long pressed.
        /// </summary>
        public event EventHandler<SchedulerLongPressedEventArgs>? LongPressed;

        /// <summary>
        /// Occurs when the scheduler's current view property is changed.
        /// </summary>
        public event EventHandler<SchedulerViewChangedEventArgs>? ViewChanged;

        /// <summary>
        /// Occurs when the Scheduler's collection of visible appointments is required while navigation and OnInitializeAppointment properties are set.
        /// </summary>
        /// <remarks>
        /// This event is raised when the scheduler needs the collection of really visible appointments.
        /// </remarks>
        public event EventHandler<SchedulerQueryAppointmentsEventArgs>? QueryAppointments;

        /// <summary>
        /// Occurs prior to displaying a reminder alert, enabling customization options such as modifying the recurrence occurrence.
        /// Additionally, users have the option to cancel the alert.
        /// </summary>
        /// <remarks>
        /// The <see cref="ReminderAlertOpening"/> event is triggered just before displaying a reminder alert message box and 'Reminders' mapping is assigned in the AppointmentMapping.
        /// If this event is canceled, the alert will not be displayed.
        /// </remarks>
        public event EventHandler<ReminderAlertOpeningEventArgs>? ReminderAlertOpening;

        /// <summary>
        /// Occurs when an appointment drag operation is starting.
        /// </summary>
        public event EventHandler<AppointmentDragStartingEventArgs>? AppointmentDragStarting;

        /// <summary>
        /// Occurs when an appointment is moved over a valid drop area.
        /// </summary>
        public event EventHandler<AppointmentDragOverEventArgs>? AppointmentDragOver;

        /// <summary>
        /// Occurs when an appointment is dropped on a cell or resource header.
        /// </summary>
        public event EventHandler<AppointmentDropEventArgs>? AppointmentDrop;

        #endregion

        /// <summary>
        /// Gets or sets the function that allows to set the dates that are to be set as selectable.
        /// </summary>
        /// <remarks>
        /// Note that this predicate will restrict editing the appointments or adding a new appointment on the selectable day when drag and drop and resizing is enabled. If the appointment is moved to non-selectable day by drag and drop and resizing, it will return to its previous valid position when released after dragging.
        /// </remarks>
        public Func<DateTime, bool>? SelectableDayPredicate { get; set; }

        #region Properties

        /// <summary>
        /// Gets or sets the current view of the scheduler.
        /// </summary>
        public SchedulerView View
        {
            get { return (SchedulerView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the allowed views are shown in the header.
        /// </summary>
        public bool ShowAllowedViews
        {
            get { return (bool)GetValue(ShowAllowedViewsProperty); }
            set { SetValue(ShowAllowedViewsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the views that can be switched to.
        /// </summary>
        public SchedulerViews AllowedViews
        {
            get { return (SchedulerViews)GetValue(AllowedViewsProperty); }
            set { SetValue(AllowedViewsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the calendar type of the scheduler.
        /// </summary>
        public CalendarType CalendarType
        {
            get { return (CalendarType)GetValue(CalendarTypeProperty); }
            set { SetValue(CalendarTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the first day of the week.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the appointments.
        /// </summary>
        public SchedulerTextStyle AppointmentTextStyle
        {
            get { return (SchedulerTextStyle)GetValue(AppointmentTextStyleProperty); }
            set { SetValue(AppointmentTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the date that is displayed.
        /// </summary>
        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum date time that can be navigated to.
        /// </summary>
        public DateTime MinimumDateTime
        {
            get { return (DateTime)GetValue(MinimumDateTimeProperty); }
            set { SetValue(MinimumDateTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum date time that can be navigated to.
        /// </summary>
        public DateTime MaximumDateTime
        {
            get { return (DateTime)GetValue(MaximumDateTimeProperty); }
            set { SetValue(MaximumDateTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time zone of the scheduler.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get { return (TimeZoneInfo)GetValue(TimeZoneProperty); }
            set { SetValue(TimeZoneProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the navigation arrows are shown.
        /// </summary>
        public bool ShowNavigationArrows
        {
            get { return (bool)GetValue(ShowNavigationArrowsProperty); }
            set { SetValue(ShowNavigationArrowsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the date picker button is shown.
        /// </summary>
        public bool ShowDatePickerButton
        {
            get { return (bool)GetValue(ShowDatePickerButtonProperty); }
            set { SetValue(ShowDatePickerButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the today button is shown.
        /// </summary>
        public bool ShowTodayButton
        {
            get { return (bool)GetValue(ShowTodayButtonProperty); }
            set { SetValue(ShowTodayButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether view navigation is allowed.
        /// </summary>
        public bool AllowViewNavigation
        {
            get { return (bool)GetValue(AllowViewNavigationProperty); }
            set { SetValue(AllowViewNavigationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of the cell borders.
        /// </summary>
        public Brush CellBorderBrush
        {
            get { return (Brush)GetValue(CellBorderBrushProperty); }
            set { SetValue(CellBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that highlights the current day.
        /// </summary>
        public Brush TodayHighlightBrush
        {
            get { return (Brush)GetValue(TodayHighlightBrushProperty); }
            set { SetValue(TodayHighlightBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the current day.
        /// </summary>
        public SchedulerTextStyle TodayTextStyle
        {
            get { return (SchedulerTextStyle)GetValue(TodayTextStyleProperty); }
            set { SetValue(TodayTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the disabled dates.
        /// </summary>
        public SchedulerTextStyle DisabledDateTextStyle
        {
            get { return (SchedulerTextStyle)GetValue(DisabledDateTextStyleProperty); }
            set { SetValue(DisabledDateTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the disabled dates.
        /// </summary>
        public Brush DisabledDateBackground
        {
            get { return (Brush)GetValue(DisabledDateBackgroundProperty); }
            set { SetValue(DisabledDateBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the selected cell.
        /// </summary>
        [Obsolete("This property is obsolete. use CellSelectionView instead.")]
        public Brush SelectedCellBackground
        {
            get { return (Brush)GetValue(SelectedCellBackgroundProperty); }
            set { SetValue(SelectedCellBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the source of the appointments.
        /// </summary>
        public object AppointmentsSource
        {
            get { return GetValue(AppointmentsSourceProperty); }
            set { SetValue(AppointmentsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the day, week and work week views.
        /// </summary>
        public SchedulerDaysView DaysView
        {
            get { return (SchedulerDaysView)GetValue(DaysViewProperty); }
            set { SetValue(DaysViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the timeline views.
        /// </summary>
        public SchedulerTimelineView TimelineView
        {
            get { return (SchedulerTimelineView)GetValue(TimelineViewProperty); }
            set { SetValue(TimelineViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the month view.
        /// </summary>
        public SchedulerMonthView MonthView
        {
            get { return (SchedulerMonthView)GetValue(MonthViewProperty); }
            set { SetValue(MonthViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the agenda view.
        /// </summary>
        public SchedulerAgendaView AgendaView
        {
            get { return (SchedulerAgendaView)GetValue(AgendaViewProperty); }
            set { SetValue(AgendaViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the week number.
        /// </summary>
        public SchedulerWeekNumberStyle WeekNumberStyle
        {
            get { return (SchedulerWeekNumberStyle)GetValue(WeekNumberStyleProperty); }
            set { SetValue(WeekNumberStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the week number is shown.
        /// </summary>
        public bool ShowWeekNumber
        {
            get { return (bool)GetValue(ShowWeekNumberProperty); }
            set { SetValue(ShowWeekNumberProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mapping of custom appointment properties.
        /// </summary>
        public SchedulerAppointmentMapping AppointmentMapping
        {
            get { return (SchedulerAppointmentMapping)GetValue(AppointmentMappingProperty); }
            set { SetValue(AppointmentMappingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the selected appointment.
        /// </summary>
        public Brush SelectedAppointmentBackground
        {
            get { return (Brush)GetValue(SelectedAppointmentBackgroundProperty); }
            set { SetValue(SelectedAppointmentBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the header view.
        /// </summary>
        public SchedulerHeaderView HeaderView
        {
            get { return (SchedulerHeaderView)GetValue(HeaderViewProperty); }
            set { SetValue(HeaderViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the busy indicator is shown.
        /// </summary>
        public bool ShowBusyIndicator
        {
            get { return (bool)GetValue(ShowBusyIndicatorProperty); }
            set { SetValue(ShowBusyIndicatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is executed when the appointments are queried.
        /// </summary>
        public ICommand QueryAppointmentsCommand
        {
            get { return (ICommand)GetValue(QueryAppointmentsCommandProperty); }
            set { SetValue(QueryAppointmentsCommandProperty, value); }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Keeps an appointment's ResourceIds in step with the bound resource collection it was
        /// linked to in appResourceCollection. The owner is found by reference equality on the
        /// collection, so an appointment whose link was replaced with a new collection is not
        /// matched and the change is ignored.
        /// </summary>
        private void OnAppointmentResourceIDCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            var resourceColl = sender as ObservableCollection<object>;
            var editedAppointment = appResourceCollection.FirstOrDefault(x => x.Value == resourceColl).Key;

            SchedulerAppointment? appointment = null;

            // The key may be the SchedulerAppointment itself or the bound custom data object. In
            // the second case the matching SchedulerAppointment is found through its DataItem.
            if (editedAppointment is SchedulerAppointment schedulerAppointment)
            {
                appointment = schedulerAppointment;
            }
            else
            {
                appointment = appointments?.FirstOrDefault(app => app.DataItem == editedAppointment);
            }

            // No matching appointment, or an appointment without ResourceIds, means there is
            // nothing to mirror, so the view is left as it is.
            if (appointment == null || appointment.ResourceIds == null)
            {
                return;
            }
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        // Duplicates are skipped, so adding an id that is already linked leaves
                        // ResourceIds unchanged instead of giving it two entries.
                        foreach (var resource in e.NewItems)
                        {
                            if (!appointment.ResourceIds.Contains(resource))
                            {
                                appointment.ResourceIds.Add(resource);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Only the first removed item is applied. A multi-item Remove event takes out
                    // just that one id here.
                    if (e.OldItems != null && e.OldItems[0] != null)
                    {
                        var olditems = e.OldItems[0];
                        if (olditems != null && appointment.ResourceIds.Contains(olditems))
                        {
                            appointment.ResourceIds.Remove(olditems);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // The replacement is written at OldStartingIndex. This assumes ResourceIds has
                    // the same order as the source collection. If the new id is already present,
                    // the slot keeps its old value.
                    if (e.NewItems != null && e.NewItems[0] != null)
                    {
                        var newItems = e.NewItems[0];
                        if (newItems != null && !appointment.ResourceIds.Contains(newItems))
                        {
                            appointment.ResourceIds[e.OldStartingIndex] = newItems;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    if (appointment.ResourceIds != null)
                    {
                        if (appointment.ResourceIds.Count > 0)
                        {
                            appointment.ResourceIds.Clear();
                        }
                        if (appointment.ResourceIds != null)
                        {
                            if (appointment.ResourceIds.Count > 0)
                            {
                                appointment.ResourceIds.Clear();
                            }
                        }
                    }
                    break;
            }
            // A resource change only matters when resources are shown. Appointments are re-laid
            // out only when they fall inside the visible dates.
            if (ResourceViewHelper.CanShowResourceView(this))
            {
                if (!string.IsNullOrEmpty(appointment.RecurrenceRule))
                {
                    // A recurring appointment is redrawn only if at least one occurrence lies
                    // between the first and last visible dates. A full visible-appointment update
                    // is used because occurrences have to be regenerated.
                    var occurences = SchedulerRecurrenceManager.GetDateTimeOccurrences(appointment.RecurrenceRule, appointment.ActualStartTime, visibleDates.FirstOrDefault(), visibleDates.LastOrDefault(), null, FirstDayOfWeek);
                    if (occurences != null && occurences.Count() > 0)
                    {
                        (this as IScheduler).UpdateVisibleAppointment();
                    }
                }
                else if (AppointmentHelper.IsAppointmentWithinVisibleDates(appointment, visibleDates.FirstOrDefault(), visibleDates.Last().AddHours(23).AddMinutes(59).AddSeconds(59)))
                {
                    customScrollLayout?.UpdateVisibleAppointment(visibleAppointments);
                }
            }

        }

        /// <summary>
        /// Clears the recurrence rule of an appointment that carries a RecurrenceId, so an
        /// exception occurrence is not expanded as a series of its own. Plain SchedulerAppointments
        /// (no DataItem) are edited directly when no mapping is set. Bound data objects are edited
        /// through the mapped properties.
        /// </summary>
        private void ResetRRuleForRecurrenceExceptionAppointment(SchedulerAppointment sourceAppointment)
        {
            SchedulerAppointment? appointment = null;
            if (sourceAppointment.DataItem == null)
            {
                appointment = sourceAppointment;
            }
            if (appointment != null && AppointmentMapping == null && appointment.RecurrenceId != null && !string.IsNullOrEmpty(appointment.RecurrenceRule))
            {
                appointment.RecurrenceRule = string.Empty;
            }
            else if (AppointmentMapping != null && appointment == null)
            {
                var dataItem = sourceAppointment.DataItem;
                object? recurrenceId = null;
                // The recurrence id and rule are read through the mapping by reflection. An empty
                // mapping name or an unknown property leaves the value null or empty, and the rule
                // is then left untouched.
                if (!string.IsNullOrEmpty(AppointmentMapping.RecurrenceId))
                {
                    if (dataItem != null)
                    {
                        recurrenceId = SchedulerViewHelper.GetPropertyInfo(dataItem!.GetType(), AppointmentMapping.RecurrenceId)?.GetValue(dataItem);
                    }
                }

                var recurrenceRule = string.Empty;
                if (!string.IsNullOrEmpty(AppointmentMapping.RecurrenceRule))
                {
                    if (dataItem != null)
                    {
                        recurrenceRule = SchedulerViewHelper.GetPropertyInfo(dataItem!.GetType(), AppointmentMapping.RecurrenceRule)?.GetValue(dataItem) as string;
                    }
                }
                if (recurrenceId != null && !string.IsNullOrEmpty(recurrenceRule))
                {
                    if (dataItem != null)
                    {
                        SchedulerViewHelper.GetPropertyInfo(dataItem!.GetType(), AppointmentMapping.RecurrenceRule)?.SetValue(dataItem, string.Empty);
                    }
                }
            }
        }

        private void UpdatePropertyAccessorInfo(object? appointment, SchedulerAppointmentMapping? mapping)
        {
            if (appointment == null || mapping == null)
            {
                return;
            }

            UpdatePropertyInfoCache(appointment.GetType(), mapping);
        }

        /// <summary>
        /// Builds the lookup from each mapping property name to a pair of fast accessors: one on
        /// the custom type and one on SchedulerAppointment. CreateAppointment copies values by
        /// walking this cache.
        /// </summary>
        private void UpdatePropertyInfoCache(Type appointmentType, SchedulerAppointmentMapping mapping)
        {
            // Cache the properties of SchedulerAppointment and SchedulerAppointmentMapping
            var schedulerProps = typeof(SchedulerAppointment).GetProperties().ToList();
            var mappingProps = typeof(SchedulerAppointmentMapping).GetProperties();

            foreach (var item in mappingProps)
            {
                // Only mapping entries that hold a property name string take part. Non-string or
                // null mappings are skipped.
                if (item.GetValue(mapping) is not string customAppProp)
                {
                    continue;
                }

                var pi = SchedulerViewHelper.GetPropertyInfo(appointmentType, customAppProp);
                if (pi == null)
                {
                    continue;
                }

                var objectPropertyInfo = FastReflectionCaches.PropertyAccessorCache.Get(pi);
                // By default the mapping property and the SchedulerAppointment property share a
                // name, such as "StartTime". The two mappings below are the exceptions, because
                // their names carry a "Mapping" suffix.
                var appointmentPropertyInfo = schedulerProps.FirstOrDefault(x => x.Name == item.Name);

                //To handle the text and stroke scenario 
                if (item.Name == "TextColorMapping")
                {
                    appointmentPropertyInfo = schedulerProps.FirstOrDefault(x => x.Name == "TextColor");
                }
                if (item.Name == "StrokeMapping")
                {
                    appointmentPropertyInfo = schedulerProps.FirstOrDefault(x => x.Name == "Stroke");
                }
                if (appointmentPropertyInfo != null)
                {
                    var appPropInfo = FastReflectionCaches.PropertyAccessorCache.Get(appointmentPropertyInfo);
                    // Dictionary.Add throws on a duplicate key, so this must run only once per
                    // mapping. The add handler calls it only while the cache is still empty.
                    PropertyInfoCache?.Add(item.Name, new AppointmentPropertyInfo(appPropInfo, objectPropertyInfo));
                }
            }
        }

        /// <summary>
        /// Converts one bound custom object into a SchedulerAppointment by copying every cached
        /// mapped property. It then fixes invalid times and keeps a reference back to the source
        /// object. With no cache, it returns a default appointment that is not linked to the data
        /// item.
        /// </summary>
        private SchedulerAppointment CreateAppointment(object customAppointment)
        {
            //// WPF-24434-Customm appointment to calendar appointment conversion
            //// Convert custom appointment to SchedulerAppointment
            SchedulerAppointment schedulerAppointment = new SchedulerAppointment();
            if (PropertyInfoCache == null)
            {
                return schedulerAppointment;
            }

            foreach (var propInfo in PropertyInfoCache)
            {
                if (propInfo.Value.ObjectInfo == null || propInfo.Value.AppointmentInfo == null)
                {
                    continue;
                }

                //// Get Value from custom appointment property
                var value = propInfo.Value.ObjectInfo.GetValue(customAppointment);

                // Null source values are not copied, so the SchedulerAppointment keeps its own
                // default for that property.
                if (value != null)
                {
                    // Reminders are not assigned directly. They are built by the reminder manager
                    // from the source list.
                    if (propInfo.Key == "Reminders")
                    {
                        ReminderManager?.GenerateReminders((IList)value, schedulerAppointment);
                        continue;
                    }

                    if (propInfo.Key == "ResourceIds")
                    {
                        // Resource ids are copied into a new ObservableCollection, so the
                        // appointment does not share the bound list instance.
                        var resourceIds = ((IEnumerable)value).Cast<object>().ToList();
                        propInfo.Value.AppointmentInfo.SetValue(schedulerAppointment, new ObservableCollection<object>(resourceIds));
                        continue;
                    }

                    //// Set Value to SchedulerAppointment property
                    propInfo.Value.AppointmentInfo.SetValue(schedulerAppointment, value);
                }

                // When the source Id is null, the generated id of the SchedulerAppointment is
                // written back to the custom object. This keeps the two linked by id afterwards.
                if (propInfo.Key == "Id" && value == null)
                {
                    //// Add SchedulerAppointmentId to customAppointment's Id while value is null
                    //// As AppointmentId cann't be null
                    var appId = propInfo.Value.AppointmentInfo.GetValue(schedulerAppointment);
                    propInfo.Value.ObjectInfo?.SetValue(customAppointment, appId);
                }
            }

            // Missing times are filled in first, because the time-zone conversion below needs real
            // start and end values.
            UpdateInvalidStartAndEndTime(schedulerAppointment);
            // All-day appointments are not shifted between time zones. Their dates stay as given.
            schedulerAppointment.ActualStartTime = !schedulerAppointment.IsAllDay ? AppointmentHelper.ConvertTimeToAppointmentTimeZone(schedulerAppointment.StartTime, schedulerAppointment.StartTimeZone, TimeZone) : schedulerAppointment.StartTime;
            schedulerAppointment.ActualEndTime = !schedulerAppointment.IsAllDay ? AppointmentHelper.ConvertTimeToAppointmentTimeZone(schedulerAppointment.EndTime, schedulerAppointment.EndTimeZone, TimeZone) : schedulerAppointment.EndTime;
            //// PanelKey diagram-to handle the end time which is less than start time
            UpdateTimeForInvalidEndTime(schedulerAppointment);

            //// WPF-24339-refer the custom object to app.Appointment for edit purpose
            schedulerAppointment.DataItem = customAppointment;

            return schedulerAppointment;
        }

        private void WireAppointmentsSourceCollectionChanged(IEnumerable source)
        {
            if (source is INotifyCollectionChanged col)
            {
                // Unsubscribing before subscribing keeps the handler from being attached twice
                // when the same source is wired again.
                col.CollectionChanged -= AppointmentsSourceCollectionChanged;
                col.CollectionChanged += AppointmentsSourceCollectionChanged;
            }
        }

        private void WireCustomAppointmentEvents(INotifyPropertyChanged? appointment)
        {
            if (appointment != null)
            {
                appointment.PropertyChanged += OnCustomAppointmentPropertyChanged;
            }
        }

        private void WireSchedulerAppointmentEvents(SchedulerAppointment appointment)
        {
            if (appointment != null)
            {
                appointment.SchedulerPropertyChanged += OnSchedulerAppointmentPropertyChanged;
            }
        }

        /// <summary>
        /// Removes both the scheduler-level and the plain PropertyChanged handlers, so a replaced
        /// or removed appointment stops updating the control.
        /// </summary>
        private void UnwireEvents(INotifyPropertyChanged appointment)
        {
            if (appointment != null)
            {
                if (appointment is SchedulerAppointment schedulerAppointment)
                {
                    schedulerAppointment.SchedulerPropertyChanged -= OnSchedulerAppointmentPropertyChanged;
                }
                appointment.PropertyChanged -= OnCustomAppointmentPropertyChanged;
            }
        }

        /// <summary>
        /// Routes a change in an appointment's exception-date collection to
        /// UpdateExceptionDatesAppointments. The owning appointment is found by reference equality
        /// on the collection. Only the first new or old date of the event is passed on.
        /// </summary>
        private void OnRecurrenceExceptionDatesCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            var exceptionDates = sender as ObservableCollection<DateTime>;
            // Both dates start as the default DateTime, not null. Only the arguments passed
            // explicitly below are null.
            DateTime? dates = default(DateTime);
            DateTime? olddates = default(DateTime);
            if (recurrenceAppointmentExceptionDates == null)
            {
                return;
            }
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                dates = (DateTime?)e.NewItems[0];
            }
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                olddates = (DateTime?)e.OldItems[0];
            }
            if (exceptionDates == null)
            {
                return;
            }

            var editedAppointment = recurrenceAppointmentExceptionDates.FirstOrDefault(x => x.Value == exceptionDates).Key;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Add checks the key first. The other actions pass editedAppointment as found,
                    // which may be null when no collection matched.
                    if (recurrenceAppointmentExceptionDates.ContainsKey(editedAppointment))
                    {
                        UpdateExceptionDatesAppointments(editedAppointment, dates, null, e.Action);
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    UpdateExceptionDatesAppointments(editedAppointment, dates, olddates, e.Action);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    UpdateExceptionDatesAppointments(editedAppointment, null, olddates, e.Action);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    UpdateExceptionDatesAppointments(editedAppointment, null, null, e.Action);
                    break;
            }
        }

        /// <summary>
        /// Mirrors changes in the bound source collection onto the internal appointments list,
        /// using the same index positions. Reminders are re-evaluated afterwards for every action.
        /// </summary>
        private void AppointmentsSourceCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if ((e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace) && e.NewItems != null && e.NewItems.Count > 0)
            {
                // Only the first new item is handled, so an Add or Replace event that carries
                // several items processes just one.
                var item = e.NewItems[0];

                //// WPF-24344 - when drag and drop the custom appointment(in appointment source collection), it went adding and remove of the same appointment
                //// So we handled that scenario by generation added and removed action on single collectionchanged event (Replace)
                if (e.Action == NotifyCollectionChangedAction.Replace)
                {
                    var scheduleAppointment = OnAppointmentsSourceCollectionChanged(item!, e.Action) as SchedulerAppointment;

                    SchedulerAppointment? oldAppointment = null;
                    //// Replace action wont pass old items of collection, we need to get it from appointments collection
                    if (appointments != null && scheduleAppointment != null)
                    {
                        // The old SchedulerAppointment sits at the same index as the replaced
                        // source item. Its exception-date, resource, reminder and property
                        // handlers are all detached before the new one takes its slot.
                        oldAppointment = appointments[e.OldStartingIndex];
                        UnWireExceptionDateCollectionChangedEvent(oldAppointment);
                        UnWireApponitmentResourceIdsChangedEvent(oldAppointment);
                        ReminderManager?.UnWireReminderEvents(oldAppointment);
                        UnwireEvents(oldAppointment!);

                        //// This check added to update the appointment in appointments collection
                        //// Update newly added value
                        appointments[e.OldStartingIndex] = scheduleAppointment;
                    }


                    AppointmentCollectionChanged(scheduleAppointment, e.Action, oldAppointment);
                }
                else
                {
                    OnAppointmentsSourceCollectionChanged(item!, e.Action);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (appointments != null && e.OldItems != null)
                {
                    // Handlers are detached using the index of the removed source item, which
                    // relies on appointments keeping the source order.
                    UnwireEvents(appointments[e.OldStartingIndex]!);
                    OnAppointmentsSourceCollectionChanged(e.OldItems[0]!, e.Action);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // On Reset, all handlers are detached before the list is cleared, so cleared
                // appointments stop raising updates.
                if (appointments != null && appointments.Count > 0)
                {
                    //// WPF-24304-AppointmentsSOurce is cleared, Need to clear the SchedulerAppointment occurrences collections
                    UnwireAppointmentsEvents(appointments);

                    //// WPF : PanelKey Diagram - While there is no appointments no need to do need much collections update
                    appointments.Clear();
                    if (!SuspendAppointmentUpdate)
                    {
                        if (VisibleAppointments.Count > 0)
                        {
                            // A new empty list is assigned instead of clearing the old one. This
                            // makes the setter run and refresh the view.
                            VisibleAppointments = new List<SchedulerAppointment>();
                        }

                        if (View == SchedulerView.Agenda)
                        {
                            // Agenda handles the reset itself, so the rest of this method is
                            // skipped, including the reminder trigger.
                            AgendaAppointmentCollectionChanged(null, e.Action, null);
                            return;
                        }
                        else if (View == SchedulerView.Month && MonthView.CellTemplate != null)
                        {
                            customScrollLayout?.UpdateMonthAppointmentChange(null, null, e.Action.ToString(), true, null, null);
                        }
                    }
                }
            }

            if (ReminderManager != null)
            {
                ReminderManager.TriggerReminder();
            }
        }

        /// <summary>
        /// Applies a property change made on a SchedulerAppointment and recomputes the values
        /// derived from it. For time or time-zone changes, the value passed on is the converted
        /// actual time, not the raw one.
        /// </summary>
        private void SetAppointmentPropertyValue(SchedulerAppointment? appointment, string propertyName, object? value)
        {
            if (appointment == null)
            {
                return;
            }
            if (propertyName.Equals("RecurrenceRule"))
            {
                // An appointment that recurs, or is a changed occurrence, is its own series key,
                // so its RecurrenceId equals its Id. Clearing the rule of a plain appointment
                // clears the id.
                if (!string.IsNullOrEmpty(appointment.RecurrenceRule) || appointment.Type == SchedulerAppointmentType.ChangedOccurrence)
                {
                    appointment.RecurrenceId = appointment.Id;
                }
                else
                {
                    appointment.RecurrenceId = null;
                }
            }
            if (propertyName.Equals("StartTime") || propertyName.Equals("EndTime") || propertyName.Equals("StartTimeZone") || propertyName.Equals("EndTimeZone"))
            {
                if (propertyName.Equals("StartTimeZone") || propertyName.Equals("StartTime"))
                {
                    value = appointment.ActualStartTime;
                }
                else if (propertyName.Equals("EndTime") || propertyName.Equals("EndTimeZone"))
                {
                    value = appointment.ActualEndTime;
                }
                // An unset start or end is repaired before the conversion, so DateTime.MinValue
                // never reaches the time-zone math.
                if (appointment.StartTime == DateTime.MinValue || appointment.EndTime == DateTime.MinValue)
                {
                    UpdateInvalidStartAndEndTime(appointment);
                }
                appointment.ActualStartTime = appointment.IsAllDay ? appointment.StartTime : AppointmentHelper.ConvertTimeToAppointmentTimeZone(appointment.StartTime, appointment.StartTimeZone, TimeZone);
                appointment.ActualEndTime = appointment.IsAllDay ? appointment.EndTime : AppointmentHelper.ConvertTimeToAppointmentTimeZone(appointment.EndTime, appointment.EndTimeZone, TimeZone);
                //// PanelKey diagram-to handle the end time which is less than start time
                UpdateTimeForInvalidEndTime(appointment);
                // Spanning is recomputed after the times settle, because a time or zone change can
                // move the appointment across a day boundary.
                appointment.IsSpanned = AppointmentHelper.IsSpanned(appointment);
            }

            AppointmentPropertyChanged(appointment, propertyName, value);

            // Only changes that move when the appointment happens reschedule its reminder.
            if (ReminderManager != null && (propertyName.Equals("IsAllDay") || propertyName.Equals("StartTime") ||
                propertyName.Equals("EndTime") || propertyName.Equals("StartTimeZone") || propertyName.Equals("EndTimeZone")
                || propertyName.Equals("RecurrenceRule") || propertyName.Equals("RecurrenceExceptionDates")))
            {
                // reset the reminder.
                ReminderManager?.TriggerReminder(appointment);
            }
        }

        private SchedulerAppointment UpdateAppointmentsSourceCollectionChangedForAdd(object? appointment)
        {
            // The accessor cache is built only for the first added item while both collections are
            // empty. Every later item is assumed to share that item's type.
            if (appointments != null && appointments.Count == 0 && PropertyInfoCache != null && PropertyInfoCache.Count == 0)
            {
                UpdatePropertyAccessorInfo(appointment, AppointmentMapping);
            }

            if (AppointmentMapping != null && AppointmentMapping.ReminderMapping != null && ReminderManager != null)
            {
                ReminderManager.UpdateReminderPropertyAccessorInfo(appointment, AppointmentMapping.ReminderMapping);
            }

            //// WPF-24322- custom appointment not implemented collectionchanged event implicitly
            if (appointment is INotifyPropertyChanged newAppointment)
            {
                WireCustomAppointmentEvents(newAppointment);
            }

            return CreateAppointment(appointment!);
        }

        /// <summary>
        /// When the converted end comes before the start on a timed appointment, the end is set to
        /// start plus 30 minutes. For example, a start of 10:00 with an end of 09:00 becomes 10:00
        /// to 10:30, and the stored EndTime is converted back into the end time zone.
        /// </summary>
        private void UpdateTimeForInvalidEndTime(SchedulerAppointment appointment)
        {
            if (appointment.ActualEndTime < appointment.ActualStartTime && !appointment.IsAllDay)
            {
                appointment.EndTime = AppointmentHelper.ConvertTimeToSchedulerTimeZone(appointment.ActualStartTime.AddMinutes(30), appointment.EndTimeZone, TimeZone);
                appointment.ActualEndTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(appointment.EndTime, appointment.EndTimeZone, TimeZone);
            }
        }

        /// <summary>
        /// Fills in unset times with a 30-minute slot. With only the end given at 11:00, the start
        /// becomes 10:30. With neither given, the start is the current local time and the end is 30
        /// minutes later.
        /// </summary>
        private void UpdateInvalidStartAndEndTime(SchedulerAppointment appointment)
        {
            if (appointment == null)
            {
                return;
            }

            if (appointment.StartTime == DateTime.MinValue)
            {
                if (appointment.EndTime != DateTime.MinValue)
                {
                    appointment.StartTime = appointment.EndTime.AddMinutes(-30);
                }
                else
                {
                    appointment.StartTime = DateTime.Now;
                }
            }

            if (appointment.EndTime == DateTime.MinValue)
            {
                appointment.EndTime = appointment.StartTime.AddMinutes(30);
            }
        }

        #endregion
    }
}
