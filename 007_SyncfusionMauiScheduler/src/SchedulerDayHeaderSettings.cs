/*
 * Holds the appearance options for the agenda's day header and reports every change through one
 * internal event. Width, background and day format go through OnAgendaPropertyChanged, which only
 * raises the event. The two text styles go through OnAgendaPropertyStyleChanged, which also moves
 * the Parent link from the old style to the new one. Both styles are created per instance by
 * default creators and adopted in the constructor, because creator-made defaults do not run the
 * change callback. Subscribers get the property name and the old value and read the new value from
 * the property.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the day header settings.
    /// </summary>
    public class SchedulerDayHeaderSettings : Element, IThemeElement
    {
        #region private Fields

        /// <summary>
        /// Handlers receive the property name and the value being replaced; the new value must be
        /// read from this object.
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region BindableProperties

        /// <summary>
        /// Identifies the <see cref="Width"/> property.
        /// </summary>
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(double), typeof(SchedulerDayHeaderSettings), -1d, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(Width), oldValue), null, null, null);

        /// <summary>
        /// Identifies the <see cref="Background"/> property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerDayHeaderSettings), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(Background), oldValue), null, null, (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="DayFormat"/> property.
        /// </summary>
        public static readonly BindableProperty DayFormatProperty = BindableProperty.Create(nameof(DayFormat), typeof(string), typeof(SchedulerDayHeaderSettings), string.Empty, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(DayFormat), oldValue));

        /// <summary>
        /// Identifies the <see cref="DayTextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty DayTextStyleProperty = BindableProperty.Create(nameof(DayTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerDayHeaderSettings), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyStyleChanged(bindable, nameof(DayTextStyle), oldValue, newValue), null, null, (bindable) => { return new SchedulerTextStyle() { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 12 }; });

        /// <summary>
        /// Identifies the <see cref="DateTextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty DateTextStyleProperty = BindableProperty.Create(nameof(DateTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerDayHeaderSettings), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyStyleChanged(bindable, nameof(DateTextStyle), oldValue, newValue), null, null, (bindable) => { return new SchedulerTextStyle() { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 16 }; });

        /// <summary>
        /// Defines the width of the day header.
        /// </summary>
        public double Width
        {
            get
            {
                return (double)GetValue(WidthProperty);
            }

            set
            {
                SetValue(WidthProperty, value);
            }
        }

        /// <summary>
        /// Defines the background color of the day header.
        /// </summary>
        public Brush? Background
        {
            get
            {
                // The cast is nullable because null may be set explicitly, even though the creator
                // supplies a brush.
                return (Brush?)GetValue(BackgroundProperty);
            }

            set
            {
                SetValue(BackgroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or set the DayFormat property.
        /// </summary>
        public string DayFormat
        {
            get
            {
                return (string)GetValue(DayFormatProperty);
            }

            set
            {
                SetValue(DayFormatProperty, value);
            }
        }

        /// <summary>
        /// Defines the appearance of the day text.
        /// </summary>
        public SchedulerTextStyle DayTextStyle
        {
            get
            {
                return (SchedulerTextStyle)GetValue(DayTextStyleProperty);
            }

            set
            {
                SetValue(DayTextStyleProperty, value);
            }
        }

        /// <summary>
        /// Defines the appearance of the date text.
        /// </summary>
        public SchedulerTextStyle DateTextStyle
        {
            get
            {
                return (SchedulerTextStyle)GetValue(DateTextStyleProperty);
            }

            set
            {
                SetValue(DateTextStyleProperty, value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerDayHeaderSettings"/> class.
        /// </summary>
        public SchedulerDayHeaderSettings()
        {
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // Reading each style runs its creator. The change callback does not run for these
            // defaults, so Parent is assigned here.
            DateTextStyle.Parent = this;
            DayTextStyle.Parent = this;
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
        /// Used for width, background and day format, whose values are not child elements, so no
        /// Parent link is touched.
        /// </summary>
        private static void OnAgendaPropertyChanged(BindableObject bindable, string propertyName, object? oldValue)
        {
            (bindable as SchedulerDayHeaderSettings)?.RaisePropertyChanged(propertyName, oldValue);
        }

        /// <summary>
        /// Clears the old style's Parent before adopting the new one, so a replaced style no longer
        /// refers to these settings. If bindable is not a SchedulerDayHeaderSettings, the new
        /// style's Parent becomes null and nothing is raised.
        /// </summary>
        private static void OnAgendaPropertyStyleChanged(BindableObject bindable, string propertyName, object? oldValue, object? newValue)
        {
            if (oldValue != null)
                ((Element)oldValue).Parent = null;
            if (newValue != null)
                ((Element)newValue).Parent = bindable as SchedulerDayHeaderSettings;
            (bindable as SchedulerDayHeaderSettings)?.RaisePropertyChanged(propertyName, oldValue);
        }

        /// <summary>
        /// Invoked only when a handler is attached. oldValue can be null, for example when a style
        /// had been set to null before.
        /// </summary>
        private void RaisePropertyChanged(string propertyName, object? oldValue=null)
        {
            SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        #endregion
    }
}
