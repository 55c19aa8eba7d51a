/*
 * Holds the appearance options for the agenda's month header and reports every change through one
 * internal event. Height, background and date format changes only raise the event. A new TextStyle
 * is first re-parented to these settings by OnAgendaPropertyStyleChanged. The background brush and
 * text style are created per instance by default creators. The constructor adopts the style itself
 * because creator-made defaults skip the change callback.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the month header settings.
    /// </summary>
    public class SchedulerMonthHeaderSettings : Element, IThemeElement
    {
        #region private Fields

        /// <summary>
        /// Handlers get the property name and the replaced value and read the new value from this
        /// object.
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region BindableProperties

        /// <summary>
        /// Identifies the <see cref="Height"/> property.
        /// </summary>
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(double), typeof(SchedulerMonthHeaderSettings), 150d, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(Height), oldValue), null, null, null);

        /// <summary>
        /// Identifies the <see cref="Background"/> property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerMonthHeaderSettings), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(Background), oldValue), null, null, (bindable) => new SolidColorBrush(Color.FromArgb("#6750A4")));

        /// <summary>
        /// Identifies the <see cref="DateFormat"/> property.
        /// </summary>
        public static readonly BindableProperty DateFormatProperty = BindableProperty.Create(nameof(DateFormat), typeof(string), typeof(SchedulerMonthHeaderSettings), "MMMM yyyy", BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(DateFormat), oldValue));

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerMonthHeaderSettings), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyStyleChanged(bindable, nameof(TextStyle), oldValue, newValue), null, null, (bindable) => { return new SchedulerTextStyle() { TextColor = Colors.White, FontSize = 16 }; });

        /// <summary>
        /// Defines the height of the month header.
        /// </summary>
        public double Height
        {
            get
            {
                return (double)GetValue(HeightProperty);
            }

            set
            {
                SetValue(HeightProperty, value);
            }
        }

        /// <summary>
        /// Defines the background color of the month header.
        /// </summary>
        public Brush? Background
        {
            get
            {
                // The cast is nullable because null may be set explicitly over the creator's
                // brush.
                return (Brush?)GetValue(BackgroundProperty);
            }

            set
            {
                SetValue(BackgroundProperty, value);
            }
        }

        /// <summary>
        /// Defines the format of the date on the month header.
        /// </summary>
        public string DateFormat
        {
            get
            {
                return (string)GetValue(DateFormatProperty);
            }

            set
            {
                SetValue(DateFormatProperty, value);
            }
        }

        /// <summary>
        /// Defines the appearance of the date text in the month header.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            get
            {
                return (SchedulerTextStyle)GetValue(TextStyleProperty);
            }

            set
            {
                SetValue(TextStyleProperty, value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerMonthHeaderSettings"/> class.
        /// </summary>
        public SchedulerMonthHeaderSettings()
        {
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // Reading TextStyle runs its creator. Because the change callback does not run for
            // that default, Parent is set here.
            TextStyle.Parent = this;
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
        /// Serves height, background and date format, whose values are not child elements, so it
        /// only raises the event.
        /// </summary>
        private static void OnAgendaPropertyChanged(BindableObject bindable, string propertyName, object? oldValue)
        {
            (bindable as SchedulerMonthHeaderSettings)?.RaisePropertyChanged(propertyName, oldValue);
        }

        /// <summary>
        /// Detaches the old style before adopting the new one, so a replaced style no longer points
        /// here. A bindable of another type leaves the new style's Parent null and raises nothing.
        /// </summary>
        private static void OnAgendaPropertyStyleChanged(BindableObject bindable, string propertyName, object? oldValue, object? newValue)
        {
            if (oldValue != null)
                ((Element)oldValue).Parent = null;
            if (newValue != null)
                ((Element)newValue).Parent = bindable as SchedulerMonthHeaderSettings;
            (bindable as SchedulerMonthHeaderSettings)?.RaisePropertyChanged(propertyName, oldValue);
        }

        /// <summary>
        /// Fires only when a handler is attached; oldValue defaults to null.
        /// </summary>
        private void RaisePropertyChanged(string propertyName, object? oldValue=null)
        {
            SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        #endregion
    }
}
