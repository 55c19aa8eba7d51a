using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using PointF = Microsoft.Maui.Graphics.PointF;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;
using SizeF = Microsoft.Maui.Graphics.Size;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Localization;
#if ANDROID
using Syncfusion.Maui.Scheduler.Platform;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls.Platform;
#endif
namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The <see cref="SfScheduler"/> control displays the collection of appointments in the Scheduler in the available <see cref="SchedulerView"/> types such as Day, Week, WorkWeek, Month, Timeline, and Agenda.
    /// </summary>
    /// <example>
    /// This sample illustrates adding appointments to Scheduler with different types of appointment elements.
    /// 
    /// # [XAML](#tab/tabid-a)
    /// 
    /// ![Adding appointments to SfScheduler](images/Getting_Started_SampleImage.png)
    /// 
    /// ```XAML
    /// <scheduler:SfScheduler x:Name="scheduler">
    ///     <scheduler:SfScheduler.Resources>
    ///         <scheduler:SchedulerResource
    ///             Color="#215CB3"
    ///             Image="peter.png"
    ///             Name="Peter"
    ///             Id="10" />
    ///     </scheduler:SfScheduler.Resources>
    /// </scheduler:SfScheduler>
    /// ```
    /// # [C#](#tab/tabid-b)
    /// 
    /// ![Adding appointments to SfScheduler](images/Getting_Started_SampleImage.png)
    /// 
    /// ```C#
    /// SfScheduler scheduler = new SfScheduler();
    /// 
    /// DateTime startTime = new DateTime(2024, 5, 26, 11, 0, 0);
    /// DateTime endTime = new DateTime(2024, 5, 26, 13, 0, 0);
    /// 
    /// MyAppointment appointment = new MyAppointment();
    /// appointment.Color = Colors.Blue;
    /// appointment.Subject = "Meeting";
    /// appointment.StartTime = startTime;
    /// appointment.EndTime = endTime;
    /// 
    /// scheduler.Appointments = new ObservableCollection<MyAppointment>();
    /// scheduler.Appointments.Add(appointment);
    /// 
    /// this.Content = scheduler;
    /// ```
    /// ***
    /// </example>
    public partial class SfScheduler : View, IHeader, ISchedulerTouchGesture,
                                                        ISchedulerCommon, IWeekHeader,
                                                        IScheduler, ISchedulerViewInfo, IViewHeader, IDragAndDropInfo,
                                                        IReminderInfo, IAppointmentViewInfo,
                                                IInteractionInfo, IResourceViewInfo, ISchedulerKeyListener,
                                                IResourceViewMobileInteraction, IAgendaViewInfo
    {
        void OnTimelineViewSettingsPropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchedulerTimelineView.TimeRulerTextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnTimelineTimeRulerTextStyleChanged;
                }

                if (this.TimelineView.TimeRulerTextStyle != null)
                {
                    this.TimelineView.TimeRulerTextStyle.PropertyChanged += this.OnTimelineTimeRulerTextStyleChanged;
                }
            }
            else if (e.PropertyName == nameof(SchedulerTimelineView.ViewHeaderSettings))
            {
                var oldItem = e.OldValue as SchedulerViewHeaderSettings;

                if (oldItem != null)
                {
                    oldItem.SchedulerPropertyChanged -= this.OnTimelineViewHeaderPropertyChanged;

                    if (oldItem.DayTextStyle != null)
                        oldItem.DayTextStyle.PropertyChanged -= this.OnTimelineViewHeaderTextStyleChanged;

                    if (oldItem.DateTextStyle != null)
                        oldItem.DateTextStyle.PropertyChanged -= this.OnTimelineViewHeaderTextStyleChanged;
                }

                if (this.TimelineView.ViewHeaderSettings != null)
                {
                    this.TimelineView.ViewHeaderSettings.SchedulerPropertyChanged += this.OnTimelineViewHeaderPropertyChanged;

                    if (this.TimelineView.ViewHeaderSettings.DayTextStyle != null)
                        this.TimelineView.ViewHeaderSettings.DayTextStyle.PropertyChanged += this.OnTimelineViewHeaderTextStyleChanged;

                    if (this.TimelineView.ViewHeaderSettings.DateTextStyle != null)
                        this.TimelineView.ViewHeaderSettings.DateTextStyle.PropertyChanged += this.OnTimelineViewHeaderTextStyleChanged;
                }
            }
            else if (e.PropertyName == nameof(SchedulerTimelineView.TimeRegions))
            {
                var oldItem = e.OldValue as ObservableCollection<SchedulerTimeRegion>;

                if (oldItem != null)
                {
                    oldItem.CollectionChanged -= this.OnTimelineTimeRegionsCollectionChanged;
                }

                if (this.TimelineView.TimeRegions != null)
                {
                    TimeRegionHelper.UpdateTimeRegions(this.TimeZone, this.TimelineView.TimeRegions);
                    this.TimelineView.TimeRegions.CollectionChanged += this.OnTimelineTimeRegionsCollectionChanged;
                }
            }
            else if (e.PropertyName == nameof(SchedulerTimelineView.TimeRulerHeight))
            {
                customScrollLayout?.UpdateTimeRulerHeightChange();
            }

            if (!SchedulerViewHelper.IsTimelineView(this.View))
            {
                return;
            }

            customScrollLayout?.UpdateTimeSlotSettingsChange(e.PropertyName, true);
           
        }

        void OnMonthCellStylePropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchedulerMonthCellStyle.TextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnMonthTextStylePropertyChanged;
                }

                if (this.MonthView.CellStyle.TextStyle != null)
                {
                    this.MonthView.CellStyle.TextStyle.PropertyChanged += this.OnMonthTextStylePropertyChanged;
                }
            }
            else if (e.PropertyName == nameof(SchedulerMonthCellStyle.LeadingMonthTextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnLeadingOrTrailingTextStyleChanged;
                }

                if (this.MonthView.CellStyle.LeadingMonthTextStyle != null)
                {
                    this.MonthView.CellStyle.LeadingMonthTextStyle.PropertyChanged += this.OnLeadingOrTrailingTextStyleChanged;
                }
            }
            else if (e.PropertyName == nameof(SchedulerMonthCellStyle.TrailingMonthTextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnLeadingOrTrailingTextStyleChanged;
                }

                if (this.MonthView.CellStyle.TrailingMonthTextStyle != null)
                {
                    this.MonthView.CellStyle.TrailingMonthTextStyle.PropertyChanged += this.OnLeadingOrTrailingTextStyleChanged;
                }
            }
            
            if (View != SchedulerView.Month)
            {
                return;
            }

            UpdateCurrentMonthViewDrawable();
        }

        void OnMonthTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (customScrollLayout == null) return;

            customScrollLayout.UpdateMonthViewSettingsChange(false, false);
        }

        void OnLeadingOrTrailingTextStyleChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (!this.MonthView.ShowLeadingAndTrailingDates)
            {
                return;
            }

            if (customScrollLayout == null) return;

            customScrollLayout.UpdateMonthViewSettingsChange(false, false);
        }

        void OnMonthViewHeaderPropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchedulerViewHeaderSettings.DayTextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnMonthViewHeaderTextStyleChanged;
                }

                if (this.MonthView.ViewHeaderSettings.DayTextStyle != null)
                {
                    this.MonthView.ViewHeaderSettings.DayTextStyle.PropertyChanged += this.OnMonthViewHeaderTextStyleChanged;
                }
            }

            if (View != SchedulerView.Month)
            {
                return;
            }

            customScrollLayout?.UpdateViewHeader(e.PropertyName == "Height");
        }

        void OnDayViewHeaderPropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchedulerViewHeaderSettings.DayTextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnDayViewHeaderTextStyleChanged;
                }

                if (this.DaysView.ViewHeaderSettings.DayTextStyle != null)
                {
                    this.DaysView.ViewHeaderSettings.DayTextStyle.PropertyChanged += this.OnDayViewHeaderTextStyleChanged;
                }
            }
            else if (e.PropertyName == nameof(SchedulerViewHeaderSettings.DateTextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnDayViewHeaderTextStyleChanged;
                }

                if (this.DaysView.ViewHeaderSettings.DateTextStyle != null)
                {
                    this.DaysView.ViewHeaderSettings.DateTextStyle.PropertyChanged += this.OnDayViewHeaderTextStyleChanged;
                }
            }

            if (!SchedulerViewHelper.IsVerticalTimeSlotView(this.View))
            {
                return;
            }

            customScrollLayout?.UpdateViewHeader(e.PropertyName == "Height");
        }

        void OnTimelineViewHeaderPropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchedulerViewHeaderSettings.DayTextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnTimelineViewHeaderTextStyleChanged;
                }

                if (this.TimelineView.ViewHeaderSettings.DayTextStyle != null)
                {
                    this.TimelineView.ViewHeaderSettings.DayTextStyle.PropertyChanged += this.OnTimelineViewHeaderTextStyleChanged;
                }
            }
            else if (e.PropertyName == nameof(SchedulerViewHeaderSettings.DateTextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnTimelineViewHeaderTextStyleChanged;
                }

                if (this.TimelineView.ViewHeaderSettings.DateTextStyle != null)
                {
                    this.TimelineView.ViewHeaderSettings.DateTextStyle.PropertyChanged += this.OnTimelineViewHeaderTextStyleChanged;
                }
            }

            if (!SchedulerViewHelper.IsTimelineView(View))
            {
                return;
            }

            customScrollLayout?.UpdateViewHeader(e.PropertyName == "Height");

            if (ResourceViewHelper.CanShowResourceView(this) &&  e.PropertyName == "Height")
            {
                ((IResourceViewInfo)this).UpdateResourceViewSettingsChanged(true, false, false);
            }
        }

        void OnMonthViewHeaderTextStyleChanged(object? sender, PropertyChangedEventArgs e)
        {
            UpdateCurrentMonthViewDrawable();
        }

        void UpdateCurrentMonthViewDrawable()
        {
            if (customScrollLayout == null)
            {
                return;
            }

            (customScrollLayout.Children[customScrollLayout.CurrentChildIndex] as INotifySchedulerLayout)?.InvalidateDrawView(null);
        }

        void UpdateAppointmentIndicatorCountChanged()
        {
            if (customScrollLayout == null)
            {
                return;
            }

            var currentView = customScrollLayout.Children[customScrollLayout.CurrentChildIndex] as INotifyMonthLayout;
            if (currentView != null)
            {
                currentView.OnAppointmentIndicatorCountChanged();
            }
        }

        void OnSchedulerViewChanged(SchedulerView oldValue, SchedulerView newValue)
        {
            headerLayout?.UpdateMaximumHeaderTextWidth();

            if (ShowWeekNumber)
            {
                headerLayout?.UpdateWeekNumberView();
            }

            if (View == SchedulerView.Month && MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical)
            {
                AddViewHeader();
                headerLayout?.UpdateNavigationArrow();
                headerLayout?.UpdateTodayButton();
            }
            else if (verticalMonthViewHeader != null)
            {
                RemoveViewHeader();
                headerLayout?.UpdateNavigationArrow();
                headerLayout?.UpdateTodayButton();
            }

            if (newValue == SchedulerView.Agenda)
            {
                if (customScrollLayout != null)
                {
                    this.SchedulerLayout.Remove(customScrollLayout);
                    if (customScrollLayout.Handler != null && customScrollLayout.Handler.PlatformView != null)
                    {
                        customScrollLayout.Handler.DisconnectHandler();
                    }
                    customScrollLayout = null;
                }

                if (resourceHeaderControl != null)
                {
                    RemoveTimelineResourceHeaderLayout();
                }

                if (!SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
                {
                    RemoveNavigationDrawer();
                    RemoveNavigationHeader();
                }
                var tempList = visibleDates;
                if (agendaScrollView == null)
                {
                    agendaScrollView = new AgendaScrollView(this);
                    this.SchedulerLayout.Insert(headerLayout == null ? 0 : 1, agendaScrollView);
                }

                headerLayout?.UpdateNavigationArrow();
                headerLayout?.UpdateTodayButton();
                TriggerViewChanged(DisplayDate, tempList, oldValue, newValue);
                InvalidateMeasure();
                SchedulerLayout.InvalidateContent();
            }
            else
            {
                if (agendaScrollView != null)
                {
                    this.SchedulerLayout.Remove(agendaScrollView);
                    if (agendaScrollView.Handler != null && agendaScrollView.Handler.PlatformView != null)
                    {
                        agendaScrollView.Handler.DisconnectHandler();
                    }
                    agendaScrollView = null;
                }

                if (customScrollLayout == null)
                {
                    customScrollLayout = new CustomSnapLayout(this, oldValue);
                    this.SchedulerLayout.Insert(headerLayout == null ? 0 : 1, customScrollLayout);
                    headerLayout?.UpdateNavigationArrow();
                    headerLayout?.UpdateTodayButton();
                    ((IResourceViewInfo)this).UpdateResourceLayout(oldValue);
                    InvalidateMeasure();
                    SchedulerLayout.InvalidateContent();
                }
                else
                {
                    if (!SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
                    {
                        RemoveNavigationDrawer();
                        RemoveNavigationHeader();
                    }

                    customScrollLayout.UpdateViewChange(isAllowViewNavigation);
                }
            }

            AnimateAgendaViewNavigation(oldValue, newValue);
        }

        void OnDayViewHeaderTextStyleChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (!SchedulerViewHelper.IsVerticalTimeSlotView(this.View))
            {
                return;
            }

            customScrollLayout?.UpdateViewHeader(false);
        }

        void OnTimelineViewHeaderTextStyleChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (!SchedulerViewHelper.IsTimelineView(this.View))
            {
                return;
            }

            customScrollLayout?.UpdateViewHeader(false);
        }

        void OnTimelineTimeRulerTextStyleChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (!SchedulerViewHelper.IsTimelineView(this.View))
            {
                return;
            }

            customScrollLayout?.UpdateTimeSlotSettingsChange(e.PropertyName, true);
        }

        void OnDayTimeRulerTextStyleChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (!SchedulerViewHelper.IsVerticalTimeSlotView(this.View))
            {
                return;
            }

            customScrollLayout?.UpdateTimeSlotSettingsChange(e.PropertyName, false);
        }

        void OnWeekNumberStylePropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchedulerWeekNumberStyle.TextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;

                if (oldItem != null)
                {
                    oldItem.PropertyChanged -= this.OnWeekNumberTextStylePropertyChanged;
                }

                if (this.WeekNumberStyle.TextStyle != null)
                {
                    this.WeekNumberStyle.TextStyle.PropertyChanged += this.OnWeekNumberTextStylePropertyChanged;
                }
            }

            if (this.View == SchedulerView.TimelineMonth || !this.ShowWeekNumber)
            {
                return;
            }
            
            if (SchedulerViewHelper.IsSingleNumberOfDay(this.View, this.DaysView.NumberOfVisibleDays) ||
                SchedulerViewHelper.IsTimelineView(this.View)
                || SchedulerViewHelper.IsHorizontalResourceViewDesktop(this))
            {
                headerLayout?.UpdateWeekNumberView();

            }
            else
            {
                customScrollLayout?.UpdateViewHeader(false);
            }                
        }

        void OnWeekNumberTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (this.View == SchedulerView.TimelineMonth || !this.ShowWeekNumber)
            {
                return;
            }

            if (SchedulerViewHelper.IsSingleNumberOfDay(this.View, this.DaysView.NumberOfVisibleDays) ||
                    SchedulerViewHelper.IsTimelineView(this.View)
                    || SchedulerViewHelper.IsHorizontalResourceViewDesktop(this))
            {
                headerLayout?.UpdateWeekNumberView();

            }
            else
            {
                customScrollLayout?.UpdateViewHeader(false);
            }
        }

        void OnHeaderSettingsPropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SchedulerHeaderView.Height))
            {
                if (this.HeaderView.Height == 0 && headerLayout != null)
                {
                    RemoveHeaderLayout();
                }
                else if (this.HeaderView.Height != 0 && headerLayout == null)
                {
                    AddHeaderLayout();
                }

                this.SchedulerLayout.UpdateHeaderHeight(this.HeaderView.Height);

                if (this.schedulerBusyIndicator != null && this.schedulerBusyIndicator is SchedulerBusyIndicatorLayout)
                {
                    ((SchedulerBusyIndicatorLayout)schedulerBusyIndicator).UpdateTopPadding(this.HeaderView.Height);
                }
            }
            else if (e.PropertyName == nameof(SchedulerHeaderView.TextFormat))
            {
                headerLayout?.UpdateMaximumHeaderTextWidth();
                headerLayout?.UpdateHeaderText();
            }
            else if (e.PropertyName == nameof(SchedulerHeaderView.Background))
            {
                if (this.headerLayout != null)
                {
                    this.headerLayout.Background = this.HeaderView.Background;
                    allowedViewDropDown?.UpdateStyle();
                }
            }
            else if (e.PropertyName == nameof(SchedulerHeaderView.EnableLiquidGlassEffect))
            {
            }
            else
            {
                headerLayout?.UpdateHeaderTextStyle();
                allowedViewDropDown?.UpdateStyle();
            }
        }

        void OnHeaderTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            headerLayout?.UpdateHeaderTextStyle();
            allowedViewDropDown?.UpdateStyle();
        }

        void OnTodayTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (View == SchedulerView.Agenda)
            {
                agendaScrollView?.UpdateTodayStyle();
            }
            else
            {
                customScrollLayout?.UpdateTodayStyles();
            }
        }

        void OnDisabledDateTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            customScrollLayout?.UpdateDisableDatesStyle();
        }

        void OnAppointmentTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (View == SchedulerView.Agenda)
            {
                OnAgendaTextStyleChanged(sender, e);
            }
            else
            {
                if (appointments == null || appointments.Count == 0)
                {
                    return;
                }

                customScrollLayout?.UpdateAppointmentTextStyleChange();
            }
        }

        void OnAppointmentBorderStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (View == SchedulerView.Agenda)
            {
                UpdateAgendaView();
            }
            else
            {
                if (appointments == null || appointments.Count == 0)
                {
                    return;
                }

                customScrollLayout?.UpdateAppointmentTextStyleChange();
            }
        }

        void OnResourceTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (ResourceViewHelper.CanShowResourceView(this))
            {
                this.resourceHeaderControl?.InvalidateDrawView();
            }

            if(SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
            {
                this.resourceHeaderControl?.InvalidateDrawView();
                this.navigationDrawerHeader?.InvalidateDrawable();
            }
        }

        void OnResourceViewSettingsPropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedResourceId")
            {
                if (this.isInternalSelectionChange)
                    return;

                var newResource = this.ResourceView.SelectedResourceId != null
                    ? this.resourceManager?.Resources.FirstOrDefault(r => r.Id.Equals(this.ResourceView.SelectedResourceId))
                    : null;
                
                var oldResource = e.OldValue != null
                    ? this.resourceManager?.Resources.FirstOrDefault(r => r.Id.Equals(e.OldValue))
                    : null;

                var selectionArgs = new SchedulerSelectionChangedEventArgs
                {
                    NewValue = this.SelectedDate,
                    OldValue = this.SelectedDate,
                    NewResource = newResource,
                    OldResource = oldResource
                };
                ((IAppointmentViewInfo)this).TriggerSelectionChangedCommand(selectionArgs);
            }

            if (e.PropertyName == nameof(SchedulerResourceView.TextStyle))
            {
                var oldItem = e.OldValue as SchedulerTextStyle;
                if (oldItem != null)
                {
                    oldItem.BindingContext = null;
                    oldItem.PropertyChanged -= this.OnResourceTextStylePropertyChanged;
                }

                if (this.ResourceView?.TextStyle != null)
                {
                    SetInheritedBindingContext(this.ResourceView.TextStyle, this.BindingContext);
                    this.ResourceView.TextStyle.PropertyChanged += this.OnResourceTextStylePropertyChanged;
                }

                if (ResourceViewHelper.CanShowResourceView(this))
                {
                    this.resourceHeaderControl?.InvalidateDrawView();
                }

                if(SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
                {
                    this.resourceHeaderControl?.InvalidateDrawView();
                    this.navigationDrawerHeader?.InvalidateDrawable();
                }
                
            }
            else if (e.PropertyName == nameof(SchedulerResourceView.ResourceGroupType))
            {
                customScrollLayout?.UpdateResourceGroupType();
            }

            else if (e.PropertyName == nameof(SchedulerResourceView.VisibleResourceCount))
            {
                if (ResourceViewHelper.CanShowResourceView(this))
                {
                    if (this.resourceHeaderControl == null)
                    {
                        this.AddTimelineResourceHeaderLayout();
                    }
                }

                ((IResourceViewInfo)this).UpdateResourceViewSettingsChanged(true, true, true);
            }
            else if (e.PropertyName == nameof(SchedulerResourceView.ResourceHeaderHeight))
            {
            }
            else if (e.PropertyName == nameof(SchedulerResourceView.Resources))
            {
                if (e.OldValue != null && this.resourceManager != null)
                {
                    this.resourceManager.UnwireResourceEvents(e.OldValue);
                }

                if (this.ResourceView?.Resources != null && this.resourceManager == null)
                {
                    this.resourceManager = new ResourceManager(this);
                }
                else
                {
                    this.resourceManager?.CreateSchedulerResources();
                }

                if (this.ResourceView?.Resources != null && ResourceViewHelper.CanShowResourceView(this))
                {
                    if (this.resourceHeaderControl == null && !SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
                    {
                        this.AddTimelineResourceHeaderLayout();
                    }
                }

                if (SchedulerViewHelper.IsHorizontalResourceViewMobile(this))
                {
                    this.AddNavigationDrawer();
                    this.AddNavigationHeader();
                    this.InvalidateMeasure();
                    this.SchedulerLayout.InvalidateContent();
                }
                else
                {
                    this.RemoveNavigationHeader();
                    this.RemoveNavigationDrawer();
                    this.InvalidateMeasure();
                    this.SchedulerLayout.InvalidateContent();
                }

                ((IResourceViewInfo)this).UpdateResourceViewSettingsChanged(true, true, true);
            }

            else if (ResourceViewHelper.CanShowResourceView(this) || SchedulerViewHelper.IsHorizontalResourceViewDesktop(this))
            {
                if (e.PropertyName == "MinimumRowHeight" && !SchedulerViewHelper.IsHorizontalResourceViewDesktop(this))
                {
                    customScrollLayout?.UpdateResourceSettingsChange();
                }
                else if (e.PropertyName == "ResourceHeaderWidth" && ResourceViewHelper.CanShowResourceView(this))
                {
                    this.SchedulerLayout.UpdateResourceHeaderWidth(ResourceViewHelper.GetTimelineResourceHeaderWidth(ResourceView.ResourceHeaderWidth));
                    this.SchedulerLayout.InvalidateContent();
                    this.resourceHeaderControl?.InvalidateLayoutMeasure(false);
                }

                else if (e.PropertyName == "SelectedResourceId")
                {
                    customScrollLayout?.UpdateSelection();
                }
            }

            else if (e.PropertyName == "HamburgerIconColor")
            {
                this.navigationDrawerHeader?.InvalidateDrawable();
            }
            else if (e.PropertyName == "DrawerResourceSelectionColor")
            {
                this.resourceHeaderControl?.UpdateDrawerResourceSelectionColor();
            }
            else if (e.PropertyName == "DrawerBackground")
            {
                this.resourceHeaderControl?.UpdateDrawerBackground();
            }
        }

        void AddSchedulerChildren()
        {
            LocalizationResourceAccessor.InitializeDefaultResource("Syncfusion.Maui.Scheduler.SfScheduler.Resources.SfScheduler", typeof(SfScheduler));
            DateTime displayDate = SchedulerViewHelper.GetDisplayDate(this.DisplayDate, this.MinimumDateTime, this.MaximumDateTime);
            this.visibleDates = new List<DateTime>() { displayDate };
            this.isRTLLayout = SchedulerViewHelper.IsRTL(this, CalendarType);
            this.SchedulerLayout.UpdateFlowDirection(isRTLLayout);

            AddHeaderLayout();

            if (View == SchedulerView.Month && MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical)
            {
                AddViewHeader();
            }
            else if (verticalMonthViewHeader != null)
            {
                RemoveViewHeader();
            }

            if (View != SchedulerView.Agenda)
            {
                customScrollLayout = new CustomSnapLayout(this, null);
                this.SchedulerLayout.Add(customScrollLayout);
            }
            else
            {
                agendaScrollView = new AgendaScrollView(this);
                this.SchedulerLayout.Add(agendaScrollView);
                TriggerViewChanged(DisplayDate, visibleDates, SchedulerView.Day, View);
            }

            this.AddBusyIndicatorLayout();

            if (this.ResourceView?.Resources != null)
            { 
                this.resourceManager = new ResourceManager(this);
            }

            if (this.AllowAppointmentDrag)
            {
                this.dragAndDropController = new DragAndDropController(this);
            }

            this.ReminderManager = new ReminderManager(this);

            ((IResourceViewInfo)this).UpdateResourceLayout(this.View);

            ((IHeader)this).AddAllowedViewsDropDown();

            ((IHeader)this).AddCalendarViewDropDown();

            (this as IAiAssistViewLayout)?.AddAIAssistViewLayout();

            this.WireEvents();
        }
    }
}
