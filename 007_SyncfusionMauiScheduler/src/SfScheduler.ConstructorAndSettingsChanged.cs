/*
 * Builds the scheduler control and reacts when one of its replaceable settings objects is swapped:
 * the days, timeline, month and agenda views, the week number style, the header and the resource
 * view. Each settings-swap handler does the same steps in order. It reparents the old and new
 * objects through SchedulerViewHelper.SetParent and returns early if the layout it would refresh
 * has not been created. It then detaches the scheduler's listeners from the old object and its
 * nested styles, attaches the same listeners to the new one, and asks the matching layout to
 * redraw. The fields hold appointment, visible-date and size state that the other partial parts of
 * the class share. UpdateSchedulerView moves View back into AllowedViews when the current view is
 * not allowed.
 */
namespace Syncfusion.Maui.Scheduler
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Maui.Themes;

    public partial class SfScheduler : View, IContentView, IPadding, IHeader, ISchedulerTouchGesture, ISchedulerCommon, IWeekHeader, IScheduler, ISchedulerViewInfo, IViewHeader, IDragAndDropInfo, IReminderInfo, IAppointmentViewInfo, IInteractionInfo, IResourceViewInfo, ISchedulerKeyListener, IResourceViewMobileInteraction, IAgendaViewInfo, IParentThemeElement, ISafeAreaView
    {
        #region Fields

        /// <summary>
        /// Holds the recurrence exception dates of the appointments.
        /// </summary>
        private Dictionary<object, ObservableCollection<DateTime>> recurrenceAppointmentExceptionDates = new Dictionary<object, ObservableCollection<DateTime>>();

        /// <summary>
        /// Holds the resource collection of the appointments.
        /// </summary>
        private Dictionary<object, ObservableCollection<object>> appResourceCollection = new Dictionary<object, ObservableCollection<object>>();

        /// <summary>
        /// Holds the scheduler appointments.
        /// </summary>
        private List<SchedulerAppointment> appointments = new List<SchedulerAppointment>();

        /// <summary>
        /// The minimum height of the scheduler.
        /// </summary>
        private readonly double minHeight = 300;

        /// <summary>
        /// The minimum width of the scheduler.
        /// </summary>
        private readonly double minWidth = 300;

        /// <summary>
        /// Indicates whether the scheduler is busy.
        /// </summary>
        private bool isBusy = false;

        /// <summary>
        /// Holds the visible dates of the scheduler.
        /// </summary>
        private List<DateTime> visibleDates = new List<DateTime>();

        /// <summary>
        /// Holds the visible appointments of the scheduler.
        /// </summary>
        private List<SchedulerAppointment> visibleAppointments = new List<SchedulerAppointment>();

        /// <summary>
        /// Holds the available size of the scheduler.
        /// </summary>
        private Size availableSize = Size.Zero;

        /// <summary>
        /// Indicates whether the safe area is ignored.
        /// </summary>
        private bool ignoreSafeArea = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SfScheduler"/> class.
        /// </summary>
        public SfScheduler()
        {
            // LicenseHelper Used to register the syncfusion license    
            if (!SchedulerViewHelper.IsSmartScheduler(this as IAiAssistViewLayout))
            {
                // Validation runs unless SchedulerViewHelper.IsSmartScheduler reports this
                // instance as the smart variant. The `as` cast passes null to that check whenever
                // this object does not implement IAiAssistViewLayout.
                Syncfusion.Maui.Core.LicenseHelper.ValidateLicense(this);
            }

            // Theme resources are set up first in the constructor, before the settings objects are
            // parented and before the root layout is built.
            this.InitializeThemeResources();

            // This runs before SchedulerLayout is assigned. The settings handlers in this file
            // guard on layout fields, so settings work done at this stage does not reach a layout
            // refresh.
            this.SetSettingsParent();
            // The default predicate accepts every date, so no day is excluded from selection until
            // the caller supplies a different predicate.
            this.SelectableDayPredicate = date => true;
            // The root stack layout receives the header height as it is at this moment. Later
            // header height changes reach it through UpdateHeaderHeight in
            // OnHeaderSettingsChanged. Setting Parent to this makes the scheduler its logical
            // parent.
            this.SchedulerLayout = new SchedulerVerticalStackLayout(this.HeaderView.Height, this) { Parent = this };

            // This call comes after SchedulerLayout is assigned, so the layout already exists when
            // logical children are added.
            AddLogicalChildren();
        }

        #endregion

        #region Interface Properties

        /// <inheritdoc/>
        bool ISafeAreaView.IgnoreSafeArea => ignoreSafeArea;

        /// <inheritdoc/>
        Thickness IPadding.Padding => new Thickness(0);

        /// <inheritdoc/>
        Color ISchedulerCommon.SchedulerHoverColor => SchedulerHoverColor;

        /// <inheritdoc/>
        Color ISchedulerViewInfo.MoreAppointmentIndicatorColor => MoreAppointmentIndicatorColor;

        /// <inheritdoc/>
        Color ISchedulerCommon.AgendaViewAppointmentTextColor => AgendaViewAppointmentTextColor;

        /// <inheritdoc/>
        List<DateTime> IHeader.VisibleDates => visibleDates;

        /// <inheritdoc/>
        SchedulerMonthNavigationDirection IHeader.NavigationDirection => MonthView.NavigationDirection;

        /// <inheritdoc/>
        int IHeader.DaysViewNumberOfVisibleDays => DaysView.NumberOfVisibleDays;

        /// <inheritdoc/>
        int IHeader.TimelineViewNumberOfVisibleDays => TimelineView.NumberOfVisibleDays;

        /// <inheritdoc/>
        int IHeader.NumberOfVisibleWeeks => SchedulerViewHelper.GetNumberOfVisibleWeeks(MonthView);

        /// <inheritdoc/>
        bool ISchedulerCommon.IsRTLLayout => isRTLLayout;

        /// <inheritdoc/>
        object IContentView.Content => this.SchedulerLayout;

        #endregion

        #region Property Changed Methods

        /// <summary>
        /// Invoked when the days view settings are changed.
        /// </summary>
        /// <param name="bindable">The scheduler.</param>
        /// <param name="oldValue">The old days view settings.</param>
        /// <param name="newValue">The new days view settings.</param>
        private static void OnDayViewSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The `as` cast yields null when the bindable is not an SfScheduler; that case is
            // handled by the guard two lines below.
            var scheduler = bindable as SfScheduler;
            // Reparenting happens before the null and layout guard. The old and new settings
            // objects are therefore reparented even when there is no layout to refresh yet. The
            // direct (Element) casts accept null values.
            SchedulerViewHelper.SetParent((Element)oldValue, (Element)newValue, scheduler);
            // If customScrollLayout has not been created yet, the method returns before any event
            // wiring. No listeners are attached here for a days view assigned at that stage.
            if (scheduler is null || scheduler.customScrollLayout is null)
            {
                return;
            }

            // The pattern match also skips this block when oldValue is null, as on a first
            // assignment. Detaching stops changes on the replaced object from redrawing this
            // scheduler and keeps handlers from stacking up across swaps.
            if (oldValue is SchedulerDaysView oldDayView)
            {
                oldDayView.SchedulerPropertyChanged -= scheduler.OnDayViewSettingsPropertyChanged;

                // Each nested style object may be null and is checked on its own, so a view
                // without a time ruler text style still has its other listeners handled.
                if (oldDayView.TimeRulerTextStyle is not null)
                {
                    oldDayView.TimeRulerTextStyle.PropertyChanged -= scheduler.OnDayTimeRulerTextStyleChanged;
                }

                if (oldDayView.ViewHeaderSettings is not null)
                {
                    // The header settings get their own listener. Their two text styles below
                    // share one handler, so a change to either style refreshes the view header the
                    // same way.
                    oldDayView.ViewHeaderSettings.SchedulerPropertyChanged -= scheduler.OnDayViewHeaderPropertyChanged;

                    if (oldDayView.ViewHeaderSettings.DayTextStyle is not null)
                    {
                        oldDayView.ViewHeaderSettings.DayTextStyle.PropertyChanged -= scheduler.OnDayViewHeaderTextStyleChanged;
                    }

                    if (oldDayView.ViewHeaderSettings.DateTextStyle is not null)
                    {
                        oldDayView.ViewHeaderSettings.DateTextStyle.PropertyChanged -= scheduler.OnDayViewHeaderTextStyleChanged;
                    }
                }

                // Time region collection changes are tracked separately from property changes,
                // because adding or removing a region changes the slots without raising a property
                // change on the view.
                if (oldDayView.TimeRegions is not null)
                {
                    oldDayView.TimeRegions.CollectionChanged -= scheduler.OnDaysTimeRegionsCollectionChanged;
                }
            }

            // This block attaches exactly the handlers the detach block removes. A later swap can
            // then unhook the same set without leaving any listener behind.
            if (newValue is SchedulerDaysView newDayView)
            {
                newDayView.SchedulerPropertyChanged += scheduler.OnDayViewSettingsPropertyChanged;

                if (newDayView.TimeRulerTextStyle is not null)
                {
                    newDayView.TimeRulerTextStyle.PropertyChanged += scheduler.OnDayTimeRulerTextStyleChanged;
                }

                if (newDayView.ViewHeaderSettings is not null)
                {
                    newDayView.ViewHeaderSettings.SchedulerPropertyChanged += scheduler.OnDayViewHeaderPropertyChanged;

                    if (newDayView.ViewHeaderSettings.DayTextStyle is not null)
                    {
                        // The day and date text styles are both routed to
                        // OnDayViewHeaderTextStyleChanged.
                        newDayView.ViewHeaderSettings.DayTextStyle.PropertyChanged += scheduler.OnDayViewHeaderTextStyleChanged;
                    }

                    if (newDayView.ViewHeaderSettings.DateTextStyle is not null)
                    {
                        newDayView.ViewHeaderSettings.DateTextStyle.PropertyChanged += scheduler.OnDayViewHeaderTextStyleChanged;
                    }
                }

                if (newDayView.TimeRegions is not null)
                {
                    // After this subscription, edits to the new view's TimeRegions collection
                    // reach the scheduler. The block above removed the same subscription from the
                    // old collection.
                    newDayView.TimeRegions.CollectionChanged += scheduler.OnDaysTimeRegionsCollectionChanged;
                }
            }

            // The slots are redrawn only when a vertical time-slot view is showing. For any other
            // view the new settings are only wired here and take effect when such a view is
            // displayed.
            if (!SchedulerViewHelper.IsVerticalTimeSlotView(scheduler.View))
            {
                return;
            }

            // The timeline handler calls the same update with true instead of false.
            scheduler.customScrollLayout.UpdateTimeSlotSettingsChange(null, false);
        }

        /// <summary>
        /// Invoked when the timeline view settings are changed.
        /// </summary>
        /// <param name="bindable">The scheduler.</param>
        /// <param name="oldValue">The old timeline view settings.</param>
        /// <param name="newValue">The new timeline view settings.</param>
        private static void OnTimelineViewSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Same sequence as the days view handler: reparent, guard on customScrollLayout,
            // detach, attach, refresh.
            var scheduler = bindable as SfScheduler;
            SchedulerViewHelper.SetParent((Element)oldValue, (Element)newValue, scheduler);
            // With no scroll layout yet, this returns before listeners are attached to the new
            // timeline view.
            if (scheduler is null || scheduler.customScrollLayout is null)
            {
                return;
            }

            // Unhooks the property, time ruler style, view header and time region listeners from
            // the replaced timeline view, checking each nested object for null.
            if (oldValue is SchedulerTimelineView oldTimelineView)
            {
                oldTimelineView.SchedulerPropertyChanged -= scheduler.OnTimelineViewSettingsPropertyChanged;

                if (oldTimelineView.TimeRulerTextStyle is not null)
                {
                    oldTimelineView.TimeRulerTextStyle.PropertyChanged -= scheduler.OnTimelineTimeRulerTextStyleChanged;
                }

                if (oldTimelineView.ViewHeaderSettings is not null)
                {
                    oldTimelineView.ViewHeaderSettings.SchedulerPropertyChanged -= scheduler.OnTimelineViewHeaderPropertyChanged;

                    if (oldTimelineView.ViewHeaderSettings.DayTextStyle is not null)
                    {
                        oldTimelineView.ViewHeaderSettings.DayTextStyle.PropertyChanged -= scheduler.OnTimelineViewHeaderTextStyleChanged;
                    }

                    if (oldTimelineView.ViewHeaderSettings.DateTextStyle is not null)
                    {
                        oldTimelineView.ViewHeaderSettings.DateTextStyle.PropertyChanged -= scheduler.OnTimelineViewHeaderTextStyleChanged;
                    }
                }

                if (oldTimelineView.TimeRegions is not null)
                {
                    oldTimelineView.TimeRegions.CollectionChanged -= scheduler.OnTimelineTimeRegionsCollectionChanged;
                }
            }

            // Attaches the same timeline handlers to the new view so that a later swap can remove
            // them symmetrically.
            if (newValue is SchedulerTimelineView newTimelineView)
            {
                newTimelineView.SchedulerPropertyChanged += scheduler.OnTimelineViewSettingsPropertyChanged;

                if (newTimelineView.TimeRulerTextStyle is not null)
                {
                    newTimelineView.TimeRulerTextStyle.PropertyChanged += scheduler.OnTimelineTimeRulerTextStyleChanged;
                }

                if (newTimelineView.ViewHeaderSettings is not null)
                {
                    newTimelineView.ViewHeaderSettings.SchedulerPropertyChanged += scheduler.OnTimelineViewHeaderPropertyChanged;

                    if (newTimelineView.ViewHeaderSettings.DayTextStyle is not null)
                    {
                        // Like the days view, the day and date text styles share one header text
                        // style handler.
                        newTimelineView.ViewHeaderSettings.DayTextStyle.PropertyChanged += scheduler.OnTimelineViewHeaderTextStyleChanged;
                    }

                    if (newTimelineView.ViewHeaderSettings.DateTextStyle is not null)
                    {
                        newTimelineView.ViewHeaderSettings.DateTextStyle.PropertyChanged += scheduler.OnTimelineViewHeaderTextStyleChanged;
                    }
                }

                if (newTimelineView.TimeRegions is not null)
                {
                    // Time region edits are tracked through CollectionChanged, separately from
                    // property changes.
                    newTimelineView.TimeRegions.CollectionChanged += scheduler.OnTimelineTimeRegionsCollectionChanged;
                }
            }

            // The redraw is skipped unless a timeline view is current. The new settings are still
            // wired and take effect when a timeline view is shown.
            if (!SchedulerViewHelper.IsTimelineView(scheduler.View))
            {
                return;
            }

            // The true flag is what distinguishes this call from the days view handler's call.
            scheduler.customScrollLayout.UpdateTimeSlotSettingsChange(null, true);
        }

        /// <summary>
        /// Invoked when the month view settings are changed.
        /// </summary>
        /// <param name="bindable">The scheduler.</param>
        /// <param name="oldValue">The old month view settings.</param>
        /// <param name="newValue">The new month view settings.</param>
        private static void OnMonthViewSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Same structure as the other settings handlers, but the month view nests its styles
            // under CellStyle and has no time regions.
            var scheduler = bindable as SfScheduler;
            SchedulerViewHelper.SetParent((Element)oldValue, (Element)newValue, scheduler);
            if (scheduler is null || scheduler.customScrollLayout is null)
            {
                return;
            }

            // Detaches from the old month view, its cell style, the cell style's text styles and
            // the view header settings.
            if (oldValue is SchedulerMonthView oldMonthView)
            {
                oldMonthView.SchedulerPropertyChanged -= scheduler.OnMonthViewSettingsPropertyChanged;

                if (oldMonthView.CellStyle is not null)
                {
                    // CellStyle raises its own SchedulerPropertyChanged. Its three text styles are
                    // separate objects, each checked for null on its own.
                    oldMonthView.CellStyle.SchedulerPropertyChanged -= scheduler.OnMonthCellStylePropertyChanged;

                    if (oldMonthView.CellStyle.TextStyle is not null)
                    {
                        oldMonthView.CellStyle.TextStyle.PropertyChanged -= scheduler.OnMonthTextStylePropertyChanged;
                    }

                    if (oldMonthView.CellStyle.LeadingMonthTextStyle is not null)
                    {
                        // The leading and trailing month text styles share
                        // OnLeadingOrTrailingTextStyleChanged.
                        oldMonthView.CellStyle.LeadingMonthTextStyle.PropertyChanged -= scheduler.OnLeadingOrTrailingTextStyleChanged;
                    }

                    if (oldMonthView.CellStyle.TrailingMonthTextStyle is not null)
                    {
                        oldMonthView.CellStyle.TrailingMonthTextStyle.PropertyChanged -= scheduler.OnLeadingOrTrailingTextStyleChanged;
                    }
                }

                if (oldMonthView.ViewHeaderSettings is not null)
                {
                    // The month view header is wired only through DayTextStyle. Unlike the days
                    // and timeline headers, no DateTextStyle listener is handled here.
                    oldMonthView.ViewHeaderSettings.SchedulerPropertyChanged -= scheduler.OnMonthViewHeaderPropertyChanged;
                    if (oldMonthView.ViewHeaderSettings.DayTextStyle is not null)
                    {
                        oldMonthView.ViewHeaderSettings.DayTextStyle.PropertyChanged -= scheduler.OnMonthViewHeaderTextStyleChanged;
                    }
                }
            }

            // Attaches the same month handlers to the new view, mirroring the detach block so the
            // next swap removes them.
            if (newValue is SchedulerMonthView newMonthView)
            {
                newMonthView.SchedulerPropertyChanged += scheduler.OnMonthViewSettingsPropertyChanged;

                if (newMonthView.CellStyle is not null)
                {
                    newMonthView.CellStyle.SchedulerPropertyChanged += scheduler.OnMonthCellStylePropertyChanged;

                    if (newMonthView.CellStyle.TextStyle is not null)
                    {
                        newMonthView.CellStyle.TextStyle.PropertyChanged += scheduler.OnMonthTextStylePropertyChanged;
                    }

                    if (newMonthView.CellStyle.LeadingMonthTextStyle is not null)
                    {
                        newMonthView.CellStyle.LeadingMonthTextStyle.PropertyChanged += scheduler.OnLeadingOrTrailingTextStyleChanged;
                    }

                    if (newMonthView.CellStyle.TrailingMonthTextStyle is not null)
                    {
                        newMonthView.CellStyle.TrailingMonthTextStyle.PropertyChanged += scheduler.OnLeadingOrTrailingTextStyleChanged;
                    }
                }

                if (newMonthView.ViewHeaderSettings is not null)
                {
                    // Mirrors the detach above: the header settings plus DayTextStyle only.
                    newMonthView.ViewHeaderSettings.SchedulerPropertyChanged += scheduler.OnMonthViewHeaderPropertyChanged;
                    if (newMonthView.ViewHeaderSettings.DayTextStyle is not null)
                    {
                        newMonthView.ViewHeaderSettings.DayTextStyle.PropertyChanged += scheduler.OnMonthViewHeaderTextStyleChanged;
                    }
                }
            }

            // Unlike the days and timeline handlers, this refresh runs whatever View is currently
            // showing.
            scheduler.customScrollLayout.UpdateMonthViewSettingsChange(false, true);
        }

        /// <summary>
        /// Invoked when the agenda view settings are changed.
        /// </summary>
        /// <param name="bindable">The scheduler.</param>
        /// <param name="oldValue">The old agenda view settings.</param>
        /// <param name="newValue">The new agenda view settings.</param>
        private static void OnAgendaViewSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Follows the same pattern, but the agenda view is drawn by agendaScrollView rather
            // than customScrollLayout, so the guard checks that field.
            var scheduler = bindable as SfScheduler;
            SchedulerViewHelper.SetParent((Element)oldValue, (Element)newValue, scheduler);
            // If agendaScrollView has not been created, the method returns before any listener is
            // moved.
            if (scheduler is null || scheduler.agendaScrollView is null)
            {
                return;
            }

            if (oldValue is SchedulerAgendaView oldAgendaView)
            {
                // This is the instance event handler of the same name, not this static method; the
                // two differ in signature.
                oldAgendaView.SchedulerPropertyChanged -= scheduler.OnAgendaViewSettingsChanged;
                if (oldAgendaView.MonthHeaderSettings is not null)
                {
                    oldAgendaView.MonthHeaderSettings.SchedulerPropertyChanged -= scheduler.OnAgendaMonthSettingsChanged;
                    if (oldAgendaView.MonthHeaderSettings.TextStyle is not null)
                    {
                        // Every agenda text style, whether month header, week header, day header
                        // date and day, or no-events, shares OnAgendaTextStyleChanged. Only the
                        // settings objects themselves have distinct handlers.
                        oldAgendaView.MonthHeaderSettings.TextStyle.PropertyChanged -= scheduler.OnAgendaTextStyleChanged;
                    }
                }

                if (oldAgendaView.WeekHeaderSettings is not null)
                {
                    oldAgendaView.WeekHeaderSettings.SchedulerPropertyChanged -= scheduler.OnAgendaWeekSettingsChanged;
                    if (oldAgendaView.WeekHeaderSettings.TextStyle is not null)
                    {
                        oldAgendaView.WeekHeaderSettings.TextStyle.PropertyChanged -= scheduler.OnAgendaTextStyleChanged;
                    }
                }

                // The day header has two text styles, date and day. Each is checked for null and
                // detached separately.
                if (oldAgendaView.DayHeaderSettings is not null)
                {
                    oldAgendaView.DayHeaderSettings.SchedulerPropertyChanged -= scheduler.OnAgendaDaySettingsChanged;
                    if (oldAgendaView.DayHeaderSettings.DateTextStyle is not null)
                    {
                        oldAgendaView.DayHeaderSettings.DateTextStyle.PropertyChanged -= scheduler.OnAgendaTextStyleChanged;
                    }

                    if (oldAgendaView.DayHeaderSettings.DayTextStyle is not null)
                    {
                        oldAgendaView.DayHeaderSettings.DayTextStyle.PropertyChanged -= scheduler.OnAgendaTextStyleChanged;
                    }
                }

                // NoEventsTextStyle sits directly on the agenda view rather than under a header
                // settings object.
                if (oldAgendaView.NoEventsTextStyle is not null)
                {
                    oldAgendaView.NoEventsTextStyle.PropertyChanged -= scheduler.OnAgendaTextStyleChanged;
                }
            }

            // Attaches the handlers removed above to the new agenda view, settings object by
            // settings object.
            if (newValue is SchedulerAgendaView newAgendaView)
            {
                newAgendaView.SchedulerPropertyChanged += scheduler.OnAgendaViewSettingsChanged;
                if (newAgendaView.MonthHeaderSettings is not null)
                {
                    newAgendaView.MonthHeaderSettings.SchedulerPropertyChanged += scheduler.OnAgendaMonthSettingsChanged;
                    if (newAgendaView.MonthHeaderSettings.TextStyle is not null)
                    {
                        newAgendaView.MonthHeaderSettings.TextStyle.PropertyChanged += scheduler.OnAgendaTextStyleChanged;
                    }
                }

                if (newAgendaView.WeekHeaderSettings is not null)
                {
                    newAgendaView.WeekHeaderSettings.SchedulerPropertyChanged += scheduler.OnAgendaWeekSettingsChanged;
                    if (newAgendaView.WeekHeaderSettings.TextStyle is not null)
                    {
                        newAgendaView.WeekHeaderSettings.TextStyle.PropertyChanged += scheduler.OnAgendaTextStyleChanged;
                    }
                }

                if (newAgendaView.DayHeaderSettings is not null)
                {
                    // The day header settings listener is attached first. Its date and day text
                    // styles then get the shared text style handler.
                    newAgendaView.DayHeaderSettings.SchedulerPropertyChanged += scheduler.OnAgendaDaySettingsChanged;
                    if (newAgendaView.DayHeaderSettings.DateTextStyle is not null)
                    {
                        newAgendaView.DayHeaderSettings.DateTextStyle.PropertyChanged += scheduler.OnAgendaTextStyleChanged;
                    }

                    if (newAgendaView.DayHeaderSettings.DayTextStyle is not null)
                    {
                        newAgendaView.DayHeaderSettings.DayTextStyle.PropertyChanged += scheduler.OnAgendaTextStyleChanged;
                    }
                }

                if (newAgendaView.NoEventsTextStyle is not null)
                {
                    newAgendaView.NoEventsTextStyle.PropertyChanged += scheduler.OnAgendaTextStyleChanged;
                }
            }

            // The agenda refresh runs unconditionally once the scroll view exists, regardless of
            // the current View.
            scheduler.agendaScrollView.UpdateAgendaViewSettings();
        }

        /// <summary>
        /// Invoked when the week number style is changed.
        /// </summary>
        /// <param name="bindable">The scheduler.</param>
        /// <param name="oldValue">The old week number style.</param>
        /// <param name="newValue">The new week number style.</param>
        private static void OnWeekNumberStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Week number style swaps are reparented first, like the other settings objects.
            var scheduler = bindable as SfScheduler;
            SchedulerViewHelper.SetParent((Element)oldValue, (Element)newValue, scheduler);
            // The method returns before any wiring when the header layout is missing, week numbers
            // are hidden, or the view is TimelineMonth. In those cases no listeners are moved to
            // the new style here.
            if (scheduler is null || scheduler.headerLayout is null || !scheduler.ShowWeekNumber || scheduler.View == SchedulerView.TimelineMonth)
            {
                return;
            }

            // Unhooks the style's own property listener and its text style listener from the
            // replaced style.
            if (oldValue is SchedulerWeekNumberStyle oldStyle)
            {
                oldStyle.SchedulerPropertyChanged -= scheduler.OnWeekNumberStylePropertyChanged;

                if (oldStyle.TextStyle is not null)
                {
                    oldStyle.TextStyle.PropertyChanged -= scheduler.OnWeekNumberTextStylePropertyChanged;
                }
            }

            // Hooks the same two listeners to the new style so that later edits to it refresh the
            // week number display.
            if (newValue is SchedulerWeekNumberStyle newStyle)
            {
                newStyle.SchedulerPropertyChanged += scheduler.OnWeekNumberStylePropertyChanged;

                if (newStyle.TextStyle is not null)
                {
                    newStyle.TextStyle.PropertyChanged += scheduler.OnWeekNumberTextStylePropertyChanged;
                }
            }

            // Single-day views and timeline views show the week number in the header layout; every
            // other view shows it in the view header of the scroll layout. For example, a days
            // view with NumberOfVisibleDays of 1 takes the header path, while a larger count takes
            // the else path.
            if (SchedulerViewHelper.IsSingleNumberOfDay(scheduler.View, scheduler.DaysView.NumberOfVisibleDays) || SchedulerViewHelper.IsTimelineView(scheduler.View))
            {
                scheduler.headerLayout.UpdateWeekNumberView();
            }
            else
            {
                // The null-conditional is needed because the guard above does not check
                // customScrollLayout.
                scheduler.customScrollLayout?.UpdateViewHeader(false);
            }
        }

        /// <summary>
        /// Invoked when the show week number property is changed.
        /// </summary>
        /// <param name="bindable">The scheduler.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void OnShowWeekNumberChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The old and new values are not read; the method works from the current
            // ShowWeekNumber and View.
            var scheduler = bindable as SfScheduler;
            // This guard also requires customScrollLayout, so the else branch below can call it
            // directly. TimelineMonth never shows week numbers, so toggling has no effect there.
            if (scheduler is null || scheduler.headerLayout is null || scheduler.customScrollLayout is null || scheduler.View == SchedulerView.TimelineMonth)
            {
                return;
            }

            // Same header versus view header split as OnWeekNumberStyleChanged.
            if (SchedulerViewHelper.IsSingleNumberOfDay(scheduler.View, scheduler.DaysView.NumberOfVisibleDays) || SchedulerViewHelper.IsTimelineView(scheduler.View))
            {
                // The header also recalculates its responsive layout, because adding or removing
                // the week number changes the space left for the header text.
                scheduler.headerLayout?.UpdateWeekNumberView();
                scheduler?.headerLayout?.UpdateResponsiveView();
            }
            else
            {
                // In Month view the vertical month view header, when present, is laid out again
                // before the scroll layout's view header is updated.
                if (scheduler.View == SchedulerView.Month && scheduler.verticalMonthViewHeader is not null)
                {
                    scheduler.verticalMonthViewHeader.UpdateViewLayout();
                }

                // The flag is true only for Month view.
                scheduler.customScrollLayout.UpdateViewHeader(scheduler.View == SchedulerView.Month);
            }
        }

        /// <summary>
        /// Invoked when the selected appointment background is changed.
        /// </summary>
        /// <param name="bindable">The scheduler.</param>
        /// <param name="oldValue">The old background.</param>
        /// <param name="newValue">The new background.</param>
        private static void OnSelectedAppointmentBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // There is nothing to repaint when no appointments are visible, so the color change is
            // stored and applied on the next draw.
            var scheduler = bindable as SfScheduler;
            if (scheduler is null || scheduler.customScrollLayout is null || scheduler.visibleAppointments.Count is 0)
            {
                return;
            }

            // Reapplies the selection drawing so that the selected appointment picks up the new
            // background.
            scheduler.customScrollLayout.UpdateSelection();
        }

        /// <summary>
        /// Invoked when the header view settings are changed.
        /// </summary>
        /// <param name="bindable">The scheduler.</param>
        /// <param name="oldValue">The old header view settings.</param>
        /// <param name="newValue">The new header view settings.</param>
        private static void OnHeaderSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Header swaps are reparented before the guard, like the other settings handlers.
            var scheduler = bindable as SfScheduler;
            SchedulerViewHelper.SetParent((Element)oldValue, (Element)newValue, scheduler);
            // An empty SchedulerLayout means the scheduler's child views have not been added yet,
            // so there is no header to update.
            if (scheduler is null || scheduler.SchedulerLayout.Children.Count == 0)
            {
                return;
            }

            // Moves the property and text style listeners from the replaced header settings to the
            // new ones.
            if (oldValue is SchedulerHeaderView oldHeaderView)
            {
                oldHeaderView.SchedulerPropertyChanged -= scheduler.OnHeaderSettingsPropertyChanged;

                if (oldHeaderView.TextStyle is not null)
                {
                    oldHeaderView.TextStyle.PropertyChanged -= scheduler.OnHeaderTextStylePropertyChanged;
                }
            }

            if (newValue is SchedulerHeaderView newHeaderView)
            {
                newHeaderView.SchedulerPropertyChanged += scheduler.OnHeaderSettingsPropertyChanged;

                if (newHeaderView.TextStyle is not null)
                {
                    newHeaderView.TextStyle.PropertyChanged += scheduler.OnHeaderTextStylePropertyChanged;
                }
            }

            // A height of 0 removes the header layout and a non-zero height creates it if missing.
            // For example, a change from 0 to 50 adds the header; a change from 50 to 0 removes
            // it.
            if (scheduler.HeaderView.Height == 0 && scheduler.headerLayout is not null)
            {
                scheduler.RemoveHeaderLayout();
            }
            else if (scheduler.HeaderView.Height != 0 && scheduler.headerLayout is null)
            {
                scheduler.AddHeaderLayout();
            }

            // After a removal, or if adding did not produce a layout, the remaining header updates
            // are skipped.
            if (scheduler.headerLayout is null)
            {
                return;
            }

            // The root layout and the busy indicator's top padding both receive the header height
            // so that content starts below the header.
            scheduler.SchedulerLayout.UpdateHeaderHeight(scheduler.HeaderView.Height);
            if (scheduler.schedulerBusyIndicator is not null && scheduler.schedulerBusyIndicator is SchedulerBusyIndicatorLayout schedulerBusyIndicatorLayout)
            {
                schedulerBusyIndicatorLayout.UpdateTopPadding(scheduler.HeaderView.Height);
            }

            // The header text, background, text style and the allowed-views drop-down are
            // refreshed from the current HeaderView values.
            scheduler.headerLayout.UpdateHeaderText();
            scheduler.headerLayout.Background = scheduler.HeaderView.Background;
            scheduler.headerLayout.UpdateHeaderTextStyle();
            scheduler.allowedViewDropDown?.UpdateStyle();
        }

        /// <summary>
        /// Invoked when the resource view settings are changed.
        /// </summary>
        /// <param name="bindable">The scheduler.</param>
        /// <param name="oldValue">The old resource view settings.</param>
        /// <param name="newValue">The new resource view settings.</param>
        private static void OnResourceViewSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The resource view also manages binding contexts and the resource manager, on top of
            // the usual listener move.
            var scheduler = bindable as SfScheduler;
            SchedulerViewHelper.SetParent((Element)oldValue, (Element)newValue, scheduler);
            // If customScrollLayout has not been created, nothing below runs, including the
            // resource manager setup.
            if (scheduler is null || scheduler.customScrollLayout is null)
            {
                return;
            }

            // The old resource view and its text style have their binding context cleared, so they
            // no longer follow the scheduler's context.
            if (oldValue is SchedulerResourceView oldResourceView)
            {
                (oldResourceView as BindableObject).BindingContext = null;
                oldResourceView.SchedulerPropertyChanged -= scheduler.OnResourceViewSettingsPropertyChanged;
                if (oldResourceView.TextStyle is not null)
                {
                    (oldResourceView.TextStyle as BindableObject).BindingContext = null;
                    oldResourceView.TextStyle.PropertyChanged -= scheduler.OnResourceTextStylePropertyChanged;
                }

                // Resource collection events are unwired only when a resource manager exists.
                if (oldResourceView.Resources is not null && scheduler.resourceManager is not null)
                {
                    scheduler.resourceManager.UnwireResourceEvents(oldResourceView.Resources);
                }
            }

            if (newValue is SchedulerResourceView newResourceView)
            {
                // The new resource view and its text style inherit the scheduler's BindingContext,
                // so bindings declared on them resolve against the scheduler's context.
                BindableObject.SetInheritedBindingContext(newResourceView, scheduler.BindingContext);
                newResourceView.SchedulerPropertyChanged += scheduler.OnResourceViewSettingsPropertyChanged;
                if (newResourceView.TextStyle is not null)
                {
                    BindableObject.SetInheritedBindingContext(newResourceView.TextStyle, scheduler.BindingContext);
                    newResourceView.TextStyle.PropertyChanged += scheduler.OnResourceTextStylePropertyChanged;
                }
            }

            // The resource manager is created the first time ResourceView has resources. Otherwise
            // an existing manager rebuilds its resources. A newly created manager does not get
            // CreateSchedulerResources called here.
            if (scheduler.ResourceView.Resources is not null && scheduler.resourceManager is null)
            {
                scheduler.resourceManager = new ResourceManager(scheduler);
            }
            else
            {
                scheduler.resourceManager?.CreateSchedulerResources();
            }

            // Resource headers are added only when resources are set and
            // ResourceViewHelper.CanShowResourceView allows a resource view for the current state.
            if (scheduler.ResourceView?.Resources is not null && ResourceViewHelper.CanShowResourceView(scheduler))
            {
                // Outside the horizontal mobile layout, the timeline resource header is added
                // once, only while resourceHeaderControl is still null.
                if (scheduler.resourceHeaderControl is null && !SchedulerViewHelper.IsHorizontalResourceViewMobile(scheduler))
                {
                    scheduler.AddTimelineResourceHeaderLayout();
                }

                // The horizontal mobile layout shows resources through a navigation drawer and a
                // navigation header instead of a resource header control.
                if (SchedulerViewHelper.IsHorizontalResourceViewMobile(scheduler))
                {
                    scheduler.AddNavigationDrawer();
                    scheduler.AddNavigationHeader();
                }
            }

            ((IResourceViewInfo)scheduler).UpdateResourceViewSettingsChanged(true, true, true);
        }

        /// <summary>
        /// Updates the view based on the allowed view collection.
        /// </summary>
        private void UpdateSchedulerView()
        {
            // When AllowedViews includes the Default flag, View is left unchanged.
            if (!AllowedViews.HasFlag(SchedulerViews.Default))
            {
                // Expands the AllowedViews flags into a collection of individual views.
                var allowedViews = SchedulerViewHelper.GetAllowedViewCollection(AllowedViews);
                // View is matched to SchedulerViews by member name through Enum.Parse. Both enums
                // must share that name, or Parse throws ArgumentException.
                if (!allowedViews.Contains((SchedulerViews)Enum.Parse(typeof(SchedulerViews), View.ToString())))
                {
                    // Falls back to the first allowed view, again converted by name. For example,
                    // if View is Month and Month is not allowed, View becomes the first entry of
                    // the collection. If the collection is empty, FirstOrDefault yields the
                    // default SchedulerViews value, and its name is parsed instead.
                    View = (SchedulerView)Enum.Parse(typeof(SchedulerView), allowedViews.FirstOrDefault().ToString());
                }
            }
        }

        #endregion
    }
}
