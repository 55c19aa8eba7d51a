using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The members the other parts of the scheduler call: its layout as a content view, the
    /// property-changed handlers and the interface members its views use.
    /// </summary>
    public partial class SfScheduler
    {
        #region Fields and properties

        /// <summary>
        /// The date the header shows, on which its drop-down calendar opens.
        /// </summary>
        private DateTime? headerDisplayDate;

        /// <summary>
        /// Gets or sets the manager of the appointments' reminders.
        /// </summary>
        internal ReminderManager? ReminderManager { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether appointment changes wait before the views are
        /// updated.
        /// </summary>
        internal bool SuspendAppointmentUpdate { get; set; }

        /// <summary>
        /// Gets or sets the appointments of the visible dates.
        /// </summary>
        internal List<SchedulerAppointment> VisibleAppointments
        {
            get => this.visibleAppointments;
            set => this.visibleAppointments = value;
        }

        /// <summary>
        /// Gets the colour of a hovered cell.
        /// </summary>
        internal Color SchedulerHoverColor { get; } = Color.FromArgb("#141C1B1F");

        /// <summary>
        /// Gets the text colour of the agenda view's appointments.
        /// </summary>
        internal Color AgendaViewAppointmentTextColor { get; } = Colors.White;

        /// <summary>
        /// Gets the colour of the indicator that tells of more appointments than a cell shows.
        /// </summary>
        internal Color MoreAppointmentIndicatorColor { get; } = Color.FromArgb("#49454F");

        #endregion

        #region Set up

        /// <summary>
        /// Makes the scheduler the parent of its default settings, so they inherit its resources
        /// and binding context.
        /// </summary>
        private void SetSettingsParent()
        {
            foreach (var settings in new Element[] { HeaderView, MonthView, DaysView, TimelineView, AgendaView, WeekNumberStyle, ResourceView, AppointmentTextStyle, TodayTextStyle, DisabledDateTextStyle })
            {
                if (settings != null)
                {
                    settings.Parent = this;
                }
            }
        }

        /// <summary>
        /// Hands the scheduler's binding context on to its settings, so their bindings (such as the
        /// month view's AppointmentDisplayMode) read the same source.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var settings in new BindableObject[] { HeaderView, MonthView, DaysView, TimelineView, AgendaView, WeekNumberStyle, ResourceView, AppointmentMapping })
            {
                if (settings != null)
                {
                    SetInheritedBindingContext(settings, BindingContext);
                }
            }
        }

        /// <summary>
        /// Adds the scheduler's layout to its logical children.
        /// </summary>
        private void AddLogicalChildren()
        {
            this.AddLogicalChild(this.SchedulerLayout);
        }

        /// <summary>
        /// Hooks the change events of the settings and styles set so far, and builds the
        /// appointments of the source.
        /// </summary>
        private void WireEvents()
        {
            OnDayViewSettingsChanged(this, null!, DaysView);
            OnTimelineViewSettingsChanged(this, null!, TimelineView);
            OnMonthViewSettingsChanged(this, null!, MonthView);
            OnAgendaViewSettingsChanged(this, null!, AgendaView);
            OnWeekNumberStyleChanged(this, null!, WeekNumberStyle);
            OnHeaderSettingsChanged(this, null!, HeaderView);
            OnResourceViewSettingsChanged(this, null!, ResourceView);
            OnTodayTextStyleChanged(this, null!, TodayTextStyle);
            OnDisabledDateStyleChanged(this, null!, DisabledDateTextStyle);
            OnAppointmentTextStyleChanged(this, null!, AppointmentTextStyle);
            OnAppointmentsSourceChanged(this, null!, AppointmentsSource);
        }

        /// <summary>
        /// Adds the busy indicator over the views; it shows while the appointments of new visible
        /// dates are queried.
        /// </summary>
        private void AddBusyIndicatorLayout()
        {
            if (this.schedulerBusyIndicator != null)
            {
                return;
            }

            var busyIndicator = new SchedulerBusyIndicatorLayout(this.HeaderView.Height) { IsVisible = false };
            this.schedulerBusyIndicator = busyIndicator;
            this.SchedulerLayout.Add(busyIndicator);
        }

        /// <summary>
        /// Asks for the appointments of the visible dates through QueryAppointments and its command,
        /// showing the busy indicator until ShowBusyIndicator is turned off.
        /// </summary>
        private async void QueryVisibleAppointments()
        {
            if ((QueryAppointments == null && QueryAppointmentsCommand == null) || visibleDates.Count == 0)
            {
                return;
            }

            var args = new SchedulerQueryAppointmentsEventArgs() { VisibleDates = new System.Collections.ObjectModel.ReadOnlyCollection<DateTime>(GetSchedulerVisibleDates(visibleDates, View)) };
            QueryAppointments?.Invoke(this, args);
            if (QueryAppointmentsCommand != null && QueryAppointmentsCommand.CanExecute(args))
            {
                QueryAppointmentsCommand.Execute(args);
            }

            if (!ShowBusyIndicator || this.schedulerBusyIndicator == null)
            {
                return;
            }

            this.schedulerBusyIndicator.IsVisible = true;
            await IsBusy();
            this.schedulerBusyIndicator.IsVisible = false;
        }

        #endregion

        #region Appointments

        /// <summary>
        /// Gives an appointment the background mapped from its custom object, or keeps its own.
        /// </summary>
        private void UpdateSchedulerAppointmentBackground(SchedulerAppointment appointment)
        {
            if (Brush.IsNullOrEmpty(appointment.Background))
            {
                appointment.Background = new SolidColorBrush(Color.FromArgb("#FF8551F2"));
            }
        }

        /// <summary>
        /// Watches the resource ids of an appointment, so a change to them reaches the scheduler.
        /// </summary>
        private void WireAppointmentResourceIdsChangedEvent(SchedulerAppointment appointment)
        {
            var resourceIds = appointment.ResourceIds;
            var key = appointment.DataItem ?? appointment;
            if (resourceIds == null)
            {
                return;
            }

            appResourceCollection[key] = resourceIds;
            resourceIds.CollectionChanged -= OnAppointmentResourceIDCollectionChanged;
            resourceIds.CollectionChanged += OnAppointmentResourceIDCollectionChanged;
        }

        /// <summary>
        /// Stops watching the resource ids of the appointment or custom object.
        /// </summary>
        private void UnWireApponitmentResourceIdsChangedEvent(object appointment)
        {
            if (appointment != null && appResourceCollection.TryGetValue(appointment, out var resourceIds))
            {
                resourceIds.CollectionChanged -= OnAppointmentResourceIDCollectionChanged;
                appResourceCollection.Remove(appointment);
            }
        }

        /// <summary>
        /// Stops watching the recurrence exception dates of the appointment or custom object.
        /// </summary>
        private void UnWireExceptionDateCollectionChangedEvent(object appointment)
        {
            if (appointment != null && recurrenceAppointmentExceptionDates.TryGetValue(appointment, out var exceptionDates))
            {
                exceptionDates.CollectionChanged -= OnRecurrenceExceptionDatesCollectionChanged;
                recurrenceAppointmentExceptionDates.Remove(appointment);
            }
        }

        /// <summary>
        /// Brings an appointment's actual exception dates in step with its exception date
        /// collection, and shows the change.
        /// </summary>
        private void UpdateExceptionDatesAppointments(object editedAppointment, DateTime? newDate, DateTime? oldDate, System.Collections.Specialized.NotifyCollectionChangedAction action)
        {
            var appointment = editedAppointment as SchedulerAppointment ?? appointments.FirstOrDefault(app => app.DataItem == editedAppointment);
            if (appointment == null)
            {
                return;
            }

            if (action == System.Collections.Specialized.NotifyCollectionChangedAction.Add && newDate != null)
            {
                appointment.ActualRecurrenceExceptionDates.Add(AppointmentHelper.ConvertTimeToAppointmentTimeZone(newDate.Value.Date, TimeZoneInfo.Local, TimeZone));
            }
            else if (action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                appointment.ActualRecurrenceExceptionDates.Clear();
            }
            else
            {
                UpdateActualExceptionDates(action, appointment, newDate?.Date, oldDate?.Date);
            }

            (this as IScheduler).UpdateVisibleAppointment();
        }

        /// <summary>
        /// Adds a changed occurrence's item to the appointments source.
        /// </summary>
        private void AddChangedOcurrenceAppointment(object item, IEnumerable source)
        {
            if (source is IList list)
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Removes the item from the appointments source.
        /// </summary>
        private void RemoveAppointment(object item, IEnumerable source)
        {
            if (source is IList list && list.Contains(item))
            {
                list.Remove(item);
            }
        }

        /// <summary>
        /// Shows an added, removed or replaced appointment in the current view.
        /// </summary>
        private void AppointmentCollectionChanged(SchedulerAppointment? appointment, System.Collections.Specialized.NotifyCollectionChangedAction action, SchedulerAppointment? oldAppointment)
        {
            if (SuspendAppointmentUpdate)
            {
                return;
            }

            if (View == SchedulerView.Agenda)
            {
                AgendaAppointmentCollectionChanged(appointment, action, oldAppointment);
                return;
            }

            (this as IScheduler).UpdateVisibleAppointment();
        }

        /// <summary>
        /// Shows an appointment change in the agenda view.
        /// </summary>
        private void AgendaAppointmentCollectionChanged(SchedulerAppointment? appointment, System.Collections.Specialized.NotifyCollectionChangedAction action, SchedulerAppointment? oldAppointment)
        {
            UpdateAgendaView();
        }

        /// <summary>
        /// Shows a changed appointment property in the current view.
        /// </summary>
        private void AppointmentPropertyChanged(SchedulerAppointment appointment, string propertyName, object? oldValue)
        {
            if (SuspendAppointmentUpdate)
            {
                return;
            }

            if (View == SchedulerView.Agenda)
            {
                UpdateAgendaView();
                return;
            }

            (this as IScheduler).UpdateVisibleAppointment();
        }

        /// <summary>
        /// Lays the agenda view out again with the current appointments.
        /// </summary>
        private void UpdateAgendaView()
        {
            agendaScrollView?.UpdateAgendaViewSettings();
        }

        /// <inheritdoc/>
        void IScheduler.UpdateVisibleAppointment()
        {
            if (visibleDates.Count == 0)
            {
                return;
            }

            visibleAppointments = ((ISchedulerViewInfo)this).GetVisibleAppointments(visibleDates);
            customScrollLayout?.UpdateVisibleAppointment(visibleAppointments);
            agendaScrollView?.UpdateAgendaViewSettings();
        }

        #endregion

        #region Property changed methods

        private static void OnViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            if (scheduler.SchedulerLayout.Children.Count == 0)
            {
                return;
            }

            scheduler.OnSchedulerViewChanged((SchedulerView)oldValue, (SchedulerView)newValue);
        }

        private static void OnDisplayDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            // A date set by the scheduler's own navigation is already shown.
            if (scheduler.customScrollLayout == null || scheduler.internalDisplayDate == (DateTime)newValue)
            {
                return;
            }

            scheduler.internalDisplayDate = (DateTime)newValue;
            scheduler.customScrollLayout.UpdateViewChange(false);
        }

        private static void OnSelectedDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            scheduler.customScrollLayout?.UpdateSelection();
            if (scheduler.isInternalSelectionChange || scheduler.SchedulerLayout.Children.Count == 0)
            {
                return;
            }

            ((IAppointmentViewInfo)scheduler).TriggerSelectionChangedCommand(new SchedulerSelectionChangedEventArgs() { NewValue = (DateTime?)newValue, OldValue = (DateTime?)oldValue });
        }

        private static void OnMinMaxDateTimeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            scheduler.customScrollLayout?.UpdateViewChange(false);
            scheduler.headerLayout?.UpdateNavigationArrow();
            scheduler.headerLayout?.UpdateTodayButton();
        }

        private static void OnFirstDayOfWeekChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            scheduler.customScrollLayout?.UpdateViewChange(false);
            scheduler.verticalMonthViewHeader?.UpdateViewLayout();
        }

        private static void OnCalendarTypeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            scheduler.isRTLLayout = SchedulerViewHelper.IsRTL(scheduler, scheduler.CalendarType);
            scheduler.SchedulerLayout.UpdateFlowDirection(scheduler.isRTLLayout);
            scheduler.customScrollLayout?.UpdateViewChange(false);
            scheduler.headerLayout?.UpdateHeaderText();
        }

        private static void OnTimeZoneChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            if (scheduler.SchedulerLayout.Children.Count == 0)
            {
                return;
            }

            // The actual times of every appointment are read again in the new time zone.
            scheduler.GenerateSchedulerAppointments();
            (scheduler as IScheduler).UpdateVisibleAppointment();
        }

        private static void OnShowAllowedViewsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SfScheduler)?.headerLayout?.UpdateResponsiveView();
        }

        private static void OnAllowedViewsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            scheduler.headerLayout?.UpdateResponsiveView();
            scheduler.headerLayout?.UpdateComboBox();
            scheduler.allowedViewDropDown?.UpdateSelectedView();
        }

        private static void OnHeaderButtonsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            scheduler.headerLayout?.UpdateNavigationArrow();
            scheduler.headerLayout?.UpdateTodayButton();
            scheduler.headerLayout?.UpdatePopUpView();
            scheduler.headerLayout?.UpdateResponsiveView();
        }

        private static void OnCellBorderBrushChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            scheduler.UpdateCurrentMonthViewDrawable();
            scheduler.allowedViewDropDown?.UpdateStyle();
        }

        private static void OnTodayHighlightBrushChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            if (scheduler.View == SchedulerView.Agenda)
            {
                scheduler.agendaScrollView?.UpdateTodayStyle();
            }
            else
            {
                scheduler.customScrollLayout?.UpdateTodayStyles();
            }

            scheduler.headerLayout?.UpdateHeaderTextStyle();
        }

        private static void OnTodayTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            SchedulerViewHelper.SetParent((Element)oldValue, (Element)newValue, scheduler);
            if (oldValue is SchedulerTextStyle oldStyle)
            {
                oldStyle.PropertyChanged -= scheduler.OnTodayTextStylePropertyChanged;
            }

            if (newValue is SchedulerTextStyle newStyle)
            {
                newStyle.PropertyChanged += scheduler.OnTodayTextStylePropertyChanged;
            }

            scheduler.OnTodayTextStylePropertyChanged(scheduler, new System.ComponentModel.PropertyChangedEventArgs(nameof(TodayTextStyle)));
        }

        private static void OnDisabledDateStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            if (oldValue is SchedulerTextStyle oldStyle)
            {
                SchedulerViewHelper.SetParent(oldStyle, null!, scheduler);
                oldStyle.PropertyChanged -= scheduler.OnDisabledDateTextStylePropertyChanged;
            }

            if (newValue is SchedulerTextStyle newStyle)
            {
                SchedulerViewHelper.SetParent(null!, newStyle, scheduler);
                newStyle.PropertyChanged += scheduler.OnDisabledDateTextStylePropertyChanged;
            }

            scheduler.customScrollLayout?.UpdateDisableDatesStyle();
        }

        private static void OnSelectedCellBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SfScheduler)?.customScrollLayout?.UpdateSelection();
        }

        private static void OnAppointmentTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            SchedulerViewHelper.SetParent((Element)oldValue, (Element)newValue, scheduler);
            if (oldValue is SchedulerTextStyle oldStyle)
            {
                oldStyle.PropertyChanged -= scheduler.OnAppointmentTextStylePropertyChanged;
            }

            if (newValue is SchedulerTextStyle newStyle)
            {
                newStyle.PropertyChanged += scheduler.OnAppointmentTextStylePropertyChanged;
            }

            scheduler.OnAppointmentTextStylePropertyChanged(scheduler, new System.ComponentModel.PropertyChangedEventArgs(nameof(AppointmentTextStyle)));
        }

        private static void OnAppointmentsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            if (oldValue != null)
            {
                scheduler.UnwireAppointmentsSourceCollectionChanged(oldValue);
            }

            // The appointments are built once the scheduler has its children; until then the
            // first query builds them.
            if (scheduler.SchedulerLayout.Children.Count == 0)
            {
                return;
            }

            scheduler.GenerateSchedulerAppointments();
            (scheduler as IScheduler).UpdateVisibleAppointment();
        }

        private static void OnAppointmentMappingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            if (scheduler.SchedulerLayout.Children.Count == 0 || scheduler.AppointmentsSource == null)
            {
                return;
            }

            scheduler.GenerateSchedulerAppointments();
            (scheduler as IScheduler).UpdateVisibleAppointment();
        }

        private static void OnShowBusyIndicatorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            if (!(bool)newValue && scheduler.schedulerBusyIndicator != null)
            {
                scheduler.schedulerBusyIndicator.IsVisible = false;
            }
        }

        private void OnDayViewSettingsPropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchedulerTimeSlotView.TimeRegions))
            {
                if (e.OldValue is System.Collections.ObjectModel.ObservableCollection<SchedulerTimeRegion> oldRegions)
                {
                    oldRegions.CollectionChanged -= OnDaysTimeRegionsCollectionChanged;
                }

                if (DaysView.TimeRegions != null)
                {
                    TimeRegionHelper.UpdateTimeRegions(TimeZone, DaysView.TimeRegions);
                    DaysView.TimeRegions.CollectionChanged += OnDaysTimeRegionsCollectionChanged;
                }
            }

            if (SchedulerViewHelper.IsVerticalTimeSlotView(View))
            {
                customScrollLayout?.UpdateTimeSlotSettingsChange(e.PropertyName, false);
            }
        }

        private void OnDaysTimeRegionsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            TimeRegionHelper.UpdateTimeRegions(TimeZone, DaysView.TimeRegions);
            if (SchedulerViewHelper.IsVerticalTimeSlotView(View))
            {
                customScrollLayout?.UpdateTimeSlotSettingsChange(nameof(SchedulerTimeSlotView.TimeRegions), false);
            }
        }

        private void OnTimelineTimeRegionsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            TimeRegionHelper.UpdateTimeRegions(TimeZone, TimelineView.TimeRegions);
            if (SchedulerViewHelper.IsTimelineView(View))
            {
                customScrollLayout?.UpdateTimeSlotSettingsChange(nameof(SchedulerTimeSlotView.TimeRegions), true);
            }
        }

        private void OnMonthViewSettingsPropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchedulerMonthView.NavigationDirection))
            {
                OnSchedulerViewChanged(View, View);
                return;
            }

            if (e.PropertyName == nameof(SchedulerMonthView.AppointmentDisplayMode))
            {
                UpdateAppointmentIndicatorCountChanged();
            }

            customScrollLayout?.UpdateMonthViewSettingsChange(e.PropertyName == nameof(SchedulerMonthView.ViewHeaderSettings), e.PropertyName == nameof(SchedulerMonthView.CellStyle));
        }

        private void OnAgendaViewSettingsChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            UpdateAgendaView();
        }

        private void OnAgendaMonthSettingsChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            UpdateAgendaView();
        }

        private void OnAgendaWeekSettingsChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            UpdateAgendaView();
        }

        private void OnAgendaDaySettingsChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            UpdateAgendaView();
        }

        private void OnAgendaTextStyleChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateAgendaView();
        }

        #endregion

        #region Interface members

        /// <inheritdoc/>
        List<SchedulerAppointment>? IReminderInfo.Appointments => appointments;

        /// <summary>
        /// Raises ReminderAlertOpening for the reminders that are due.
        /// </summary>
        void IReminderInfo.RaiseReminderAlertOpening(ReminderAlertOpeningEventArgs args)
        {
            ReminderAlertOpening?.Invoke(this, args);
        }

        /// <inheritdoc/>
        bool ISchedulerViewInfo.IsRTLLayout => isRTLLayout;

        /// <inheritdoc/>
        bool IHeader.IsRTLLayout => isRTLLayout;

        /// <inheritdoc/>
        bool IAgendaViewInfo.IsRTLLayout => isRTLLayout;

        /// <inheritdoc/>
        SchedulerMonthNavigationDirection ISchedulerViewInfo.NavigationDirection => MonthView.NavigationDirection;

        /// <inheritdoc/>
        List<DateTime> ISchedulerViewInfo.VisibleDates => visibleDates;

        /// <inheritdoc/>
        DragAndDropController? ISchedulerViewInfo.DragAndDropController => dragAndDropController;

        /// <inheritdoc/>
        List<SchedulerResource>? IResourceViewInfo.SchedulerResources => resourceManager?.Resources;

        /// <summary>
        /// Moves the selected date with the arrow keys (a day sideways, a week up or down in the
        /// month view; a time slot in the timeline views), the view following the selection, and
        /// switches views with the view keys.
        /// </summary>
        void ISchedulerViewInfo.ProcessKeyDown(Syncfusion.Maui.Core.Internals.KeyEventArgs e)
        {
            KeyNavigationHelper.ProcessViewNavigation(this, e);
            if (e.Handled)
            {
                return;
            }

            var selectedDate = SelectedDate ?? DisplayDate.Date;
            var timeInterval = SchedulerViewHelper.GetTimeSlotSettings(this).TimeInterval.TotalMinutes;
            DateTime? date;
            if (View == SchedulerView.Month)
            {
                date = KeyNavigationHelper.GetMonthKeyNavigationDate(this, e, selectedDate);
            }
            else if (SchedulerViewHelper.IsTimelineView(View))
            {
                date = KeyNavigationHelper.GetTimelineKeyNavigationDate(this, e, selectedDate, timeInterval);
            }
            else if (View == SchedulerView.Agenda)
            {
                return;
            }
            else
            {
                date = KeyNavigationHelper.GetDaysKeyNavigationDate(this, e, selectedDate, timeInterval, visibleDates, null!).Item1;
            }

            if (date == null || date.Value < MinimumDateTime || date.Value > MaximumDateTime)
            {
                return;
            }

            SelectedDate = date;
            if (visibleDates.Count > 0 && (date.Value.Date < visibleDates[0].Date || date.Value.Date > visibleDates[visibleDates.Count - 1].Date))
            {
                DisplayDate = date.Value;
            }

            e.Handled = true;
        }

        /// <inheritdoc/>
        List<SchedulerAppointment>? IScheduler.GetAppointments()
        {
            return appointments;
        }

        /// <summary>
        /// Takes the dates the view now shows: finds their appointments, updates the header and the
        /// display date, raises ViewChanged and asks for the appointments through QueryAppointments.
        /// </summary>
        List<SchedulerAppointment> ISchedulerViewInfo.UpdateVisibleDates(List<DateTime> dates)
        {
            var oldDates = visibleDates;
            visibleDates = dates;
            visibleAppointments = dates.Count > 0 ? ((ISchedulerViewInfo)this).GetVisibleAppointments(dates) : new List<SchedulerAppointment>();
            headerLayout?.UpdateHeaderText();
            verticalMonthViewHeader?.UpdateViewLayout();
            UpdateDisplayDateValue();
            if (((IAppointmentViewInfo)this).CanRaiseViewChangedCommand())
            {
                ((IAppointmentViewInfo)this).TriggerViewChangedCommand(new SchedulerViewChangedEventArgs()
                {
                    NewView = View,
                    OldView = View,
                    NewVisibleDates = new System.Collections.ObjectModel.ReadOnlyCollection<DateTime>(GetSchedulerVisibleDates(dates, View)),
                    OldVisibleDates = new System.Collections.ObjectModel.ReadOnlyCollection<DateTime>(GetSchedulerVisibleDates(oldDates, View)),
                });
            }

            QueryVisibleAppointments();
            return visibleAppointments;
        }

        /// <summary>
        /// Shows the previous month, or the previous days of the other views, unless the minimum
        /// date is already visible.
        /// </summary>
        void IHeader.MoveToPreviousView()
        {
            if (visibleDates.Count == 0 || !SchedulerViewHelper.IsValidPreviousDatesNavigation(visibleDates, View, SchedulerViewHelper.GetNumberOfVisibleWeeks(MonthView), MinimumDateTime))
            {
                return;
            }

            DisplayDate = GetNavigationDate(-1);
        }

        /// <summary>
        /// Shows the next month, or the next days of the other views, unless the maximum date is
        /// already visible.
        /// </summary>
        void IHeader.MoveToNextView()
        {
            if (visibleDates.Count == 0 || !SchedulerViewHelper.IsValidNextDatesNavigation(visibleDates, View, SchedulerViewHelper.GetNumberOfVisibleWeeks(MonthView), MaximumDateTime))
            {
                return;
            }

            DisplayDate = GetNavigationDate(1);
        }

        /// <summary>
        /// Gets the display date one view before (-1) or after (1) the visible dates.
        /// </summary>
        private DateTime GetNavigationDate(int direction)
        {
            if (View == SchedulerView.Month && SchedulerViewHelper.GetNumberOfVisibleWeeks(MonthView) == 6)
            {
                var currentMonth = visibleDates[visibleDates.Count / 2];
                return new DateTime(currentMonth.Year, currentMonth.Month, 1).AddMonths(direction);
            }

            if (View == SchedulerView.TimelineMonth)
            {
                return new DateTime(visibleDates[0].Year, visibleDates[0].Month, 1).AddMonths(direction);
            }

            var days = View == SchedulerView.WorkWeek || View == SchedulerView.TimelineWorkWeek ? 7 : visibleDates.Count;
            return SchedulerViewHelper.GetDisplayDate(visibleDates[0].AddDays(direction * days), MinimumDateTime, MaximumDateTime);
        }

        /// <inheritdoc/>
        void ISchedulerViewInfo.RemoveHeaderButtonFocus()
        {
            focusedHeaderButton?.Unfocus();
            focusedHeaderButton = null;
        }

        /// <inheritdoc/>
        bool IAppointmentViewInfo.CanRaiseViewChangedCommand()
        {
            return ViewChanged != null;
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.TriggerViewChangedCommand(SchedulerViewChangedEventArgs args)
        {
            ViewChanged?.Invoke(this, args);
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.TriggerSelectionChangedCommand(SchedulerSelectionChangedEventArgs args)
        {
            SelectionChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Raises Tapped and runs TappedCommand with the tapped date and appointments, then selects
        /// the tapped date.
        /// </summary>
        void ISchedulerTouchGesture.OnTappedCallBack(SchedulerTappedEventArgs args, bool isAppointmentTapped)
        {
            args.Appointments = GetTappedAppointmentCollection(args.Appointments);
            Tapped?.Invoke(this, args);
            if (TappedCommand != null && TappedCommand.CanExecute(args))
            {
                TappedCommand.Execute(args);
            }

            UpdateSelectedDate(args);
        }

        /// <inheritdoc/>
        void IHeader.OnDoubleTappedCallBack(SchedulerDoubleTappedEventArgs args)
        {
            DoubleTapped?.Invoke(this, args);
        }

        /// <inheritdoc/>
        void IHeader.OnLongPressedCallBack(SchedulerLongPressedEventArgs args)
        {
            LongPressed?.Invoke(this, args);
        }

        /// <summary>
        /// Raises the tap, double tap or long press on a date of the given element.
        /// </summary>
        void IInteractionInfo.TriggerSchedulerInteractionEvent(bool isTapped, int tapCount, DateTime? date, SchedulerElement element)
        {
            if (!isTapped)
            {
                ((IHeader)this).OnLongPressedCallBack(new SchedulerLongPressedEventArgs() { Date = date, Element = element });
            }
            else if (tapCount == 1)
            {
                ((ISchedulerTouchGesture)this).OnTappedCallBack(new SchedulerTappedEventArgs() { Date = date, Element = element }, false);
            }
            else if (tapCount == 2)
            {
                ((IHeader)this).OnDoubleTappedCallBack(new SchedulerDoubleTappedEventArgs() { Date = date, Element = element });
            }
        }

        /// <summary>
        /// Keeps the date the header shows, so the header's drop-down calendar opens on it.
        /// </summary>
        void IHeader.UpdateHeaderDisplayDate(DateTime date)
        {
            headerDisplayDate = date;
            calendarViewDropDown?.UpdateDisplayDate(date);
        }

        /// <summary>
        /// Shows today.
        /// </summary>
        void IHeader.MoveToToday()
        {
            DisplayDate = DateTime.Today;
        }

        /// <summary>
        /// Adds the hidden drop-down that lists the allowed views.
        /// </summary>
        void IHeader.AddAllowedViewsDropDown()
        {
            if (allowedViewDropDown != null || AllowedViews == SchedulerViews.Default)
            {
                return;
            }

            allowedViewDropDown = new DropDownLayout(this) { IsVisible = false };
            SchedulerLayout.Add(allowedViewDropDown);
        }

        /// <summary>
        /// Shows the drop-down of the allowed views.
        /// </summary>
        void IHeader.OpenAllowedViews()
        {
            ((IHeader)this).AddAllowedViewsDropDown();
            if (allowedViewDropDown != null)
            {
                allowedViewDropDown.UpdateSelectedView();
                allowedViewDropDown.IsVisible = true;
            }
        }

        /// <summary>
        /// Adds the hidden drop-down calendar of the header's date picker.
        /// </summary>
        void IHeader.AddCalendarViewDropDown()
        {
            if (calendarViewDropDown != null || !ShowDatePickerButton)
            {
                return;
            }

            calendarViewDropDown = new CalendarDropDownLayout(this, headerDisplayDate ?? DisplayDate) { IsVisible = false };
            SchedulerLayout.Add(calendarViewDropDown);
        }

        /// <summary>
        /// Shows the drop-down calendar of the header's date picker.
        /// </summary>
        void IHeader.OpenCalendarView()
        {
            ((IHeader)this).AddCalendarViewDropDown();
            if (calendarViewDropDown != null)
            {
                calendarViewDropDown.IsVisible = true;
            }
        }

        /// <summary>
        /// Hides the drop-down calendar of the header's date picker.
        /// </summary>
        void IHeader.CloseCalendarView()
        {
            if (calendarViewDropDown != null)
            {
                calendarViewDropDown.IsVisible = false;
            }
        }

        /// <summary>
        /// Shows the resources where the view and its settings call for them: in a drawer on a
        /// phone's horizontal resource view, beside the timeline views otherwise.
        /// </summary>
        void IResourceViewInfo.UpdateResourceLayout(SchedulerView oldView)
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
            {
                AddNavigationDrawer();
                AddNavigationHeader();
            }
            else
            {
                RemoveNavigationDrawer();
                RemoveNavigationHeader();
            }

            if (ResourceViewHelper.CanShowResourceView(this) && SchedulerViewHelper.IsTimelineView(View))
            {
                AddTimelineResourceHeaderLayout();
            }
            else if (resourceHeaderControl != null && !SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
            {
                RemoveTimelineResourceHeaderLayout();
            }
        }

        /// <summary>
        /// Shows changed resource settings in the resource header, the view and the appointments.
        /// </summary>
        void IResourceViewInfo.UpdateResourceViewSettingsChanged(bool updateResourceHeader, bool updateViewLayout, bool updateAppointments)
        {
            if (updateResourceHeader)
            {
                resourceHeaderControl?.InvalidateLayoutMeasure();
            }

            if (updateViewLayout)
            {
                customScrollLayout?.UpdateResourceSettingsChange();
            }

            if (updateAppointments)
            {
                (this as IScheduler).UpdateVisibleAppointment();
            }
        }

        #endregion

        #region Content view

        /// <inheritdoc/>
        IView? IContentView.PresentedContent => this.SchedulerLayout;

        /// <inheritdoc/>
        Size IContentView.CrossPlatformMeasure(double widthConstraint, double heightConstraint)
        {
            // The children are added on the first measure, once the properties set after the
            // constructor (XAML, bindings) have their values.
            if (this.SchedulerLayout.Children.Count == 0)
            {
                this.AddSchedulerChildren();
            }

            var width = double.IsFinite(widthConstraint) ? widthConstraint : this.minWidth;
            var height = double.IsFinite(heightConstraint) ? heightConstraint : this.minHeight;
            this.availableSize = new Size(width, height);
            this.SchedulerLayout.Measure(width, height);
            return this.availableSize;
        }

        /// <inheritdoc/>
        Size ICrossPlatformLayout.CrossPlatformArrange(Rect bounds)
        {
            return ((IContentView)this).CrossPlatformArrange(bounds);
        }

        /// <inheritdoc/>
        Size ICrossPlatformLayout.CrossPlatformMeasure(double widthConstraint, double heightConstraint)
        {
            return ((IContentView)this).CrossPlatformMeasure(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        Size IContentView.CrossPlatformArrange(Rect bounds)
        {
            this.SchedulerLayout.Arrange(new Rect(0, 0, bounds.Width, bounds.Height));
            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            var size = ((IContentView)this).CrossPlatformMeasure(widthConstraint, heightConstraint);
            this.DesiredSize = size;
            return size;
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Rect bounds)
        {
            this.Frame = bounds;
            return ((IContentView)this).CrossPlatformArrange(bounds);
        }

        #endregion

        #region Theme

        /// <inheritdoc/>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <inheritdoc/>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion
    }
}
