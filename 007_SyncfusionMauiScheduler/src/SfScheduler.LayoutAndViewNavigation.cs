/*
 * Rearranges the children of SchedulerLayout as the view changes. On mobile horizontal resource
 * view it moves the scroll layout into a navigation drawer with a resource header. It adds and
 * removes the header, vertical month header and timeline resource header, and turns taps into
 * selection changes and day-view navigation. Most inserts go to index 0 (header layout) or index
 * 1, so the drawer, navigation header or month header sit right after the header. Fields such as
 * customScrollLayout, resourceHeaderControl and navigationDrawer are created and cleared here.
 * isAllowViewNavigation and isInternalSelectionChange are set true only around a few assignments
 * and reset right after.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.NavigationDrawer;
using DrawerPosition = Syncfusion.Maui.NavigationDrawer.Position;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the schedule app with different view options such as day, week, work week, month, year, and timeline day.
    /// </summary>
    /// <example>        
    /// <code><![CDATA[
    /// SfScheduler scheduler = new SfScheduler();
    /// scheduler.View = SchedulerView.Week;
    /// Content = scheduler;
    /// ]]></code>
    /// </example>
    public partial class SfScheduler
    {
        /// <summary>
        /// Runs only for horizontal resource view on mobile. It pulls the existing scroll layout
        /// and standalone resource header out of SchedulerLayout, then builds a drawer whose side
        /// panel is a new resource header and whose content is a new CustomSnapLayout, placed at
        /// index 1. If a drawer already exists, nothing new is built.
        /// </summary>
        void AddNavigationDrawer()
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
            {
                // Without a scroll layout there is nothing to move, so no drawer is built yet.
                if (customScrollLayout == null) return;
                if (SchedulerLayout.Contains(customScrollLayout))
                {
                    SchedulerLayout.Remove(customScrollLayout);
                    customScrollLayout = null;
                }
                if (resourceHeaderControl != null && SchedulerLayout.Contains(resourceHeaderControl))
                {
                    SchedulerLayout.Remove(resourceHeaderControl);
                    resourceHeaderControl = null;
                }
                if (navigationDrawer == null)
                {
                    navigationDrawer = new SfNavigationDrawer();
                    resourceHeaderControl = new ResourceHeaderControl(this);
                    // Swipe opening is off, and the drawer side follows the layout direction:
                    // right for RTL, left otherwise.
                    navigationDrawer.DrawerSettings = new DrawerSettings()
                    {
                        DrawerContentView = resourceHeaderControl,
                        EnableSwipeGesture = false,
                        Position = isRTLLayout ? DrawerPosition.Right : DrawerPosition.Left,
                    };
                    customScrollLayout = new CustomSnapLayout(this);
                    navigationDrawer.ContentView = customScrollLayout;
                    SchedulerLayout.Insert(1, navigationDrawer);
                }
            }
        }

        /// <summary>
        /// Reverses AddNavigationDrawer when the view is no longer horizontal resource on mobile.
        /// It detaches the drawer, strips the scroll layout out of it and drops the drawer's
        /// resource header with a zero header width. The scroll layout then goes back into
        /// SchedulerLayout at index 1, where the drawer sat.
        /// </summary>
        void RemoveNavigationDrawer()
        {
            if (!SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
            {
                if (navigationDrawer != null)
                {
                    if (SchedulerLayout.Contains(navigationDrawer))
                    {
                        SchedulerLayout.Remove(navigationDrawer);
                        // Contains runs before the null check, so it may be called with a null
                        // scroll layout.
                        if (navigationDrawer.Contains(customScrollLayout) && customScrollLayout != null)
                        {
                            navigationDrawer.Remove(customScrollLayout);
                            if (resourceHeaderControl != null)
                            {
                                resourceHeaderControl = null;
                                SchedulerLayout.UpdateResourceHeaderWidth(0);
                            }
                        }
                        navigationDrawer = null;
                    }
                    // This runs whenever a drawer reference existed, even if the drawer was not in
                    // the layout, as long as the scroll layout is not already a child.
                    if (!SchedulerLayout.Contains(customScrollLayout) && customScrollLayout != null)
                    {
                        SchedulerLayout.Insert(1, customScrollLayout);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the navigation header only once, at index 1. When no resource is selected, it
        /// selects the first resource, then pushes the current visible appointments to the scroll
        /// layout.
        /// </summary>
        void AddNavigationHeader()
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
            {
                if (navigationDrawerHeader == null)
                {
                    navigationDrawerHeader = new NavigationHeader(this);
                    SchedulerLayout.Insert(1, navigationDrawerHeader);
                }
                if (resourceManager != null && ResourceView!.SelectedResourceId == null)
                {
                    // Assumes the resource list has at least one entry.
                    ResourceView.SelectedResourceId = resourceManager.Resources[0].Id;
                }
                customScrollLayout?.UpdateVisibleAppointment(visibleAppointments);
            }
        }

        /// <summary>
        /// Disposes the header only when it implements IDisposable, whether or not it was still a
        /// child of the layout.
        /// </summary>
        void RemoveNavigationHeader()
        {
            if (!SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
            {
                if (navigationDrawerHeader != null)
                {
                    if (SchedulerLayout.Contains(navigationDrawerHeader))
                    {
                        SchedulerLayout.Remove(navigationDrawerHeader);
                    }
                    (navigationDrawerHeader as IDisposable)?.Dispose();
                    navigationDrawerHeader = null;
                }
            }
        }

        /// <summary>
        /// Builds the view-changed arguments only when the command may be raised. The new visible
        /// dates hold just the selected date. The old ones are the previous visible dates, filtered
        /// for the old view.
        /// </summary>
        void TriggerViewChanged(DateTime currentSelectedDate, List<DateTime> visibleDates, SchedulerView oldView, SchedulerView newView)
        {
            if (!((IAppointmentViewInfo)this).CanRaiseViewChangedCommand())
                return;

            var args = new SchedulerViewChangedEventArgs()
            {
                NewView = newView,
                OldView = oldView,
            };

            args.NewVisibleDates = new ReadOnlyCollection<DateTime>(new List<DateTime>()
                {
                    currentSelectedDate
                });

            // For example, a month view with 42 visible dates and leading and trailing dates
            // hidden reports only the dates of the current month.
            args.OldVisibleDates = new ReadOnlyCollection<DateTime>(GetSchedulerVisibleDates(visibleDates, oldView));

            ((IAppointmentViewInfo)this).TriggerViewChangedCommand(args);
        }

        /// <summary>
        /// Sets isBusy and polls ShowBusyIndicator every 5 ms. isBusy is cleared only when the
        /// indicator is turned off, so the loop runs for as long as it stays on.
        /// </summary>
        async Task IsBusy()
        {
            isBusy = true;
            while (true)
            {
                await Task.Delay(5);
                if (!ShowBusyIndicator)
                {
                    isBusy = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Trims dates only in month view with leading and trailing dates hidden. Every other case
        /// returns the same list.
        /// </summary>
        List<DateTime> GetSchedulerVisibleDates(List<DateTime> visibleDates, SchedulerView view)
        {
            if (view == SchedulerView.Month && !SchedulerViewHelper.ShowLeadingAndTrailingDates(MonthView))
            {
                return SchedulerDateTimeHelper.GetCurrentMonthDates(visibleDates);
            }
            else
            {
                return visibleDates;
            }
        }

        /// <summary>
        /// Fades in over 800 ms, opacity 0 to 1, linearly. Leaving agenda fades the scroll layout
        /// in, and entering agenda fades the agenda scroll view in. If the old view is agenda but
        /// no scroll layout exists, the check falls through to the agenda branch.
        /// </summary>
        void AnimateAgendaViewNavigation(SchedulerView oldView, SchedulerView newView)
        {
            if (customScrollLayout != null && oldView == SchedulerView.Agenda)
            {
                customScrollLayout.Animate("ViewNavigation", (double value) => { if (customScrollLayout != null) customScrollLayout.Opacity = value; }, 0, 1, length: 800, easing: Easing.Linear);
            }
            else if (newView == SchedulerView.Agenda && agendaScrollView != null)
            {
                agendaScrollView.Animate("ViewNavigation", (double value) => { if (agendaScrollView != null) agendaScrollView.Opacity = value; }, 0, 1, length: 800, easing: Easing.Linear);
            }
        }

        /// <summary>
        /// async void, so callers do not wait. After a 250 ms pause the view switches to Day. Then
        /// display and selected dates are set to the tapped date with isAllowViewNavigation raised.
        /// Callers check that Date is non-null before calling.
        /// </summary>
        async void EnableAllowViewNavigation(SchedulerTappedEventArgs tappedEventArgs)
        {
            // A tap opens the day only where view navigation is allowed.
            if (!SchedulerViewHelper.IsAllowViewNavigation(this))
                return;

            await Task.Delay(250);
            View = SchedulerView.Day;
            isAllowViewNavigation = true;
            DisplayDate = tappedEventArgs!.Date!.Value;
            SelectedDate = tappedEventArgs.Date.Value;
            isAllowViewNavigation = false;
        }

        /// <summary>
        /// The header height is pushed to the layout even when zero. The header layout is built and
        /// inserted at index 0 only for a non-zero height.
        /// </summary>
        void AddHeaderLayout()
        {
            SchedulerLayout.UpdateHeaderHeight(HeaderView!.Height);
            if (HeaderView.Height == 0)
                return;
            headerLayout = new HeaderLayout(this);
            SchedulerLayout.Insert(0, headerLayout);
        }


        /// <summary>
        /// Adds the month view header only for vertical month navigation, at index 1, and
        /// invalidates content so the layout measures it.
        /// </summary>
        void AddViewHeader()
        {
            if (((ISchedulerViewInfo)this).NavigationDirection == SchedulerMonthNavigationDirection.Vertical)
            {
                verticalMonthViewHeader = new VerticalMonthViewHeader(this, visibleDates!);
                SchedulerLayout.Insert(1, verticalMonthViewHeader);
                SchedulerLayout.InvalidateContent();
            }
        }

        /// <summary>
        /// The reference is not cleared here; only the child is removed and the content
        /// invalidated.
        /// </summary>
        void RemoveViewHeader()
        {
            if (verticalMonthViewHeader != null)
            {
                SchedulerLayout.Remove(verticalMonthViewHeader);
                SchedulerLayout.InvalidateContent();
            }
        }

        /// <summary>
        /// Teardown order: remove from the layout, remove handlers, disconnect the platform handler
        /// if one is attached, clear children, then drop the reference.
        /// </summary>
        void RemoveHeaderLayout()
        {
            if (headerLayout == null)
                return;
            SchedulerLayout.Remove(headerLayout);
            headerLayout.RemoveHandler();
            if (headerLayout.Handler != null && headerLayout.Handler.PlatformView != null)
            {
                headerLayout.Handler.DisconnectHandler();
            }
            headerLayout.Clear();
            headerLayout = null;
        }

        /// <summary>
        /// Moves DisplayDate to the visible range when the tracked display date falls outside it. A
        /// missing internal date is first seeded from DisplayDate, and an empty visible list leaves
        /// everything unchanged.
        /// </summary>
        void UpdateDisplayDateValue()
        {
            if (visibleDates!.Count == 0)
                return;
            if (internalDisplayDate == null)
            {
                internalDisplayDate = DisplayDate;
            }
            bool isSameMonth = false;
            DateTime tempDate = visibleDates[0];
            var visibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(MonthView);
            // For example, 42 dates from Mar 29 to May 9: index 21 is Apr 19, giving Apr 1. A
            // display date in April keeps its value, and any other month resets it.
            if (View == SchedulerView.Month && visibleWeeks == 6)
            {
                //Gets the month date by using middle visible date of 42 or 35 visible dates.

                tempDate = visibleDates[visibleDates.Count / 2];
                tempDate = new DateTime(tempDate.Year, tempDate.Month, 1);
                if (internalDisplayDate.Value.Month == tempDate.Month && internalDisplayDate.Value.Year == tempDate.Year)
                {
                    isSameMonth = true;
                }
            }
            else if (View == SchedulerView.Agenda)
            {
                // Agenda compares only the month and year of the first visible date.
                if (internalDisplayDate.Value.Month == tempDate.Month && internalDisplayDate.Value.Year == tempDate.Year)
                {
                    isSameMonth = true;
                }
            }
            else
            {
                // Other views keep the display date if it lies between the first and last visible
                // dates, inclusive.
                if (tempDate.Date <= internalDisplayDate.Value.Date && visibleDates[visibleDates.Count - 1].Date >= internalDisplayDate.Value.Date)
                {
                    isSameMonth = true;
                }
            }
            if (!isSameMonth)
            {
                // The new display date is the first visible date, or the month start in six-week
                // month view, at one second past midnight.
                tempDate = new DateTime(tempDate.Year, tempDate.Month, tempDate.Day, 0, 0, 1);
                internalDisplayDate = tempDate;
                DisplayDate = tempDate;
            }
        }

        /// <summary>
        /// When the source holds no SchedulerAppointment items, including an empty source, each
        /// tapped appointment is mapped back to user data. Recurring appointments that are not
        /// changed occurrences are converted, others return their DataItem, and entries without a
        /// DataItem are dropped. Otherwise the collection is returned unchanged.
        /// </summary>
        ReadOnlyCollection<object>? GetTappedAppointmentCollection(ReadOnlyCollection<object>? appointmentCollection)
        {
            if (AppointmentsSource != null && !((IEnumerable)AppointmentsSource).OfType<SchedulerAppointment>().Any() && appointmentCollection != null)
            {
                var actualAppointments = new List<object>();
                foreach (SchedulerAppointment appointment in appointmentCollection)
                {
                    if (appointment != null && appointment.DataItem != null)
                    {
                        if (!string.IsNullOrEmpty(appointment.RecurrenceRule!) && !(appointment.Type == SchedulerAppointmentType.ChangedOccurrence))
                        {
                            actualAppointments.Add(ConvertToAppointmentData(appointment));
                        }
                        else
                        {
                            actualAppointments.Add(appointment.DataItem);
                        }
                    }
                }
                return new ReadOnlyCollection<object>(actualAppointments);
            }
            return appointmentCollection;
        }

        /// <summary>
        /// Equal values, including both null, match, and exactly one null never matches. Month and
        /// timeline month compare only the day: 10:00 and 14:00 on the same day match there, but
        /// not in Week.
        /// </summary>
        bool IsSameSelectedDate(DateTime? date)
        {
            if (SelectedDate == date)
                return true;
            if (SelectedDate == null && date != null || SelectedDate != null && date == null)
                return false;
            if (View == SchedulerView.Month || View == SchedulerView.TimelineMonth)
            {
                return SelectedDate?.Date == date?.Date;
            }
            return false;
        }

        /// <summary>
        /// Sets the display date before switching the view, raises isAllowViewNavigation only
        /// around the View assignment, then refreshes header parts and the view drop-down.
        /// </summary>
        void NavigateSchedulerView(SchedulerView view, DateTime nextDate)
        {
            internalDisplayDate = nextDate;
            DisplayDate = nextDate;
            isAllowViewNavigation = true;
            View = view;
            isAllowViewNavigation = false;
            headerLayout?.UpdateResponsiveView();
            headerLayout?.UpdateComboBox();
            headerLayout?.UpdatePopUpView();
            allowedViewDropDown?.UpdateSelectedView();
        }

        /// <summary>
        /// Handles taps and other interactions on cells, the all-day area and appointments by
        /// updating the selection. A view header tap outside month view, with navigation allowed,
        /// changes only the selected resource and opens that day.
        /// </summary>
        void UpdateSelectedDate(SchedulerInteractionEventArgs args)
        {
            if (args.Element == SchedulerElement.SchedulerCell || args.Element == SchedulerElement.AllDayViewControl || args.Element == SchedulerElement.Appointment)
            {
                // Outside agenda, an appointment interaction clears the selected date.
                if (args.Element == SchedulerElement.Appointment && View != SchedulerView.Agenda)
                {
                    args.Date = null;
                }
                // The same date with no resource or the already selected resource raises no
                // selection event. A tap in views other than Day and TimelineDay can still open
                // the day.
                if (IsSameSelectedDate(args.Date) && (args.Resource == null || args.Resource.Id.Equals(ResourceView!.SelectedResourceId)))
                {
                    if ((View != SchedulerView.Day && View != SchedulerView.TimelineDay) && args is SchedulerTappedEventArgs tappedEventArgs && tappedEventArgs.Date != null)
                    {
                        EnableAllowViewNavigation(tappedEventArgs);
                    }
                }
                else
                {
                    isInternalSelectionChange = true;
                    var oldSelectedDate = SelectedDate;
                    SelectedDate = args.Date;
                    // The old resource is looked up before the new id is written, so the event
                    // carries both.
                    SchedulerResource? oldResource = ResourceView!.SelectedResourceId != null ? resourceManager?.Resources.FirstOrDefault(r => r.Id.Equals(ResourceView.SelectedResourceId)) : null;
                    if (args.Resource != null)
                    {
                        ResourceView.SelectedResourceId = args.Resource.Id;
                    }
                    isInternalSelectionChange = false;
                    var selectionChangedArgs = new SchedulerSelectionChangedEventArgs()
                    {
                        NewValue = SelectedDate,
                        OldValue = oldSelectedDate,
                        NewResource = args.Resource,
                        OldResource = oldResource,
                    };
                    ((IAppointmentViewInfo)this).TriggerSelectionChangedCommand(selectionChangedArgs);
                    if (args is SchedulerTappedEventArgs tappedArgs && tappedArgs.Date != null)
                    {
                        EnableAllowViewNavigation(tappedArgs);
                    }
                }
            }
            else if (View != SchedulerView.Month && args.Element == SchedulerElement.ViewHeader && AllowViewNavigation && args is SchedulerTappedEventArgs tappedEventArgs && tappedEventArgs.Date != null)
            {
                isInternalSelectionChange = true;
                SchedulerResource? oldResource = ResourceView!.SelectedResourceId != null ? resourceManager?.Resources.FirstOrDefault(r => r.Id.Equals(ResourceView.SelectedResourceId)) : null;
                if (args.Resource != null)
                {
                    ResourceView.SelectedResourceId = args.Resource.Id;
                }
                isInternalSelectionChange = false;
                EnableAllowViewNavigation(tappedEventArgs);
            }
        }

        /// <summary>
        /// Builds the timeline resource header once. If a view drop-down is a child, the header is
        /// inserted one slot before the child ahead of it. For example, a drop-down at 3 gives an
        /// insert at 2, pushing the drop-down to 4. Otherwise it is appended, and the width and
        /// scroll orientation are updated afterwards.
        /// </summary>
        void AddTimelineResourceHeaderLayout()
        {
            if (resourceHeaderControl != null)
                return;
            resourceHeaderControl = new ResourceHeaderControl(this);
            if (allowedViewDropDown != null)
            {
                if (SchedulerLayout.Contains(allowedViewDropDown))
                {
                    int viewDropDownIndex = SchedulerLayout.Children.IndexOf(allowedViewDropDown);
                    SchedulerLayout.Insert(viewDropDownIndex - 1, resourceHeaderControl);
                }
                else
                {
                    SchedulerLayout.Add(resourceHeaderControl);
                }
            }
            else if (calendarViewDropDown != null)
            {
                if (SchedulerLayout.Contains(calendarViewDropDown))
                {
                    int calendarDropDownIndex = SchedulerLayout.Children.IndexOf(calendarViewDropDown);
                    SchedulerLayout.Insert(calendarDropDownIndex - 1, resourceHeaderControl);
                }
                else
                {
                    SchedulerLayout.Add(resourceHeaderControl);
                }
            }
            else
            {
                SchedulerLayout.Add(resourceHeaderControl);
            }
            SchedulerLayout.UpdateResourceHeaderWidth(ResourceViewHelper.GetTimelineResourceHeaderWidth(ResourceView!.ResourceHeaderWidth));
            customScrollLayout?.UpdateTimeSlotScrollOrientation();
        }

        /// <summary>
        /// Reverses AddTimelineResourceHeaderLayout. It zeroes the header width and clears the
        /// cached per-resource height and appointment count data. It disconnects the platform
        /// handler if attached and updates the scroll orientation.
        /// </summary>
        void RemoveTimelineResourceHeaderLayout()
        {
            if (resourceHeaderControl == null) return;
            resourceHeaderControl.RemoveHandler();
            SchedulerLayout.Remove(resourceHeaderControl);
            SchedulerLayout.UpdateResourceHeaderWidth(0);
            if (resourceHeightInfo != null)
            {
                resourceHeightInfo.Clear();
                resourceHeightInfo = null;
            }
            if (resourceAppointmentCountInfo != null)
            {
                resourceAppointmentCountInfo.Clear();
                resourceAppointmentCountInfo = null;
            }
            if (resourceHeaderControl?.Handler != null && resourceHeaderControl?.Handler.PlatformView != null)
            {
                resourceHeaderControl?.Handler.DisconnectHandler();
            }
            resourceHeaderControl = null;
            customScrollLayout?.UpdateTimeSlotScrollOrientation();
        }
    }
}
