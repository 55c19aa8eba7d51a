/*
 * Holds the agenda view's appearance options as bindable properties and reports their changes
 * through one internal event. The day, week and month header settings and the no-events text style
 * are child elements. Each instance gets its own copies from default creators, and the constructor
 * adopts them as children. Later replacements are re-parented by OnAgendaPropertyChanged. Every
 * property with a change callback (all but the two templates) ends in RaisePropertyChanged. It
 * hands SchedulerPropertyChanged subscribers the property name and the replaced value, and
 * subscribers read the new value from the property itself.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the agenda view in the scheduler.
    /// </summary>
    public class SchedulerAgendaView : Element, IThemeElement
    {
        #region private Fields

        /// <summary>
        /// Raised after a property with a change callback changes. The args carry the name and the
        /// old value but not the new one, so handlers must read the current value from this object.
        /// Being internal, only code in this assembly can subscribe.
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region BindableProperties

        /// <summary>
        /// Identifies the <see cref="DayHeaderSettings"/> property.
        /// </summary>
        public static readonly BindableProperty DayHeaderSettingsProperty = BindableProperty.Create(nameof(DayHeaderSettings), typeof(SchedulerDayHeaderSettings), typeof(SchedulerAgendaView), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(DayHeaderSettings), oldValue, newValue), null, null, (bindable) => new SchedulerDayHeaderSettings());

        /// <summary>
        /// Identifies the <see cref="WeekHeaderSettings"/> property.
        /// </summary>
        public static readonly BindableProperty WeekHeaderSettingsProperty = BindableProperty.Create(nameof(WeekHeaderSettings), typeof(SchedulerWeekHeaderSettings), typeof(SchedulerAgendaView), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(WeekHeaderSettings), oldValue, newValue), null, null, (bindable) => new SchedulerWeekHeaderSettings());

        /// <summary>
        /// Identifies the <see cref="MonthHeaderSettings"/> property.
        /// </summary>
        public static readonly BindableProperty MonthHeaderSettingsProperty = BindableProperty.Create(nameof(MonthHeaderSettings), typeof(SchedulerMonthHeaderSettings), typeof(SchedulerAgendaView), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(MonthHeaderSettings), oldValue, newValue), null, null, (bindable) => new SchedulerMonthHeaderSettings());

        /// <summary>
        /// Identifies the <see cref="MonthHeaderTemplate"/> property.
        /// </summary>
        public static readonly BindableProperty MonthHeaderTemplateProperty = BindableProperty.Create(nameof(MonthHeaderTemplate), typeof(DataTemplate), typeof(SchedulerAgendaView));

        /// <summary>
        /// Identifies the <see cref="AppointmentTimeFormat"/> property.
        /// </summary>
        public static readonly BindableProperty AppointmentTimeFormatProperty = BindableProperty.Create(nameof(AppointmentTimeFormat), typeof(string), typeof(SchedulerAgendaView), "hh:mm tt", BindingMode.OneWay, null, (bindable, oldValue, newValue) => OnAgendaAppointmentTimeFormatChanged(bindable, nameof(AppointmentTimeFormat), oldValue));

        /// <summary>
        /// Identifies the <see cref="AppointmentTemplate"/> property.
        /// </summary>
        public static readonly BindableProperty AppointmentTemplateProperty = BindableProperty.Create(nameof(AppointmentTemplate), typeof(DataTemplate), typeof(SchedulerAgendaView));

        /// <summary>
        /// Identifies the <see cref="NoEventsTextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty NoEventsTextStyleProperty = BindableProperty.Create(nameof(NoEventsTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerAgendaView), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(NoEventsTextStyle), oldValue, newValue), null, null, (bindable) => { return new SchedulerTextStyle() { TextColor = Color.FromArgb("#49454F"), FontSize = 15 }; });

        /// <summary>
        /// Defines the DayHeaderSettings property of the agenda view.
        /// </summary>
        public SchedulerDayHeaderSettings DayHeaderSettings
        {
            get
            {
                // The first read on an instance runs the default creator, so this returns a fresh
                // settings object unless null or another object was set explicitly.
                return (SchedulerDayHeaderSettings)GetValue(DayHeaderSettingsProperty);
            }

            set
            {
                SetValue(DayHeaderSettingsProperty, value);
            }
        }

        /// <summary>
        /// Defines the WeekHeaderSettings property of the agenda view.
        /// </summary>
        public SchedulerWeekHeaderSettings WeekHeaderSettings
        {
            get
            {
                return (SchedulerWeekHeaderSettings)GetValue(WeekHeaderSettingsProperty);
            }

            set
            {
                SetValue(WeekHeaderSettingsProperty, value);
            }
        }

        /// <summary>
        /// Defines the MonthHeaderSettings property of the agenda view.
        /// </summary>
        public SchedulerMonthHeaderSettings MonthHeaderSettings
        {
            get
            {
                return (SchedulerMonthHeaderSettings)GetValue(MonthHeaderSettingsProperty);
            }

            set
            {
                SetValue(MonthHeaderSettingsProperty, value);
            }
        }

        /// <summary>
        /// Defines the MonthHeaderTemplate property of the agenda view.
        /// </summary>
        public DataTemplate MonthHeaderTemplate
        {
            get
            {
                return (DataTemplate)GetValue(MonthHeaderTemplateProperty);
            }

            set
            {
                SetValue(MonthHeaderTemplateProperty, value);
            }
        }

        /// <summary>
        /// Defines the AppointmentTimeFormat property of the agenda view.
        /// </summary>
        public string AppointmentTimeFormat
        {
            get
            {
                return (string)GetValue(AppointmentTimeFormatProperty);
            }

            set
            {
                SetValue(AppointmentTimeFormatProperty, value);
            }
        }

        /// <summary>
        /// Defines the AppointmentTemplate property of the agenda view.
        /// </summary>
        public DataTemplate AppointmentTemplate
        {
            get
            {
                return (DataTemplate)GetValue(AppointmentTemplateProperty);
            }

            set
            {
                SetValue(AppointmentTemplateProperty, value);
            }
        }

        /// <summary>
        /// Defines the NoEventsTextStyle property of the agenda view.
        /// </summary>
        public SchedulerTextStyle NoEventsTextStyle
        {
            get
            {
                return (SchedulerTextStyle)GetValue(NoEventsTextStyleProperty);
            }

            set
            {
                SetValue(NoEventsTextStyleProperty, value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the agenda view class.
        /// </summary>
        public SchedulerAgendaView()
        {
            // Runs before any child settings object is created by the reads below.
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // Each read runs the property's default creator. MAUI does not call the change
            // callback for creator-made defaults, so the Parent links must be set here instead of
            // in OnAgendaPropertyChanged.
            MonthHeaderSettings.Parent = this;
            WeekHeaderSettings.Parent = this;
            DayHeaderSettings.Parent = this;
            NoEventsTextStyle.Parent = this;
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

        #region methods

        /// <summary>
        /// Shared by the four child-element properties. It clears the old value's Parent before
        /// adopting the new value, so a replaced object no longer points back to this view. If
        /// bindable is not a SchedulerAgendaView, the new value's Parent is set to null and no
        /// event is raised.
        /// </summary>
        private static void OnAgendaPropertyChanged(BindableObject bindable, string propertyName, object? oldValue, object? newValue)
        {
            if(oldValue != null)
                ((Element)oldValue).Parent = null;
            if(newValue != null)
                ((Element)newValue).Parent = bindable as SchedulerAgendaView;
            (bindable as SchedulerAgendaView)?.RaisePropertyChanged(propertyName, oldValue);
        }

        /// <summary>
        /// A format string has no Parent to move, so this only forwards the name and the previous
        /// format.
        /// </summary>
        private static void OnAgendaAppointmentTimeFormatChanged(BindableObject bindable, string propertyName, object? oldValue)
        {
            (bindable as SchedulerAgendaView)?.RaisePropertyChanged(propertyName, oldValue);
        }

        /// <summary>
        /// The old value defaults to null for callers that have none. The event is invoked only
        /// when at least one handler is attached.
        /// </summary>
        private void RaisePropertyChanged(string propertyName, object? oldValue=null)
        {
            SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        #endregion
    }
}
